using UnityEngine;

/// <summary>
/// A toy that goes into a parcel. (The shelf and cinematic parts come with the gift scene and the map.)
/// </summary>
public class ParcelGift : MonoBehaviour {

	public GiftType giftType;

	/// <summary>
	/// Puts the gift in the box on the filling table, at the box's gift position.
	/// </summary>
	public void PlaceInFillableBox(Transform giftPosition)
	{
		transform.parent = giftPosition;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
}
