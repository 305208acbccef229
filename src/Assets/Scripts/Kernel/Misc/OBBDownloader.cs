/*
 * Checks for the expansion file at start-up and reports the outcome through four events. On the
 * Google platform it configures GooglePlayDownloader and fetches. In the editor it simulates the
 * outcome chosen by testMode, and on any other platform it raises OnOtherPlatform and quits.
 * Resuming from pause on the Google platform checks again, and completedBefore keeps that path
 * from raising completion twice.
 */
using UnityEngine;

public class OBBDownloader : MonoBehaviour {

	public delegate void OBBDownloaderHandler();

	public event OBBDownloaderHandler OnOBBNoSDCard;
	public event OBBDownloaderHandler OnOBBDownloading;
	public event OBBDownloaderHandler OnOBBDownloadComplete;
	public event OBBDownloaderHandler OnOtherPlatform;

	[SerializeField]
	private string LVLKey;
	[HideInInspector]
	public int versionCode = 1;
	public bool setManuallyVersionCode = false;
	private bool fakeDownloaded;
	private bool completedBefore;

	private enum TestMode {
		OBBPresent,
		OBBDownload,
		NoSDCard,
		OtherPlatform //only on Editor
	}

	[SerializeField]
	private TestMode testMode = TestMode.OBBDownload;
	
	public void Initialize() {
		// OBBPresent starts as already downloaded, so FakeFetchOBB completes at once.
		fakeDownloaded = testMode == TestMode.OBBPresent;
		Debug.Log("<debug> initialize obb downloader");
		Debug.Log("<debug> platform is " + PlatformChecker.GetPlatform());
		if (PlatformChecker.GetPlatform() == DeploymentPlatform.Google) {
			Debug.Log("<debug> check platform succeed");
			GooglePlayDownloader.LVLKey = LVLKey;
			if (setManuallyVersionCode) {
				GooglePlayDownloader.obb_version = versionCode;
			}
			Debug.Log("<debug> GooglePlayDownloader initialize");
			GooglePlayDownloader.Initialize();
			FetchOBB();
		} else {
			if(Application.isEditor && testMode != TestMode.OtherPlatform){
				FakeFetchOBB();
			} else {
				if (OnOtherPlatform != null) {
					OnOtherPlatform();
				}
				Debug.LogError("OBB files are supported only on " + DeploymentPlatform.Google);
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Acts only on resume (pause false), rerunning the same checks so a file present by then
	/// raises completion.
	/// </summary>
	void OnApplicationPause(bool pause){
		if(!pause && PlatformChecker.GetPlatform() == DeploymentPlatform.Google){
			FetchOBB();
		}
	}
	
	/// <summary>
	/// True means the file is still needed. On the Google platform that is when no main file path
	/// is found under the expansion path, and in the editor it lasts until a fake download
	/// completes; on any other platform it is false.
	/// </summary>
	private bool NeedFinishDownload(){
		if(PlatformChecker.GetPlatform() == DeploymentPlatform.Google) {
			string mainPath = null;
			string destPath = GooglePlayDownloader.GetExpansionFilePath();
			
			mainPath = GooglePlayDownloader.GetMainOBBPath(destPath);
			Debug.Log("Main OBB file path: " + mainPath);
			
			return mainPath == null;
		} else {
			if (Application.isEditor && testMode != TestMode.OtherPlatform) {
				return !fakeDownloaded;
			} else {
				return false;
			}
		}
	}
	
	private void FakeComplete() {
		fakeDownloaded = true;
		if (OnOBBDownloadComplete != null) {
			OnOBBDownloadComplete();
		}
	}
	
	/// <summary>
	/// OBBDownload raises downloading, then completes after three seconds, and CancelInvoke first
	/// clears any pending completion. NoSDCard only raises its event.
	/// </summary>
	private void FakeFetchOBB(){
		if(NeedFinishDownload()){
			switch(testMode){
			case TestMode.OBBDownload:
			{
					if (OnOBBDownloading != null) {
						OnOBBDownloading();
					}
					CancelInvoke();
					Invoke("FakeComplete", 3f);
					break;
			}
			case TestMode.NoSDCard:
			{
					if (OnOBBNoSDCard != null) {
						OnOBBNoSDCard();
					}
					break;
			}
			}
		} else {
			FakeComplete();
		}
	}

	/// <summary>
	/// The order matters: missing storage wins over everything, then a needed download, then a
	/// one-time completion.
	/// </summary>
	private void FetchOBB()
	{
		Debug.Log ("<debug> Fetching OBB");
		Debug.Log ("Key: "+GooglePlayDownloader.LVLKey);
		Debug.Log ("package: "+GooglePlayDownloader.obb_package);
		Debug.Log ("version: "+GooglePlayDownloader.obb_version);

		if (SDCardMissing()) {
			if (OnOBBNoSDCard != null) {
				OnOBBNoSDCard();
			}
		} else if (NeedFinishDownload()) {
			if (OnOBBDownloading != null) {
				OnOBBDownloading();
			}
			
			GooglePlayDownloader.FetchOBB();
			
		} else if (!completedBefore) {
			OBBComplete();
		}
	}

	private bool SDCardMissing(){
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		Debug.Log("Expansion file path: " + expPath);
		return (expPath == null);
	}

	private void OBBComplete(){
		completedBefore = true;
		if (OnOBBDownloadComplete != null) {
			OnOBBDownloadComplete();
		}
	}
}
