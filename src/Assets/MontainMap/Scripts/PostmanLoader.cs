using UnityEngine;

/// <summary>
/// Switches the game between its levels: starts the load sequence, then loads the level's scene.
/// levelTypeLoading tells the loaded scene how it was reached (None: opened on its own).
/// </summary>
public class PostmanLoader : CustomLoader
{
	public enum LevelType
	{
		None,
		Intro,
		PostOfficeLevel,
		MapLevel,
		ParentsPage
	}

	public static LevelType levelTypeLoading = LevelType.None;

	private static readonly string[] sceneNames = { string.Empty, "intro", "postoffice", "map", "parentspage" };
	private static PostmanLoader loader;

	public static void LoadLevel(LevelType levelType)
	{
		if (loader == null)
		{
			GameObject loaderObject = new GameObject("PostmanLoader");
			DontDestroyOnLoad(loaderObject);
			loader = loaderObject.AddComponent<PostmanLoader>();
		}

		levelTypeLoading = levelType;
		loader.StartLoadSequence();
		Application.LoadLevel(sceneNames[(int)levelType]);
	}
}
