/// <summary>
/// Names three kinds of duck waypoint: inside, at the door, outside.
/// </summary>
public enum DuckWayPointType
{
	Inside,
	Door,
	Outside
}
