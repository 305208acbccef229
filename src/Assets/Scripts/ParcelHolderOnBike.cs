/*
 * Each attach method goes through Hold, which records the parcel, marks it wasOnBike and reparents
 * its box under this holder with no local rotation. The methods differ only in how the box reaches
 * the holder's origin. RemoveParcelHold clears the parcel and returns it, and with animation
 * shrinks the box over moveTime before handing it back to the parcel with its old scale.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One floor of the scooter's basket: it holds the box of one parcel. A box arrives thrown (an arc), tweened,
/// directly or growing; removed, it shrinks (with animation) and goes back to its parcel.
/// </summary>
public class ParcelHolderOnBike : MonoBehaviour
{
	public int floor;
	public float moveTime = 0.5f;
	public float throwHeight = 1.5f;

	public Parcel parcel { get; private set; }

	public void AttachNewParcelBoxToHolderLeanTween(Parcel aParcel)
	{
		Transform box = Hold(aParcel, false);
		LeanTween.move(box.gameObject, transform.position, moveTime);
	}

	public void AttachNewParcelBoxToHolderThrowing(Parcel aParcel)
	{
		Transform box = Hold(aParcel, false);
		Vector3 from = box.position;
		// Both control points of the arc sit above the midpoint: from (0,0,0) to (2,0,0) with
		// throwHeight 1.5, they are (1,1.5,0).
		Vector3 top = (from + transform.position) * 0.5f + Vector3.up * throwHeight;
		LeanTween.move(box.gameObject, new Vector3[] { from, top, top, transform.position }, moveTime);
	}

	public void AttachParcelBoxToHolderDirectly(Parcel aParcel)
	{
		Hold(aParcel, true);
	}

	public void AttachParcelBoxToHolderScaling(Parcel aParcel)
	{
		Transform box = Hold(aParcel, true);
		Vector3 scale = box.localScale;
		box.localScale = Vector3.zero;
		LeanTween.scale(box.gameObject, scale, moveTime);
	}

	public Parcel RemoveParcelHold(bool withAnimation)
	{
		Parcel removed = parcel;
		parcel = null;
		// Removing from an empty holder returns null and starts nothing.
		if (removed != null && withAnimation)
			StartCoroutine(ShrinkBackToParcel(removed));
		return removed;
	}

	IEnumerator ShrinkBackToParcel(Parcel removed)
	{
		Transform box = removed.parcelBox.transform;
		Vector3 scale = box.localScale;
		LeanTween.scale(box.gameObject, Vector3.zero, moveTime);
		yield return new WaitForSeconds(moveTime);
		removed.AttachParcelBox(removed.parcelBox);
		box.localScale = scale;
	}

	Transform Hold(Parcel aParcel, bool inPlace)
	{
		parcel = aParcel;
		aParcel.wasOnBike = true;
		Transform box = aParcel.parcelBox.transform;
		box.parent = transform;
		box.localRotation = Quaternion.identity;
		if (inPlace)
			box.localPosition = Vector3.zero;
		return box;
	}
}
