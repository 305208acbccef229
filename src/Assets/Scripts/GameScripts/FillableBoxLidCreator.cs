using UnityEngine;

/// <summary>
/// Component placed inside of instructor, needed to trigger the showing of the lid above box
/// </summary>
public class FillableBoxLidCreator : MonoBehaviour
{
	/// <summary>
	/// Position lid should go to after dragging it all the way up.
	/// </summary>
	public Transform targetPos;
	/// <summary>
	/// Position lid should be when it's on top
	/// </summary>
	public Transform targetPosOnTop;
	
	/// <summary>
	/// Position lid should spawn in.
	/// </summary>
	public Transform spawnPos;
	
	/// <summary>
	/// Array of colliders that should be moved to targetPos (other non fillable box objects, lid included)
	/// </summary>
	public BoxCollider[] collidersToMove;
}
