/// <summary>
/// The toys that can go into a parcel (one ParcelGift prefab each).
/// </summary>
public enum GiftType
{
    Basketball,
    TeddyBear,
    Robot,
    Train,
    Drum,
    Kite,
    Car,
    Doll
}
