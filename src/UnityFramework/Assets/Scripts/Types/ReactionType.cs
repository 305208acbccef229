/// <summary>
/// Reaction kinds: Eat (0), Rocket (1) and Happy (2).
/// </summary>
public enum ReactionType
{
    Eat,
    Rocket,
    Happy
}
