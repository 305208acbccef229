/*
 * Layers of the parents page, with None as the zero default.
 */
namespace LorleMex.ParentsPage
{
	public enum CsParentsPageLayerType
	{
		None,
		Default,
		InAppPurchase,
		CustomToggle,
		SoundSettings
	}
}
