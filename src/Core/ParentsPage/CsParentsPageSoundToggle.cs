/*
 * Adds nothing to CsParentsPageOptionToggleButton; only its own type sets it apart.
 */
namespace LorleMex.ParentsPage
{

	public class CsParentsPageSoundToggle : CsParentsPageOptionToggleButton
	{
	}

}
