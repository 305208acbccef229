/*
 * Drives the scooter's Animator from gameplay values. Speed and steering become float parameters;
 * bumps, trick preparation and tricks become triggers; landing crossfades to a named state; and
 * incline rotates the scooter transform directly. Steering and incline limits come from
 * PandaAnimationProperties, fetched in Start, so those two calls need Start to have run.
 */
using UnityEngine;

public class ScooterAnimation : MonoBehaviour {

	//Transform related
	public Transform scooter;

	//Animation related
	private Animator animator;

	//Animation Properties
	private PandaAnimationProperties pandaAnimationProperties;

	//Animation parameters Hashs
	private int SpeedHash = Animator.StringToHash("Speed");
	private int SteerHash = Animator.StringToHash("Steer");
	private int BumpHash  = Animator.StringToHash("Bump");
	private int PrepareTrickHash = Animator.StringToHash("PrepareToTrick");
	private int DoTrick1Hash = Animator.StringToHash("DoTrick1");
	private int DoTrick2Hash = Animator.StringToHash("DoTrick2");
	private int DoTrick3Hash = Animator.StringToHash("DoTrick3");
	private int LandHash = Animator.StringToHash("Land");

  	void Awake ()
	{
		animator = GetComponent <Animator>();
	}

	void Start()
	{
		for(int i=0; i < animator.layerCount; i++)
		{
			animator.SetLayerWeight(i, 1);
		}

		pandaAnimationProperties = PandaAnimationProperties.GetInstance();
	}

	public void SetSpeed(float relativeSpeed)
	{
		animator.SetFloat(SpeedHash,relativeSpeed);
	}

	public void RotateHandbar(float angle)
	{
		// Steering is normalized to -1..1: with a 30-degree limit, 15 gives 0.5 and 45 is clamped
		// to 1.
		float computedAngle = Mathf.Clamp (angle/pandaAnimationProperties.maxHandbarRotation, -1,1);

		animator.SetFloat(SteerHash, computedAngle);
	}

	public void InclineScooter(float angle)
	{
		float computedAngle = Mathf.Clamp(angle, -pandaAnimationProperties.maxInclinationRotation, pandaAnimationProperties.maxInclinationRotation);
		// Only the local X rotation changes; Y and Z are read back and kept.
		scooter.localEulerAngles = new Vector3(computedAngle, scooter.localEulerAngles.y, scooter.localEulerAngles.z); 
	}

	public void Bump()
	{
		animator.SetTrigger(BumpHash);
	}

	public void PrepareTrick()
	{
		animator.SetTrigger(PrepareTrickHash);
	}

	public void Trick1()
	{
		animator.SetTrigger(DoTrick1Hash);
	}

	public void Trick2()
	{
		animator.SetTrigger(DoTrick2Hash);
	}

	public void Trick3()
	{
		animator.SetTrigger(DoTrick3Hash);
	}

	public void Land()
	{
		// Crossfades to the trick_end state on layer 3 over 0.05 of normalized time.
		animator.CrossFade("trick_end",0.05f,3);
	}

	public void Resume()
	{
		animator.speed = 1;
	}

	public void Pause()
	{
		animator.speed = 0;
	}


}
