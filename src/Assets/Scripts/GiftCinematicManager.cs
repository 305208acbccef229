/*
 * Stores gift placement for cinematics (position, rotation angles and scale), one holder per
 * AnimalType value, and also runs in the editor. Setup rebuilds the list, the getters return
 * values from the first holder matching the type, and any getter returns Vector3.zero when no
 * holder matches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class GiftCinematicManager : MonoBehaviour
{
    public int GiftCount
    {
        get { return this.giftPositionHolders.Count; }
    }

    public List<GiftCinematicPositionHolder> giftPositionHolders = new List<GiftCinematicPositionHolder>();

    public void Setup()
    {
        this.giftPositionHolders.Clear();

        // Rebuilds from scratch, so any stored placements are lost; each new holder's Setup
        // receives an index from 0 to the number of AnimalType values minus one.
        for (int i = 0; i < Enum.GetValues(typeof(AnimalType)).Length; ++i)
        {
            GiftCinematicPositionHolder giftCinematicPositionHolder = new GiftCinematicPositionHolder();
            giftCinematicPositionHolder.Setup(i);
            this.giftPositionHolders.Add(giftCinematicPositionHolder);
        }
    }

    public Vector3 GetGiftCinematicPos(AnimalType type)
    {
        for (int i = 0; i < this.giftPositionHolders.Count; ++i)
        {
            if (this.giftPositionHolders[i].animalType == type)
            {
                return this.giftPositionHolders[i].position;
            }
        }
        return Vector3.zero;
    }

    public Vector3 GetGiftEulerAngles(AnimalType type)
    {
        for (int i = 0; i < this.giftPositionHolders.Count; ++i)
        {
            if (this.giftPositionHolders[i].animalType == type)
            {
                return this.giftPositionHolders[i].eulerAngles;
            }
        }
        return Vector3.zero;
    }

    public Vector3 GetGiftScale(AnimalType type)
    {
        for (int i = 0; i < this.giftPositionHolders.Count; ++i)
        {
            if (this.giftPositionHolders[i].animalType == type)
            {
                // A stored zero scale is treated as unset and gives Vector3.one, whereas a type
                // with no holder still gives Vector3.zero.
                return this.giftPositionHolders[i].scale == Vector3.zero ? Vector3.one : this.giftPositionHolders[i].scale;
            }
        }
        return Vector3.zero;
    }

    public void SetPositionForCinematic(AnimalType type, Vector3 pos, Vector3 scale, Vector3 eulerAngles)
    {
        // Writes to every holder with the matching type rather than stopping at the first; an
        // unknown type changes nothing.
        for (int i = 0; i < this.giftPositionHolders.Count; ++i)
        {
            if (this.giftPositionHolders[i].animalType == type)
            {
                this.giftPositionHolders[i].position = pos;
                this.giftPositionHolders[i].scale = scale;
                this.giftPositionHolders[i].eulerAngles = eulerAngles;
            }
        }
    }

}
