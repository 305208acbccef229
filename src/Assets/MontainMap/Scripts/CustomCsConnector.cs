/*
 * Implements ICsConnector so the cross-promotion overlay can read and change game settings and
 * switch scenes. Sound and music flags are read through from SavingManager, and each set writes to
 * it and calls Save. The promotion, in-app purchase and custom toggle flags live only in static
 * fields that are never saved. The parents page opens and closes through PostmanLoader, while the
 * promo page loads by scene name. EnableTestMode only raises OnEnableTestMode, so the subscriber
 * decides what test mode does.
 */
using UnityEngine;

// Custom implementation for Cross Promotion sdk
public class CustomCsConnector : ICsConnector
{
	// Create your CustomCsConnector instance somewhere in your project and hook up to this event 
	// if you want to check / modify anything after test mode has been enabled.
	// For example: clear loaded promotions (if any), reload promotions, etc...
	public System.Action OnEnableTestMode;
	/// <summary>
	/// These are static, so every connector instance shares them; they start at the values shown
	/// whenever the process starts.
	/// </summary>
	private static bool showPromotion = true;
	private static bool soundEnabled = true;
	private static bool musicEnabled = true;
	private static bool inAppPurchaseEnabled;
	private static bool customToggleEnabled;

	public int GetGameId()
	{
		return 31;
	}

	public bool GetShowPromotion()
	{
		return showPromotion;
	}

	public void SetShowPromotion(bool on)
	{
		showPromotion = on;
	}

	public bool HasSoundSettings()
	{
		return true;
	}

	public bool GetSoundEnabled()
	{
		// Each read refreshes the static copy from SavingManager, so the saved value always wins
		// and the field only mirrors it.
		soundEnabled = SavingManager.GetManager().soundEnabled;
		return soundEnabled;
	}

	public void SetSoundEnabled(bool on)
	{
		soundEnabled = on;
		SavingManager.GetManager().soundEnabled = on;
		// The value is saved at once so it survives a restart; Intro reads it back through
		// GetSoundEnabled to set the sound volume.
		SavingManager.GetManager().Save();
	}

	public bool GetMusicEnabled()
	{
		musicEnabled = SavingManager.GetManager().musicEnabled;
		return musicEnabled;
	}

	public void SetMusicEnabled(bool on)
	{
		musicEnabled = on;
		SavingManager.GetManager().musicEnabled = on;
		SavingManager.GetManager().Save();
	}

	public void CloseParentsPage()
	{
		PostmanLoader.LoadLevel(PostmanLoader.LevelType.Intro);
	}

	public void OpenParentsPage()
	{
		PostmanLoader.LoadLevel(PostmanLoader.LevelType.ParentsPage);
	}

	public void ClosePromoPage()
	{
		Application.LoadLevel("intro");
	}

	public void OpenPromoPage()
	{
		Application.LoadLevel("PromoPage");
	}

	public bool IsOnScreenPromoPage()
	{
		return true;
	}

	public string GetGooglePlayFlurryKey()
	{
		return "YOUR_GOOGLE_PLAY_FLURRY_KEY";
	}

	public string GetIOSFlurryKey()
	{
		return "YOUR_IOS_FLURRY_KEY";
	}

	public string GetSamsungFlurryKey()
	{
		return string.Empty;
	}

	public string GetAmazonFlurryKey()
	{
		return "YOUR_AMAZON_FLURRY_KEY";
	}

	public string GetOfficeFlurryKey() {
		return string.Empty;
	}

	public string GetToysRUsFlurryKey() {
		return string.Empty;
	}

	public void EnableTestMode()
	{
		// The null check keeps the direct invoke from throwing; with no subscriber, enabling test
		// mode does nothing.
		if (OnEnableTestMode != null)
		{
			OnEnableTestMode();
		}
	}

	public bool HasInAppPurchase()
	{
		return false;
	}

	public bool GetInAppPurchaseEnabled()
	{
		return inAppPurchaseEnabled;
	}

	public void SetInAppPurchaseEnabled(bool on)
	{
		inAppPurchaseEnabled = on;
	}

	public bool HasCustomToggle()
	{
		return false;
	}

	public bool GetCustomToggleEnabled()
	{
		return customToggleEnabled;
	}

	public void SetCustomToggleEnabled(bool on)
	{
		customToggleEnabled = on;
	}
}
