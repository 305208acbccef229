/*
 * Opens a URL on Android through a VIEW intent built with JNI wrappers, and returns whether it was
 * started. The Uri is parsed from the string, and the current Unity activity's package manager is
 * asked which activities resolve the intent. startActivity is called only when at least one does.
 * On any other platform, or when nothing can handle the URL, nothing starts and false is returned.
 */
using UnityEngine;

namespace LorleMex.ParentsPage
{

	public class CsAndroidFacebookLauncher
	{
		public static bool OpenUrl(string url)
		{
			bool urlOpened = false;
			
			bool isAndroidPlatform = (Application.platform == RuntimePlatform.Android);
			if(isAndroidPlatform)
			{
				urlOpened = StartViewForFacebookAppUrl(url);
			}
			
			return (urlOpened);
		}
		
		private static bool StartViewForFacebookAppUrl(string url)
		{
			bool urlOpened = false;
			
			AndroidJavaObject uri = CreateUriFromUriString(url);
			AndroidJavaObject intentObject = GetViewForData(uri);
			
			AndroidJavaObject activity = GetUnityPlayerActivity();
			AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
			int size = GetIntentActivitiesSize(packageManager, intentObject);
			
			bool hasFacebook = (size > 0);
			if(hasFacebook)
			{
				activity.Call("startActivity", intentObject);
				urlOpened = true;
			}
			
			return (urlOpened);
		}

		private static int GetIntentActivitiesSize(AndroidJavaObject packageManager, AndroidJavaObject intentObject)
		{
			// queryIntentActivities returns a Java List of ResolveInfo; with flags 0, its size is
			// the number of matching activities.
			AndroidJavaObject resolveInfo = packageManager.Call<AndroidJavaObject>("queryIntentActivities", intentObject, 0);
			
			int size = resolveInfo.Call<int>("size");
			return (size);
		}

		private static AndroidJavaObject CreateUriFromUriString(string uriString)
		{
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", uriString);
			
			return (uri);
		}
		
		private static AndroidJavaObject GetViewForData(AndroidJavaObject data)
		{
			// The Intent(String action, Uri data) constructor, so the URL's scheme decides which
			// apps match.
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW", data);
			
			return (intentObject);
		}
		
		private static AndroidJavaObject GetUnityPlayerActivity()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			
			return (currentActivity);
		}
	}

}
