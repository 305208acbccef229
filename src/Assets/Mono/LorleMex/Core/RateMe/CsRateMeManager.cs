/*
 * Decides when the rate-me popup is due and which review page it opens, keeping its shown count
 * and rated version in the data manager's rate-me record. IsTimeForPopUp returns false once the
 * current bundle version is rated, else compares the popup timer's play time with the required
 * time times one more than the shown count. The two setters read or create the record, change one
 * field and write it back.
 */
namespace LorleMex.RateMe
{
	/// <summary>
	/// When the rate-me popup is due and where it leads: after the play time the promotion data asks for
	/// (or DefaultPlayTime) for each time it showed, until this version is rated.
	/// </summary>
	public static class CsRateMeManager
	{
		private const float DefaultPlayTime = 600f;
		private const string GoogleReviewUrl = "market://details?id=";

		public static bool IsTimeForPopUp()
		{
			if (IsVersionAlreadyRated())
			{
				return false;
			}
			CsDataRateMe data = CsDataManager.GetDataManager().GetRateMeData();
			int shownTimes = (data != null) ? data.popupshowtimes : 0;
			float playTime = PopUp.CsRateMePopUpTimer.GetPopUpTimer().GetCurrentPlayTime();
			// With 600 seconds required and two showings, the popup is due at 1800 seconds of
			// play.
			return playTime >= GetPopUpPlayTimeRequired() * (shownTimes + 1);
		}

		public static float GetPopUpPlayTimeRequired()
		{
			Data.CsDataRateMeSettings settings = CsDataManager.GetDataManager().GetRateMeSettings();
			return (settings != null) ? settings.playtime : DefaultPlayTime;
		}

		public static string GetReviewUrl()
		{
			Data.CsDataRateMeSettings settings = CsDataManager.GetDataManager().GetRateMeSettings();
			if (settings != null && !string.IsNullOrEmpty(settings.reviewurl))
			{
				return settings.reviewurl;
			}
			PlatformData platformData = PlatformChecker.GetData();
			// Without a review URL from the settings, Google builds get a store link built from
			// the bundle identifier, and other platforms get an empty string.
			return (platformData.platform == DeploymentPlatform.Google) ? GoogleReviewUrl + platformData.bundleIdentifier : string.Empty;
		}

		public static void IncreasePopUpShowTimes()
		{
			CsDataRateMe data = GetOrCreateData();
			data.popupshowtimes++;
			CsDataManager.GetDataManager().SetRateMeData(data);
		}

		public static void SetVersionAsRated()
		{
			CsDataRateMe data = GetOrCreateData();
			data.ratedversion = PlatformChecker.GetData().bundleVersion;
			CsDataManager.GetDataManager().SetRateMeData(data);
		}

		public static bool IsVersionAlreadyRated()
		{
			CsDataRateMe data = CsDataManager.GetDataManager().GetRateMeData();
			return data != null && data.ratedversion == PlatformChecker.GetData().bundleVersion;
		}

		private static CsDataRateMe GetOrCreateData()
		{
			CsDataRateMe data = CsDataManager.GetDataManager().GetRateMeData();
			if (data == null)
			{
				data = new CsDataRateMe();
				data.ratedversion = string.Empty;
			}
			return data;
		}
	}
}
