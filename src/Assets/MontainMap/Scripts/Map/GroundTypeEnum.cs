/// <summary>
/// What the scooter rides on; lower-cased it names the riding sound ("riding_grass").
/// </summary>
public enum GroundTypeEnum
{
	None,
	Stone,
	Grass,
	Dirt,
	Sand,
	Wood,
	Water
}
