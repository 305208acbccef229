using UnityEngine;

/// <summary>
/// The map's start points, set by MapStartPoints.
/// </summary>
public static class MapManager
{
	public static Transform backPostofficePoint;
	public static Transform fromPostofficePoint;
	public static Transform resetPoint;
}
