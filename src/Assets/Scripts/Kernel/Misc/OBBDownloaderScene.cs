/*
 * Start-up scene that shows a snippet for the downloader's state and loads sceneToStart once the
 * expansion file is ready.
 */
using UnityEngine;

public class OBBDownloaderScene : MonoBehaviour {

	private const string downloadingSnippetId = "obbdownloading";
	private const string noSDCardSnippetId = "obbnoextstorage";

	[SerializeField]
	private OBBDownloader obbDownloader;

	[SerializeField]
	private LorleMex.CsLanguageSnippet obbSnippet;

	[SerializeField]
	private string sceneToStart;

	void Start () {
		// Handlers are attached before Initialize because Initialize can raise events at once,
		// such as an instant completion in the editor or OnOtherPlatform.
		obbDownloader.OnOBBNoSDCard += HandleOnOBBNoSDCard;
		obbDownloader.OnOBBDownloading += HandleOnOBBDownloading;
		obbDownloader.OnOBBDownloadComplete += HandleOnOBBComplete;
		obbDownloader.OnOtherPlatform += HandleOnOtherPlatform;
		Debug.Log("<debug> start obb downloader scene");
		obbDownloader.Initialize();
	}

	private void HandleOnOBBNoSDCard() {
		obbSnippet.SetSnippet(noSDCardSnippetId);
	}

	private void HandleOnOBBDownloading() {
		obbSnippet.SetSnippet(downloadingSnippetId);
	}

	/// <summary>
	/// Hides the snippet by disabling its renderer before loading the next level.
	/// </summary>
	private void HandleOnOBBComplete() {
		HideObbSnippet();
		Application.LoadLevel(sceneToStart);
	}

	private void HandleOnOtherPlatform() {
		HideObbSnippet();
	}

	private void HideObbSnippet() {
		obbSnippet.renderer.enabled = false;
	}
}
