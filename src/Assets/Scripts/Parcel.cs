using UnityEngine;

/// <summary>
/// A parcel: a box and the gift in it, made in the post office and carried in the bag.
/// Box and gift are children of the parcel so they go where it goes.
/// (The basket and cinematic parts come with the map.)
/// </summary>
public class Parcel : IDeliverable
{
    public ParcelBox parcelBox { get; private set; }
    public ParcelGift parcelGift { get; private set; }

    public void AttachGift(ParcelGift gift)
    {
        parcelGift = gift;
        Attach(gift.transform);
    }

    public void AttachParcelBox(ParcelBox box)
    {
        parcelBox = box;
        Attach(box.transform);
    }

    private void Attach(Transform part)
    {
        part.parent = transform;
        part.localPosition = Vector3.zero;
        part.localRotation = Quaternion.identity;
    }
}
