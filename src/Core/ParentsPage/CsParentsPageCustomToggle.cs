/*
 * Marker type that lets CsParentsPage find the custom toggle by type.
 */
namespace LorleMex.ParentsPage
{

	public class CsParentsPageCustomToggle : CsParentsPageOptionToggleButton
	{
	}

}
