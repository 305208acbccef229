/// <summary>
/// Type tags for a Mecanim event parameter, with None as the zero value.
/// </summary>
public enum MecanimEventParamTypes
{
    None,
    Int32,
    Float,
    String,
    Boolean
}
