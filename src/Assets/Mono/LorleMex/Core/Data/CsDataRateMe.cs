namespace LorleMex
{
	/// <summary>
	/// What the device keeps of the rate-me popup: how often it showed, the rated version, the play time.
	/// </summary>
	public class CsDataRateMe
	{
		/// <summary>
		/// IsTimeForPopUp multiplies the required play time by this count plus one.
		/// </summary>
		public int popupshowtimes;
		/// <summary>
		/// This is compared with the current bundle version, so a new version makes the popup due
		/// again.
		/// </summary>
		public string ratedversion;
		public float lastplaytime;
	}
}
