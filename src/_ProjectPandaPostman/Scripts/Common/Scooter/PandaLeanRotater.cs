/*
 * Turns the scooter's vertical velocity into a smoothed forward-lean value between 0 and 1, which
 * the physics manager passes to the animation.
 */
using UnityEngine;

public class PandaLeanRotater : MonoBehaviour 
{
	private PandaPhysicManager pandaPhysicManager;
	private float leanSmooth=.25f;
	private float lean01;
	private float targetAngle;
	
	void Start () 
	{
		pandaPhysicManager=PandaPhysicManager.pandaPhysicManager;
	}
	
	public float LeanAngle01()
	{
		// With maxLean 2, a y velocity of 1 gives a target of 0.5, and any downward velocity
		// clamps the target to 0.
		targetAngle=Mathf.Clamp01(pandaPhysicManager.GetScooterVelocity().y/ScooterPhysicProperties.maxLean);
		lean01= Mathf.Lerp(lean01,targetAngle,Time.deltaTime*leanSmooth);
		return lean01;
	}
}
