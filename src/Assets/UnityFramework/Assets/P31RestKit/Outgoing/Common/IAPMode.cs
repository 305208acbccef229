/// <summary>
/// Two-state setting: Disabled is 0 and Enabled is 1.
/// </summary>
public enum IAPMode
{
	Disabled = 0,
	Enabled = 1
}
