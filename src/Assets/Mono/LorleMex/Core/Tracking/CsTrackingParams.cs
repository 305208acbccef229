namespace LorleMex
{
	/// <summary>
	/// Names of tracking event parameters.
	/// </summary>
	public enum CsTrackingParams
	{
		On
	}
}
