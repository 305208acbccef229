/*
 * Creates one ParcelGift for every GiftType through MailFactory, keeps them parented here and
 * serves random selections restricted to a list of types. GenerateGifts must run before any
 * selection. TakeBackGift re-parents all gifts here at the pool's position and rotation, pulling
 * them off whatever shelf they were placed on.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftPool : MonoBehaviour {

    private List<ParcelGift> parcelGiftList = new List<ParcelGift>();

    public void GenerateGifts()
    {
        System.Array giftTypeTable = System.Enum.GetValues(typeof(GiftType));
        for(int i = 0; i < giftTypeTable.Length; ++i)
        {
            ParcelGift giftInstance = MailFactory.mailFactory.GenerateGift((GiftType)giftTypeTable.GetValue(i));

            parcelGiftList.Add(giftInstance);
            giftInstance.transform.parent = transform;
        }
    }

    public void TakeBackGift()
    {
        foreach(ParcelGift parcelGift in parcelGiftList)
        {
            transform.AddChild(parcelGift.transform);
            parcelGift.transform.position = transform.position;
            parcelGift.transform.rotation = transform.rotation;
        }
    }

    public List<ParcelGift> GetRandomRangeGift( List<GiftType> giftTypeRange, int numberOfGifts, List<GiftType> giftToExclude = null )
    {
        // Each requested type maps to the pool's first gift of that type. A type listed twice puts
        // the same instance into the sublist twice, and a type with no gift adds null.
        List<ParcelGift> giftsPool = GetSublistOfGift(giftTypeRange);

        CustomRandomList<ParcelGift> randomList = new CustomRandomList<ParcelGift>(giftsPool);

        List<ParcelGift> randomGift = new List<ParcelGift>();

        // With an exclusion list, any draw whose type is excluded is drawn again. For example,
        // range [A, B, C] excluding [B] can only yield A or C, so the range must keep at least one
        // type that is not excluded.
        if(null != giftToExclude)
        {
            for(int i = 0; i < numberOfGifts; i++)
            {
                ParcelGift returnGift = randomList.GetAny();

                while(giftToExclude.Contains(returnGift.giftType))
                {
                    returnGift = randomList.GetAny();
                }
                
                randomGift.Add(returnGift);
            }
        }
        else
        {
            for (int i = 0; i < numberOfGifts; i++)
            {
                randomGift.Add(randomList.GetAny());
            }
        }
        
        return randomGift;
    }

    private List<ParcelGift> GetSublistOfGift( List<GiftType> giftTypeRange )
    {
        List<ParcelGift> giftList = new List<ParcelGift>();

        foreach(GiftType giftType in giftTypeRange)
        {
            giftList.Add(GetGift(giftType));
        }

        return giftList;
    }

    /// <summary>
    /// Linear search that returns the first gift of the given type, or null when none matches.
    /// </summary>
    private ParcelGift GetGift( GiftType giftType )
    {
        ParcelGift retGift = null;
        foreach (ParcelGift parcelGift in parcelGiftList)
        {
            if (parcelGift.giftType == giftType)
            {
                retGift = parcelGift;
                break;
            }
        }

        return retGift;
    }
}
