/*
 * Runs the panda and its bike through the intro. ComeIn plays the legacy arrival animation with a
 * bike sound. OnSlowDowm switches panda and bike to idle with a brake sound, and OnComeInFinish
 * throws the paper 0.3 seconds later, raising OnPandaThrowPaper. After the throw, each finished
 * idle loop may cross-fade into a random animation. OnStartButton switches back to riding and
 * plays the leaving animation.
 */
using UnityEngine;

public class IntroPanda : MonoBehaviour 
{
	public delegate void PandaHandler();
	public event PandaHandler OnPandaThrowPaper; 
	
	[SerializeField]
	private Animator pandaAnimator;
	[SerializeField]
	private Animator bikeAnimator;
	[SerializeField]
	private IntroAnimationEventReceiver eventReceiver;
	[SerializeField]
	private string[] randomAnimationName;

	private bool stopped;
	
	// Use this for initialization
	void Start () {
		eventReceiver.OnIdleAnimationEvent += OnIdleAnimationFinish;
	}
	
	private void OnIdleAnimationFinish()
	{
		// Random animations are only considered once ThrowPaper has set stopped; if FloatPoint7 is
		// 0.7, about three idle loops in ten pick one.
		if (stopped && Random.Range(Constants.FloatZeroValue, Constants.FloatOneValue) > Constants.FloatPoint7)
		{
			PlayRandomAnimation();
			return;
		}
	}
	
	private void PlayRandomAnimation()
	{
		// Random.Range with int bounds excludes the maximum, so the index stays inside the array,
		// which must not be empty.
		pandaAnimator.CrossFade(randomAnimationName[Random.Range(0, randomAnimationName.Length)], Constants.FloatPoint1, 0, Constants.FloatPoint01);
	}
	
	private void PlayIdleAnimation()
	{
		pandaAnimator.CrossFade("Idle", 0.3f, 0, 0);
	}
	
	public void ComeIn()
	{
		animation.Play("ComeIn");
        SoundManager.Play("BikeRide", string.Empty, Constants.FloatPoint6,false,3);
	}
	
	private void OnSlowDowm()
	{
		Stop();
	}
	
	private void OnComeInFinish()
	{
		Invoke("ThrowPaper", 0.3f);
	}
	
	public void OnStartButton()
	{
		Ride();
		animation.Play("GoOut");
	}
	
	private void Stop()
	{
		pandaAnimator.CrossFade("Idle", Constants.FloatHalf);
		bikeAnimator.CrossFade("Idle", Constants.FloatHalf);

		SoundManager.Stop("BikeRide", string.Empty, 0);
        SoundManager.Play("BikeBreak", string.Empty, Constants.FloatPoint6);
	}
	
	private void ThrowPaper()
	{
		if (OnPandaThrowPaper != null)
		{
			OnPandaThrowPaper();
		}
		pandaAnimator.CrossFade("ThrowPaper", Constants.FloatPoint01);
		// Set only after the throw, so idle loops that finish between OnSlowDowm and the throw
		// never start random animations.
		stopped = true;
	}
	
	private void Ride()
	{
		pandaAnimator.CrossFade("Ride", 0.3f);
		bikeAnimator.CrossFade("Ride", 0.3f);
		// Cleared so idle-finish events stop triggering random animations while the panda rides
		// out.
		stopped = false;

        SoundManager.Play("BikeRide", string.Empty, Constants.FloatPoint8,false,Constants.FloatHalf);
	}

}
