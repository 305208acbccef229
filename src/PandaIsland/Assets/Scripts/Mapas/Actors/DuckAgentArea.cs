/*
 * Stores a sampling radius around this object for DuckMoveAreasManager.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DuckAgentArea : MonoBehaviour 
{
	public float radius = 1;
}
