/// <summary>
/// How a Mecanim event is emitted: Default is 0, Upwards 1, Broadcast 2.
/// </summary>
public enum MecanimEventEmitTypes
{
    Default,
    Upwards,
    Broadcast,
}
