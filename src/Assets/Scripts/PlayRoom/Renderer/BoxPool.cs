using UnityEngine;
using System.Collections.Generic;

public class BoxPool : MonoBehaviour {

    private CustomRandomList<ParcelBox> randomList;
    private List<ParcelBox> parcelBoxList = new List<ParcelBox>();

    public void GenerateBoxes()
    {
        System.Array boxTypeTable = System.Enum.GetValues(typeof(BoxType));
        for(int i = 0; i < boxTypeTable.Length; ++i)
        {
            ParcelBox giftInstance = MailFactory.mailFactory.GenerateBox((BoxType)boxTypeTable.GetValue(i));

            parcelBoxList.Add(giftInstance);
            giftInstance.transform.parent = transform;

            giftInstance.ShowShadow();

        }

        randomList = new CustomRandomList<ParcelBox>(parcelBoxList);
    }

    public void TakeBackBox()
    {
        foreach(ParcelBox parcelGift in parcelBoxList)
        {
            transform.AddChild(parcelGift.transform);
            parcelGift.transform.position = transform.position;
            parcelGift.transform.rotation = transform.rotation;

            parcelGift.animator.Play("EmptyState");

            parcelGift.PutLidToBasicPos();
        }
    }

    public List<ParcelBox> GetBoxInRandomOrder( int numberOfBox )
    {
        List<ParcelBox> randomGift = new List<ParcelBox>();

        randomList.Reset();
        for(int i = 0; i < numberOfBox; i++)
        {
            randomGift.Add(randomList.GetAny());
        }
        
        return randomGift;
    }
}
