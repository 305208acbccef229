/*
 * A single shared factory that builds deliverables through generator components on its own game
 * object. Awake registers the first instance and caches its gift, box and postcard generators,
 * while any later copy destroys itself. GenerateMail picks a builder by mail type, then stamps the
 * addressee on the result and moves it to the factory's position. The typed public methods pass
 * straight to their generator and return null when that generator is absent.
 */
using UnityEngine;

public class MailFactory : MonoBehaviour
{
    public static MailFactory mailFactory { get; private set; }

    [SerializeField]
    private Letter letterPrefab;

    private GiftGenerator giftGenerator;
    private ParcelBoxGenerator boxGenerator;
    private PostcardGenerator postcardGenerator;

    void Awake()
    {
        if (mailFactory == null)
        {
            mailFactory = this;
            // Generators are looked up only here, so they must already be on the factory's game
            // object when Awake runs.
            this.giftGenerator = this.GetComponent<GiftGenerator>();
            this.boxGenerator = this.GetComponent<ParcelBoxGenerator>();
            this.postcardGenerator = this.GetComponent<PostcardGenerator>();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnDestroy()
    {
        if (mailFactory == this)
        {
            mailFactory = null;
        }
    }

    public IDeliverable GenerateMail(MailType mailType, AnimalType anAddressee)
    {
        IDeliverable aMail = null;

        switch (mailType)
        {
            case MailType.Postcard:
                aMail = GenerateRandomPostcard();
                break;
            case MailType.Parcel:
                aMail = GenerateParcel();
                break;
            case MailType.ParcelWithGift:
                aMail = GenerateParcelWithGift();
                break;
            default:
                // Any other type logs a warning and, like a missing postcard generator, returns
                // null with no addressee set.
                Debug.LogWarning("MailFactory : the mailType specified cannot be generated");
                break;
        }

        if (aMail != null)
        {
            aMail.addressee = anAddressee;
            // Parcels already get this position in GenerateParcel; postcards get it only here.
            aMail.transform.position = this.transform.position;
        }
        return aMail;
    }

    public ParcelGift GenerateGift(GiftType giftType)
    {
        if (this.giftGenerator != null)
        {
            return this.giftGenerator.GenerateGift(giftType);
        }
        else
        {
            return null;
        }
    }

    public ParcelBox GenerateBox(BoxType boxType)
    {
        if (this.boxGenerator != null)
        {
            return this.boxGenerator.GenerateParcelBox(boxType);
        }
        else
        {
            return null;
        }
    }


    public Postcard GeneratePostcard(PostcardType postcardType)
    {
        if (this.postcardGenerator != null)
        {
            return this.postcardGenerator.GeneratePostcard(postcardType);
        }
        else
        {
            return null;
        }
    }

    private IDeliverable GenerateRandomPostcard()
    {
        if (this.postcardGenerator != null)
        {
            return this.postcardGenerator.GenerateRandomPostcard();
        }
        else
        {
            return null;
        }
    }

    private IDeliverable GenerateParcel()
    {
        // A parcel starts as a new empty game object named Parcel, placed and rotated like the
        // factory, with nothing attached.
        GameObject parcelGo = new GameObject();
        parcelGo.name = "Parcel";
        Parcel parcel = parcelGo.AddComponent<Parcel>();
        parcel.transform.position = this.transform.position;
        parcel.transform.rotation = this.transform.rotation;
        return parcel;
    }

    private IDeliverable GenerateParcelWithGift()
    {
        Parcel aParcelWithGift = (Parcel)this.GenerateParcel();

        ParcelGift aGift = GetRandomParcelGift();
        // Unity's null test: the gift and the box are each attached only when they were generated,
        // so a parcel can lack either one.
        if (aGift)
        {
            aParcelWithGift.AttachGift(aGift);
        }

        ParcelBox aBox = GetRandomParcelBox();
        if (aBox)
        {
            aParcelWithGift.AttachParcelBox(aBox);
        }

        return aParcelWithGift;
    }

    private ParcelGift GetRandomParcelGift()
    {
        return this.giftGenerator.GenerateRandomGift();
    }

    private ParcelBox GetRandomParcelBox()
    {
        return this.boxGenerator.GenerateRandomBox();
    }
}
