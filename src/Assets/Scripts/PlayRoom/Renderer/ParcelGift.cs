using UnityEngine;

/// <summary>
/// A toy that goes into a parcel: on a shelf of the gift scene (selected or not), in the box, then in the cinematic.
/// </summary>
public class ParcelGift : MonoBehaviour {

	public delegate void OnSelected();

	public event OnSelected OnSelectedEvent;
	public event OnSelected OnSelectedEventFinished;

	public GiftType giftType;

	/// <summary>
	/// How the animal reacts when it takes the gift out of the box.
	/// </summary>
	public ReactionType reactionType;

	/// <summary>
	/// Where the gift stands, for each animal, when the animal holds it in the cinematic.
	/// </summary>
	public GiftCinematicManager giftCinematicManager;

	/// <summary>
	/// Puts the gift on a shelf place (a gift holder).
	/// </summary>
	public void PlaceOnShelf(Transform shelfPosition)
	{
		transform.parent = shelfPosition;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}

	public void GiftSelected()
	{
		if(OnSelectedEvent != null)
			OnSelectedEvent();
	}

	public void GiftUnselected()
	{
		if(OnSelectedEventFinished != null)
			OnSelectedEventFinished();
	}

	/// <summary>
	/// Puts the gift in the box on the filling table, at the box's gift position.
	/// </summary>
	public void PlaceInFillableBox(Transform giftPosition)
	{
		transform.parent = giftPosition;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Puts the gift in the parcel's box in the cinematic, at the box's gift point.
	/// </summary>
	public void PlaceInCinematicBox(Transform giftTransform)
	{
		PlaceInFillableBox(giftTransform);
		transform.localScale = Vector3.one;
	}
}
