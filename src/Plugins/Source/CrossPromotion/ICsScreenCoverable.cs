/*
 * Lets an object report whether it currently covers the screen.
 */
namespace LorleMex
{
	public interface ICsScreenCoverable
	{
		bool IsScreenCovering();
	}
}
