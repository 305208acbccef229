using UnityEngine;

/// <summary>
/// The card of a Postcard: what is drawn on, what lies on the scale and what the panda carries, with its stamp.
/// </summary>
public class PostcardModel : MonoBehaviour {

	public Stamp stamp;

	/// <summary>
	/// The postcard this card belongs to.
	/// </summary>
	public Postcard postcard { get; set; }

	public void DisplayStamp(AnimalType animalType)
	{
		stamp.SetAnimalType(animalType);
		stamp.DisplayStamp();
	}
}
