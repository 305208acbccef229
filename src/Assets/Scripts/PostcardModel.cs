using UnityEngine;

/// <summary>
/// The card of a Postcard: what lies on the scale and what the panda carries. (Its stamp comes with the stamp scene.)
/// </summary>
public class PostcardModel : MonoBehaviour {
}
