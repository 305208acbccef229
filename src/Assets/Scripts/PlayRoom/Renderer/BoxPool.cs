/*
 * Keeps one ParcelBox for each BoxType value and hands them out in random order. Each box is
 * created through MailFactory, parented under this object and shown with its shadow. GenerateBoxes
 * must run first, because it fills the box list and builds the CustomRandomList that
 * GetBoxInRandomOrder draws from. TakeBackBox returns every box to the pool's pose so it can be
 * drawn again.
 */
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
            ParcelBox boxInstance = MailFactory.mailFactory.GenerateBox((BoxType)boxTypeTable.GetValue(i));

            parcelBoxList.Add(boxInstance);
            boxInstance.transform.parent = transform;

            boxInstance.ShowShadow();

        }

        randomList = new CustomRandomList<ParcelBox>(parcelBoxList);
    }

    public void TakeBackBox()
    {
        foreach(ParcelBox parcelBox in parcelBoxList)
        {
            transform.AddChild(parcelBox.transform);
            parcelBox.transform.position = transform.position;
            parcelBox.transform.rotation = transform.rotation;

            // Setting the animator back to EmptyState and the lid back to its cached pose undoes
            // any selection or opening animation before the box is reused.
            parcelBox.animator.Play("EmptyState");

            parcelBox.PutLidToBasicPos();
        }
    }

    public List<ParcelBox> GetBoxInRandomOrder( int numberOfBox )
    {
        List<ParcelBox> randomBoxes = new List<ParcelBox>();

        // The random list is Reset before each batch of draws, so one request's draws do not carry
        // over into the next request.
        randomList.Reset();
        for(int i = 0; i < numberOfBox; i++)
        {
            randomBoxes.Add(randomList.GetAny());
        }
        
        return randomBoxes;
    }
}
