/*
 * Counts play time in whole seconds on a lazily created singleton that survives scene loads, and
 * stores it through CsDataManager. The total is the saved lastplaytime plus the seconds counted
 * since the last save. On application pause the total is saved and the session counter is zeroed,
 * so no second is counted twice. Pausing only stops the increment; the one-second tick keeps
 * running. In test mode a red on-screen log shows the countdown to the next pop-up.
 */
using UnityEngine;

namespace LorleMex.RateMe.PopUp
{
	public class CsRateMePopUpTimer : MonoBehaviour
	{
		private static CsRateMePopUpTimer popUpTimer = null;

		private float time = 0;

		private CsGUITextLog timeLog;

		private bool isPaused = false;


		/* timer logic */

		public static CsRateMePopUpTimer GetPopUpTimer()
	    {
			if(popUpTimer == null)
			{
				// The first caller creates the object; it is kept across scene loads, so the count
				// carries on.
				popUpTimer = CreatePopUpTimer();
			}
			
			return (popUpTimer);
		}

		private static CsRateMePopUpTimer CreatePopUpTimer()
		{
			GameObject popUpTimerGameObject = new GameObject("RateMePopUpTimer");
			GameObject.DontDestroyOnLoad(popUpTimerGameObject);
			
			CsRateMePopUpTimer timer = popUpTimerGameObject.AddComponent<CsRateMePopUpTimer>();
			return (timer);
		}

		private void Start()
		{
			bool isVersionRated = CsRateMeManager.IsVersionAlreadyRated();
			if(!isVersionRated)
			{
				// For a version already rated, counting never starts here.
				StartTimer();
			}

			PrepareForTesting();
		}

		private void PrepareForTesting()
		{
			CsTestModeManager testMode = CsTestModeManager.GetInstance();
			// Removed before it may be added again, so a retry never leaves two subscriptions.
			testMode.OnTestModeAllow -= PrepareForTesting;
			
			bool isTestModeAllowed = testMode.IsTestModeAllowed();
			if(isTestModeAllowed)
			{
				if(testMode.IsTestModeEnabled())
				{
					timeLog = CreateTimeLog();

					if(CsRateMeManager.IsVersionAlreadyRated())
					{
						timeLog.Log("This version is already rated.");
					}
				}
			}
			else
			{
				// Test mode isn't allowed yet, so this runs again when OnTestModeAllow fires.
				testMode.OnTestModeAllow += PrepareForTesting;
			}
		}

		private CsGUITextLog CreateTimeLog()
		{
			CsGUITextLog timeLog = gameObject.AddComponent<CsGUITextLog>();
			
			timeLog.SetLogSize(1);
			timeLog.SetLogColor(Color.red);
			timeLog.SetLogPosition(TextAnchor.LowerRight);
			
			return (timeLog);
		}

		private void LogTimeInformation()
		{
			if(timeLog != null)
			{
				string timeInformation = "This version is already rated.";

				bool isVersionRated = CsRateMeManager.IsVersionAlreadyRated();
				if(!isVersionRated)
				{
					int playTimeRequired = (int) CsRateMeManager.GetPopUpPlayTimeRequired();
					int currentPlayTime = (int) GetCurrentPlayTime();

					// Example: 300 required and 125 played gives 175, shown as 2:55. Play time
					// above the requirement clamps to 0:00, and 65 shows as 1:05 thanks to the
					// zero padding.
					int timeToNextPopUp = playTimeRequired - Mathf.Clamp(currentPlayTime, 0, playTimeRequired);
					int minutes = timeToNextPopUp / 60;
					int seconds = timeToNextPopUp % 60;

					timeInformation = "Time to next RateMe popup: " + minutes + ":";
					if(seconds < 10)
					{
						timeInformation += "0";
					}
					timeInformation += seconds;
				}

				timeLog.Log(timeInformation);
			}
		}
		
		private void CountTime()
		{
			// Cancelling first keeps a repeated StartTimer from running two one-second chains at
			// once.
			CancelInvoke("CountTime");
			
			if(!isPaused)
			{
				time++;
			}

			LogTimeInformation();
			
			Invoke("CountTime", 1.0f);
		}

		public void StartTimer()
		{
			CountTime();
		}

		public void StopTimer()
		{
			ResetTimer();
			
			CancelInvoke("CountTime");
		}

		public void ResetTimer()
		{
			time = 0;
			
			SaveTime(time);
		}

		public void PauseTimer()
		{
			SetIsPaused(true);
		}

		public void UnPauseTimer()
		{
			SetIsPaused(false);
		}

		private void SetIsPaused(bool isPaused)
		{
			this.isPaused = isPaused;
		}

		private void OnApplicationPause(bool paused)
		{
			if(paused)
			{
				float currentPlayTime = GetCurrentPlayTime();
				
				SaveTime(currentPlayTime);
				// Zeroed right after saving, because GetCurrentPlayTime adds it to the saved value
				// again.
				time = 0;

				CsLogger.Log("CrossPromotion -> Saving current play time: " + currentPlayTime);
			}
		}


		private void SaveTime(float playTime)
		{
			CsDataManager dm = CsDataManager.GetDataManager();
			CsDataRateMe rateMe = dm.GetRateMeData();

			bool isCreatingNewData = (rateMe == null);
			// With no record yet, a new one starts with zero shows and an empty rated version.
			if(isCreatingNewData)
			{
				rateMe = new CsDataRateMe();
				rateMe.popupshowtimes = 0;
				rateMe.ratedversion = "";
			}

			rateMe.lastplaytime = playTime;
			dm.SetRateMeData(rateMe);
		}

		public float GetCurrentPlayTime()
		{
			float currentPlayTime = 0;
			
			float lastPlayTime = GetLastPlayTime();
			currentPlayTime = lastPlayTime + time;
			
			return (currentPlayTime);
		}

		private float GetLastPlayTime()
		{
			float lastPlayTime = 0;

			CsDataManager dm = CsDataManager.GetDataManager();
			CsDataRateMe rateMe = dm.GetRateMeData();

			bool hasData = (rateMe != null);
			if(hasData)
			{
				lastPlayTime = rateMe.lastplaytime;
			}

			return (lastPlayTime);
		}
	}

}
