/// <summary>
/// The kinds of parcel box (one ParcelBox and one FillableBox prefab each).
/// </summary>
public enum BoxType
{
    Red,
    Blue,
    Green
}
