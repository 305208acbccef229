/*
 * Draws a debug label in the top-left corner of the screen. The label shows the scooter's cached
 * velocity and speed, its grounded flag, its physics state and its ground type, taken from the
 * physics manager singleton and the ground reader's static data.
 */
using UnityEngine;

public class PhysicInfoGUIDisplay : MonoBehaviour 
{
	private PandaPhysicManager manager;
	private string label;

	void OnEnable()
	{
		if(manager==null)
		{
			manager=PandaPhysicManager.pandaPhysicManager;
		}
	}

	void OnGUI()
	{
		if(enabled)
		{
			label=string.Empty;
			label+="Velocity:\t"+manager.GetScooterVelocity();
			label+="\nSpeed:\t"+manager.GetScooterSpeed()+"m/s";
			label+="\nIs on ground\t: "+manager.IsBikeOnGround();
			label+="\nPhysic state\t: "+manager.GetPhysicStateEnum();
			label+="\nGround\t: "+ScooterGroundReader.groundRayHitData.groundType;
			
			GUI.Label( new Rect(0,0,300,170),label);
		}
	}
}
