using UnityEngine;

/// <summary>
/// This class handles the 2 cameras in our map:
/// 1. following Panda
/// 2. free navigating
/// </summary>
public class CameraInMap : MonoBehaviour {
	
	[SerializeField]
	private PandaFollower objectFollowingPanda;
	public float followingPandaFov = Constants.FloatTwentyValue;
	public void AttachToPanda()
	{
		// With no PandaFollower assigned, nothing happens, not even the FOV change.
		if(objectFollowingPanda)
		{
			// Parenting makes the camera move with the follower, and it is then snapped onto the
			// follower's camera point.
			transform.parent =  objectFollowingPanda.transform;
			transform.position = objectFollowingPanda.cameraPosition.position;
			transform.rotation = objectFollowingPanda.cameraPosition.rotation;
			camera.fieldOfView = followingPandaFov;
			//if the camera has SmartCamera, activate it.
			if(GetComponent<SmartCamera>() != null)
			{
				GetComponent<SmartCamera>().enabled = true;
			}
		}
	}
	
	public void DetachFromPanda()
	{
		// Detaching leaves the camera where it is and keeps followingPandaFov.
		transform.parent =  null;
		//Deactivate SmartCamera if it exists
		if(GetComponent<SmartCamera>() != null)
		{
			GetComponent<SmartCamera>().enabled = false;
		}
	}
}
