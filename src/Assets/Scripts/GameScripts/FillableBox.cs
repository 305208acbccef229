using UnityEngine;

/// <summary>
/// Fillable box - component to be placed in prefab
/// </summary>
public class FillableBox : MonoBehaviour {

	/// <summary>
	/// What type is the box?
	/// </summary>
	public BoxType boxType;
	/// <summary>
	/// The stamp transform - defines the world position of the stamp
	/// </summary>
	public Transform stampTransform;
	/// <summary>
	/// The gift position - defines the world position of the gift
	/// </summary>
	public Transform giftPosition;
	/// <summary>
	/// The lid manager - reference to the lid manager
	/// </summary>
	public FillableLidManager lidManager;
}
