/*
 * Stacks parcels on the bike by filling ParcelHolderOnBike holders floor by floor from floor 0
 * upward. nextFloorToActivate counts the filled floors and names the next free one. The three add
 * methods differ only in how the holder attaches the parcel, and each does nothing once the count
 * reaches PostmanManager.maxCountAdressee or no holder has that floor. Removing a parcel empties
 * its holder, shifts the parcels above it down to close the gap, and only then lowers the count.
 */
using System.Collections;
using UnityEngine;

public class Basket : MonoBehaviour
{
    public ParcelHolderOnBike[] parcelsHolderOnBike;
    private int nextFloorToActivate;

    public void AddParcelLeantween(Parcel parcel)
    {
        if (nextFloorToActivate < PostmanManager.maxCountAdressee)
        {
            ParcelHolderOnBike parcelsHolder = GetParcelHolderAtFloor(nextFloorToActivate);
            if (parcelsHolder != null)
            {
                ActivateParcelFloor(parcelsHolder);
                parcelsHolder.AttachNewParcelBoxToHolderLeanTween(parcel);
                nextFloorToActivate++;
            }
        }
    }

    public void AddParcelThrowing(Parcel parcel)
    {
        if (nextFloorToActivate < PostmanManager.maxCountAdressee)
        {
            ParcelHolderOnBike parcelsHolder = GetParcelHolderAtFloor(nextFloorToActivate);
            if (parcelsHolder != null)
            {
                ActivateParcelFloor(parcelsHolder);
                parcelsHolder.AttachNewParcelBoxToHolderThrowing(parcel);
                nextFloorToActivate++;
            }
        }
    }

    public void AddParcelDirectly(Parcel parcel)
    {
        if (nextFloorToActivate < PostmanManager.maxCountAdressee)
        {
            ParcelHolderOnBike parcelsHolder = GetParcelHolderAtFloor(nextFloorToActivate);
            if (parcelsHolder != null)
            {
                ActivateParcelFloor(parcelsHolder);
                parcelsHolder.AttachParcelBoxToHolderDirectly(parcel);
                nextFloorToActivate++;
            }
        }
    }

    public void RemoveParcel(Parcel parcel)
    {
        ParcelHolderOnBike parcelHolder = GetParcelHolderFromParcel(parcel);
        if (parcelHolder != null)
        {
            parcelHolder.RemoveParcelHold(false);
            OffsetParcels();
            nextFloorToActivate--;
        }
    }

    /// <summary>
    /// The animated path lowers nextFloorToActivate only after the 0.5 s wait and every staggered
    /// shift finish; until then the count still includes the removed parcel.
    /// </summary>
    public void RemoveParcelWithAnimation(Parcel parcel)
    {
        StartCoroutine(RemoveParcelWithAnimationCoroutine(parcel));
    }

    private IEnumerator RemoveParcelWithAnimationCoroutine(Parcel parcel)
    {
        ParcelHolderOnBike parcelHolder = GetParcelHolderFromParcel(parcel);
        if (parcelHolder != null)
        {
            parcelHolder.RemoveParcelHold(true);
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(OffsetParcelsWithAnimation());
            nextFloorToActivate--;
        }
    }

    private void OffsetParcels()
    {
        // One upward pass closes a single gap, because moving floor i down empties floor i for
        // floor i+1 to fill. Example: floors 0 to 2 are filled and floor 1 is removed; i = 1 is
        // skipped since floor 0 holds a parcel, and i = 2 moves floor 2's parcel to floor 1.
        for (int i = 1; i < nextFloorToActivate; i++)
        {
            ParcelHolderOnBike parcelHolder = GetParcelHolderAtFloor(i);
            ParcelHolderOnBike previousParcelHolder = GetParcelHolderAtFloor(i - 1);
            if (previousParcelHolder.parcel == null)
            {
                Parcel parcel = parcelHolder.RemoveParcelHold(false);
                previousParcelHolder.AttachParcelBoxToHolderDirectly(parcel);
            }
        }
    }

    private IEnumerator OffsetParcelsWithAnimation()
    {
        for (int i = 1; i < nextFloorToActivate; i++)
        {
            ParcelHolderOnBike currentParcelHolder = GetParcelHolderAtFloor(i);
            ParcelHolderOnBike previousParcelHolder = GetParcelHolderAtFloor(i - 1);
            if (previousParcelHolder.parcel == null)
            {
                Parcel parcel = currentParcelHolder.RemoveParcelHold(false);
                // Each moved parcel scales into its new holder, with 0.3 s between moves.
                previousParcelHolder.AttachParcelBoxToHolderScaling(parcel);
                yield return new WaitForSeconds(0.3f);
            }
        }
    }

    private void ActivateParcelFloor(ParcelHolderOnBike aParcelHolderOnBike)
    {
        aParcelHolderOnBike.gameObject.SetActive(true);
    }

    private void DeactivateParcelFloor(ParcelHolderOnBike aParcelHolderOnBike)
    {
        aParcelHolderOnBike.gameObject.SetActive(false);
    }

    private ParcelHolderOnBike GetParcelHolderAtFloor(int aFloor)
    {
        // Floors are matched by each holder's floor field, not by array position; a floor with no
        // holder yields null.
        for (int i = 0; i < parcelsHolderOnBike.Length; i++)
        {
            if (parcelsHolderOnBike[i].floor == aFloor)
            {
                return parcelsHolderOnBike[i];
            }
        }

        return null;
    }

    private ParcelHolderOnBike GetParcelHolderFromParcel(Parcel parcel)
    {
        // Returns the first holder holding this parcel, or null when the parcel is not in the
        // basket, which makes both removal methods do nothing.
        for (int i = 0; i < parcelsHolderOnBike.Length; i++)
        {
            if (parcelsHolderOnBike[i].parcel == parcel)
            {
                return parcelsHolderOnBike[i];
            }
        }

        return null;
    }
}
