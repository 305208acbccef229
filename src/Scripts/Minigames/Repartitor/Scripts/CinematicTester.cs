/*
 * When the scene is run directly, with no Postman level loading, builds a parcel and a postcard
 * for the chosen addressee and starts the cinematic with one of them. During a real level load the
 * component removes only itself and leaves the cinematic to the game.
 */
using UnityEngine;

public class CinematicTester : MonoBehaviour
{
    public AnimalType addressee;
    public BoxType boxType;
    public GiftType giftType;
    public bool deliverPostcard;
    Parcel parcel;
    Postcard postcard;

    void Start()
    {
        if (PostmanLoader.levelTypeLoading == PostmanLoader.LevelType.None)
        {
            PrepareCinematic();

            if (deliverPostcard)
            {
                Cinematic.StartCinematic(postcard);
            }
            else
            {
                Cinematic.StartCinematic(parcel);
            }
        }
        else
        {
            Destroy(this);
        }
    }

    void PrepareCinematic()
    {
        Camera.main.gameObject.AddComponent<AudioListener>();
        GenerateDeliverable();
        GeneratePostCard();
        // The postcard goes into the bag so the cinematic can find it by the addressee's type.
        Bag.bag.AddDeliverable(postcard);
    }

    void GeneratePostCard()
    {
        postcard = MailFactory.mailFactory.GeneratePostcard(PostcardType.postcard1);
        postcard.addressee = addressee;
    }

    void GenerateDeliverable()
    {
        parcel = (Parcel)MailFactory.mailFactory.GenerateMail(MailType.Parcel, addressee);
        parcel.AttachParcelBox(MailFactory.mailFactory.GenerateBox(boxType));
        parcel.AttachGift(MailFactory.mailFactory.GenerateGift(giftType));

    }
}
