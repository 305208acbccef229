/// <summary>
/// A head on the map's HUD: the animal who has mail; touched, it is selected (the squirrel leads there) or deselected.
/// </summary>
public class AnimalHeadButton : ButtonBase {

	public AnimalType animalType;

	public bool selected;

	public AnimalType GetAnimalType() {
		return animalType;
	}
}
