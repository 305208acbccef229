/*
 * Holds one shared store of the promotion data the XML parser passes in and of the rate-me record.
 * GetDataManager creates it on first call and loads the rate-me record from a three-line file in
 * the persistent data folder. SetRateMeData rewrites that file on each call. SetPromotionData
 * replaces every promotion field at once, so a later answer without a trailer clears an earlier
 * one.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using LorleMex.Data;

namespace LorleMex
{
	/// <summary>
	/// Keeps the promotion data the server sent, and the rate-me data, which is saved on the device.
	/// </summary>
	public class CsDataManager
	{
		private const string RateMeFileName = "rateme.txt";

		private static CsDataManager dataManager;

		private CsDataSplash splash = new CsDataSplash();
		private CsDataTrailer trailer;
		private Dictionary<string, CsDataCustomString> customStrings = new Dictionary<string, CsDataCustomString>();
		private CsDataRateMeSettings rateMeSettings;
		private CsDataRateMe rateMe;

		public static CsDataManager GetDataManager()
		{
			if (dataManager == null)
			{
				dataManager = new CsDataManager();
				dataManager.LoadRateMeData();
			}
			return dataManager;
		}

		public void SetPromotionData(CsDataSplash splash, CsDataTrailer trailer, List<CsDataCustomString> customStrings, CsDataRateMeSettings rateMeSettings)
		{
			// A missing splash becomes an empty one, so GetSplashData does not return null;
			// trailer and rate-me settings stay null when missing.
			this.splash = splash ?? new CsDataSplash();
			this.trailer = trailer;
			this.customStrings.Clear();
			foreach (CsDataCustomString customString in customStrings)
			{
				// Indexing rather than Add keeps the last entry when a key repeats.
				this.customStrings[customString.key] = customString;
			}
			this.rateMeSettings = rateMeSettings;
		}

		public bool HasTrailerData()
		{
			return trailer != null;
		}

		public CsDataTrailer GetTrailerData()
		{
			return trailer;
		}

		public CsDataSplash GetSplashData()
		{
			return splash;
		}

		public CsDataCustomString GetCustomStringData(string key)
		{
			CsDataCustomString customString;
			return customStrings.TryGetValue(key, out customString) ? customString : null;
		}

		public CsDataRateMeSettings GetRateMeSettings()
		{
			return rateMeSettings;
		}

		public CsDataRateMe GetRateMeData()
		{
			return rateMe;
		}

		public void SetRateMeData(CsDataRateMe rateMe)
		{
			this.rateMe = rateMe;
			// Writes one value per line: show count, rated version (empty when null), last play
			// time. The numbers use invariant culture, so the reload parses them on any locale.
			File.WriteAllLines(RateMeFilePath, new string[] {
				rateMe.popupshowtimes.ToString(CultureInfo.InvariantCulture),
				rateMe.ratedversion ?? string.Empty,
				rateMe.lastplaytime.ToString(CultureInfo.InvariantCulture)
			});
		}

		private static string RateMeFilePath
		{
			get { return Path.Combine(Application.persistentDataPath, RateMeFileName); }
		}

		private void LoadRateMeData()
		{
			if (!File.Exists(RateMeFilePath))
			{
				return;
			}
			string[] lines = File.ReadAllLines(RateMeFilePath);
			CsDataRateMe data = new CsDataRateMe();
			// Any other line count or an unreadable number leaves rateMe null, as when there is no
			// file.
			if (lines.Length == 3 && int.TryParse(lines[0], out data.popupshowtimes)
				&& float.TryParse(lines[2], NumberStyles.Float, CultureInfo.InvariantCulture, out data.lastplaytime))
			{
				data.ratedversion = lines[1];
				rateMe = data;
			}
		}
	}
}
