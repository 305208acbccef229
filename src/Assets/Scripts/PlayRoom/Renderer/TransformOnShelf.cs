using UnityEngine;

/// <summary>
/// Marks the child of a ParcelBox whose scale the box takes when it is placed on a shelf.
/// </summary>
public class TransformOnShelf : MonoBehaviour {
}
