namespace LorleMex.Data
{
	/// <summary>What the server says of the rate-me popup: the play time before it shows, the review page.</summary>
	public class CsDataRateMeSettings
	{
		/// <summary>
		/// When the settings are null, CsRateMeManager uses 600 instead.
		/// </summary>
		public float playtime;
		/// <summary>
		/// When this is null or empty, the manager builds a Google store link, or returns an empty
		/// string on other platforms.
		/// </summary>
		public string reviewurl;
	}
}
