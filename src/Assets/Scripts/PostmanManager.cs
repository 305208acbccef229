/// <summary>
/// The game's rules of the mail round.
/// </summary>
public static class PostmanManager
{
	/// <summary>
	/// How many pieces of mail (one per animal) the bag and the scooter's basket hold.
	/// </summary>
	public const int maxCountAdressee = 3;
}
