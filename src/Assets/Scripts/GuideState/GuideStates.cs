/// <summary>
/// The guide's states; inactive comes first, as a guide starts inactive.
/// </summary>
public enum GuideStates
{
	inactive,
	spawning,
	following,
	waiting,
	guiding,
	leaving
}
