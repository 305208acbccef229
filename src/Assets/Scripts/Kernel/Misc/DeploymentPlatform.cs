/// <summary>
/// The store a build is made for (the version file's Platform line).
/// </summary>
public enum DeploymentPlatform
{
	Google,
	Apple,
	Amazon,
	Samsung,
	Office,
	ToysRUs
}
