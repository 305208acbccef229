/*
 * Openable object whose Open event handlers receive an ICsOpenable argument.
 */
namespace LorleMex
{
	public interface ICsOpenable
	{
		event ICsOpenableHandler Open;
		void OnOpen();
	}
	
	public delegate void ICsOpenableHandler(ICsOpenable openable);
	
}
