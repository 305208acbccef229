/// <summary>
/// Connects shared promotion and parents-page code to a game: its settings come as get/set pairs,
/// and its page navigation as open/close calls.
/// </summary>
public interface ICsConnector
{
	int GetGameId();
	
	bool GetShowPromotion();
	void SetShowPromotion(bool on);
	
	/// <summary>
	/// HasSoundSettings and HasCustomToggle report whether the game supports that option before the
	/// matching get/set pair is used.
	/// </summary>
	bool HasSoundSettings();
	bool GetSoundEnabled();
	void SetSoundEnabled(bool on);
	bool GetMusicEnabled();
	void SetMusicEnabled(bool on);
	
	void CloseParentsPage();
	void OpenParentsPage();
	void ClosePromoPage();
	void OpenPromoPage();
	bool IsOnScreenPromoPage();
	
	/// <summary>
	/// One analytics key string per distribution store.
	/// </summary>
	string GetGooglePlayFlurryKey();
	string GetIOSFlurryKey();
	string GetSamsungFlurryKey();
	string GetAmazonFlurryKey();
	string GetOfficeFlurryKey();
	string GetToysRUsFlurryKey();
	
	void EnableTestMode();
	
	bool GetInAppPurchaseEnabled();
	void SetInAppPurchaseEnabled(bool on);
	
	bool HasCustomToggle();
	bool GetCustomToggleEnabled();
	void SetCustomToggleEnabled(bool on);
}
