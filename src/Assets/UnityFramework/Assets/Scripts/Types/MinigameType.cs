/// <summary>
/// Minigame kinds: ParcelMinigame is 0 and PostcardMinigame is 1.
/// </summary>
public enum MinigameType
{
    ParcelMinigame,
    PostcardMinigame
}
