using UnityEngine;

/// <summary>
/// A parcel: a box and the gift in it, made in the post office and carried in the bag.
/// Box and gift are children of the parcel so they go where it goes.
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
        // Resetting the local pose puts the part at the parcel's origin, so it moves with the
        // parcel.
        part.parent = transform;
        part.localPosition = Vector3.zero;
        part.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// True once the parcel's box has been on the scooter's basket (set by the basket's floor that holds it).
    /// </summary>
    public bool wasOnBike { get; set; }

    /// <summary>
    /// Puts the box onto the next floor of the basket: directly (back on the bike) or thrown there.
    /// </summary>
    public void PutInBasket(bool directly = false)
    {
        // This needs the panda, so it only works on the map.
        Basket basket = ZenleTixPostman.zenleTixPostman.basket;
        if (directly)
            basket.AddParcelDirectly(this);
        else
            basket.AddParcelThrowing(this);
    }

    public void RemoveFromBasket(bool withAnimation)
    {
        Basket basket = ZenleTixPostman.zenleTixPostman.basket;
        if (withAnimation)
            basket.RemoveParcelWithAnimation(this);
        else
            basket.RemoveParcel(this);
    }

    /// <summary>
    /// The cinematic: the box (with the gift in it) goes into the panda's hand.
    /// </summary>
    public override void SetInCinematicPandaHand(PandaInCinematic pandaInCinematic, bool WithAnimation = false)
    {
        Transform box = parcelBox.transform;
        // Only the box is reparented. The gift is a child of the parcel, not of the box, so it
        // stays behind.
        box.parent = pandaInCinematic.pandaHand;
        box.localPosition = Vector3.zero;
        box.localRotation = Quaternion.identity;
        // The scale is reset so the box takes the hand's scale.
        box.localScale = Vector3.one;
        SendOnDeliverableInPandaHand();
    }

    /// <summary>
    /// Leaves the gift on the map, by the animal who received it.
    /// </summary>
    public void PositionGiftOnMapForAnimal(PostmanAnimal animal)
    {
        // The gift leaves the parcel here, so later moves of the parcel no longer take it along.
        parcelGift.transform.parent = animal.giftPosition;
        parcelGift.transform.localPosition = Vector3.zero;
        parcelGift.transform.localRotation = Quaternion.identity;
        parcelGift.transform.localScale = Vector3.one;
        // The gift is shown even if it was hidden until delivery.
        parcelGift.gameObject.SetActive(true);
    }
}
