using UnityEngine;

/// <summary>
/// The card of a Postcard: what lies on the scale and what the panda carries. (Its stamp comes with the stamp scene.)
/// </summary>
public class PostcardModel : MonoBehaviour {

	public Stamp stamp;

	public void DisplayStamp(AnimalType animalType)
	{
		stamp.SetAnimalType(animalType);
		stamp.DisplayStamp();
	}
}
