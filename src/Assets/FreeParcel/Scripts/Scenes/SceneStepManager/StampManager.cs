/*
 * Collects every StampOnBoard child at Start and forwards a stamp touch through OnStampSelected
 * after disabling all stamp colliders. Scenes can switch the colliders, and the stamps'
 * MipmapHelper textures (high or low resolution), for the whole group at once. Stamp colliders
 * start disabled until ActivateStampCollider is called.
 */
using UnityEngine;

public class StampManager : MonoBehaviour {
	
	public delegate void StampManagerHandler(StampOnBoard stamp);
	
	public event StampManagerHandler OnStampSelected;
	
	StampOnBoard[] stamps;
	MipmapHelper[] stampMipmapHelpers;

	public StampManager () {

	}
	
	void Start () {
		stamps = GetComponentsInChildren<StampOnBoard>();
		foreach (StampOnBoard item in stamps) {
			item.OnStampSelected += StampSelected;
		}
		
		stampMipmapHelpers = GetComponentsInChildren<MipmapHelper>();
		DesactivateStampsCollider();
	}
	
	void StampSelected(StampOnBoard stamp){
		// Disabling first means no other stamp can be chosen while this selection is being
		// handled.
		DesactivateStampsCollider();
		OnStampSelected(stamp);
	}
	
	public void DesactivateStampsCollider(){
		foreach (StampOnBoard stamp in stamps) {
			stamp.collider.enabled = false;
		}
	}
	
	public void ActivateStampCollider(){
		foreach (StampOnBoard stamp in stamps) {
			stamp.collider.enabled = true;
		}
	}
	
	public void SetStampsHighRes(){
		foreach (MipmapHelper mipmapHelper in stampMipmapHelpers) {
			mipmapHelper.SwitchToHighResTexture();
		}	
	}
	
	public void SetStampsLowRes(){
		foreach (MipmapHelper mipmapHelper in stampMipmapHelpers) {
			mipmapHelper.SwitchToLowResTexture();
		}	
	}
}
