/*
 * Checks that the host refuses an unknown scene name by returning 1.
 */
using Xunit;

public class HostTests
{
	[Fact]
	public void AnUnknownSceneIsRefused()
	{
		Assert.Equal(1, Host.Program.Main(new[] { "nosuchscene" }));
	}
}
