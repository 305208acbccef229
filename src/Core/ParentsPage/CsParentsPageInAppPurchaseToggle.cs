/*
 * Marker type that lets CsParentsPage find the in-app purchase toggle by type.
 */
namespace LorleMex.ParentsPage
{

	public class CsParentsPageInAppPurchaseToggle : CsParentsPageOptionToggleButton
	{
	}

}
