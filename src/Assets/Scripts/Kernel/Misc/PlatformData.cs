/// <summary>
/// What the version file says of the build.
/// </summary>
public class PlatformData
{
	public string bundleVersion;
	public DeploymentPlatform platform;
	public bool iapEnabled;
	public string bundleIdentifier;
}
