/// <summary>
/// How a scene was reached, in PostmanLoader's terms: the story is the game flow into the post office.
/// </summary>
public static class LevelTypeLoading
{
	public const PostmanLoader.LevelType Story = PostmanLoader.LevelType.PostOfficeLevel;
}
