/// <summary>
/// Mail kinds: Parcel (0), ParcelWithGift (1) and Postcard (2).
/// </summary>
public enum MailType
{
    Parcel,
    ParcelWithGift,
    Postcard
}
