using System.Collections;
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

		if (levelType == LevelType.MapLevel)
		{
			loader.StartCoroutine(loader.ComeOutOnMap(levelTypeLoading == LevelType.PostOfficeLevel));
		}
		levelTypeLoading = levelType;
		loader.StartLoadSequence();
		Application.LoadLevel(sceneNames[(int)levelType]);
	}

	/// <summary>
	/// Once the map is there: from the post office, the bag is refilled and the panda comes out with the mail and gets
	/// on the bike; else the panda stands at the start point. The camera follows the panda.
	/// </summary>
	private IEnumerator ComeOutOnMap(bool fromPostoffice)
	{
		while (ZenleTixPostman.zenleTixPostman == null)
		{
			yield return null;
		}
		ZenleTixPostman panda = ZenleTixPostman.zenleTixPostman;
		if (fromPostoffice)
		{
			panda.FillZenleTixPostmanBag();
			panda.GetOnBike();
		}
		else
		{
			panda.SetPandaOnMapStartPoint();
		}
		panda.AttachCameraToFollowPandaObject();
	}
}
