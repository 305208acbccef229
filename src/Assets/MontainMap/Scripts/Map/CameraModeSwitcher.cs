using UnityEngine;

/// <summary>
/// This class has 3 modes: 
/// 1. Fixed: meaning cannot move 
/// 2. Moveable: frees navigating around map
/// 3. FollowPanda: keeps following panda
/// </summary>
public class CameraModeSwitcher : MonoBehaviour {
	
	private Transform cameraParent;
	
	
	
	public enum CameraMode{
		FollowPanda = 0,
		Fixed = 1,
		Free = 2
	}
	
	public CameraMode cameraMode {
		get;
		private set;
	}
	
	// Use this for initialization
	void Start () {
	
		// Only the mode value is set here; neither SmartCamera nor the camera parent is touched.
		cameraMode =  CameraMode.FollowPanda;
	}
	
	public void SwitchToFreeNavigationMode()
	{
		cameraMode = CameraMode.Free;
		
		//take off object-following
		Camera.main.GetComponent<SmartCamera>().Deactivate();
		// Every mode switch assumes Camera.main carries a SmartCamera component.
		Camera.main.transform.parent = null;
		//give main camera to FreeNavigator 
		FreeNavigator.freeNavigator.followingCamera = Camera.main;
		//activate the FreeNavigator
		FreeNavigator.freeNavigator.Activate();
	}
	
	public void FreezeCamera()
	{
		//set the mode
		cameraMode = CameraMode.Fixed;
		//deactivate FreeNavigator
		FreeNavigator.freeNavigator.Deactivate();
		//smoothly end up current position
		Vector3 camPos = Camera.main.transform.position;
		//take off object-followng
		Camera.main.GetComponent<SmartCamera>().Deactivate();
		// camPos was taken before SmartCamera.Deactivate, so restoring it undoes any jump that
		// call causes.
		Camera.main.transform.parent = null;
		//stich to current position
		Camera.main.transform.position = camPos;
		
	}
	
	public void SwitchToFollowPandaMode()
	{
		cameraMode = CameraMode.FollowPanda;
		
		//activate the object-following
		Camera.main.GetComponent<SmartCamera>().Activate();
		// FindObjectByType must find a PandaFollower, or this line throws.
		Camera.main.transform.parent = UnityObjectHelper.FindObjectByType<PandaFollower>().transform;
		
		//deactivate free naviagtor
		FreeNavigator.freeNavigator.Deactivate();
		
		
	}
	
}
