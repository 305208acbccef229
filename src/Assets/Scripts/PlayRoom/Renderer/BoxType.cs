/// <summary>
/// The kinds of parcel box (one ParcelBox and one FillableBox prefab each).
/// The box kinds are named with the box-choosing scene's prefabs; no code names one yet.
/// </summary>
public enum BoxType
{
}
