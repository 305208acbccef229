/*
 * Gives the child Stamp components distinct random animal types other than a given one. Start
 * hides all the stamps until that happens.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherStamp : MonoBehaviour {

    private Stamp[] stamps;

    private System.Array animalTypeTable;
    private List<AnimalType> animalTypeList = new List<AnimalType>();
    private List<AnimalType> animalToExclude = new List<AnimalType>();

    void Awake()
    {
        stamps = this.GetComponentsInChildren<Stamp>();
        animalTypeTable = System.Enum.GetValues(typeof(AnimalType));
    }

	// Use this for initialization
	void Start () {

        HideOtherStamp();

	}

    public void InitializeStampsWithout( AnimalType animalType )
    {
        // The exclusion list is seeded with the given type and grows with each pick, so no two
        // stamps share a type; it is cleared afterwards for the next call. There must be more
        // AnimalType values than stamps, or the candidate list runs empty.
        animalToExclude.Add(animalType);

        foreach(Stamp stamp in stamps)
        {
            AnimalType myType = GetRandomAnimalTypeExcept(animalToExclude);
            animalToExclude.Add(myType);
            
            stamp.SetAnimalType(myType);
            stamp.DisplayStamp();
        }

        animalToExclude.Clear();
    }

    public void HideOtherStamp()
    {
        foreach(Stamp stamp in stamps)
        {
            stamp.HideStamp();
        }
    }

    private AnimalType GetRandomAnimalTypeExcept( List<AnimalType> anAnimalTypeList )
    {
        // Rebuilds the candidate list from every enum value not excluded; with five types and one
        // excluded, four remain. The scratch list is cleared after the pick, so candidates do not
        // pile up across calls.
        foreach (AnimalType type in animalTypeTable)
        {
            if (!anAnimalTypeList.Contains(type))
            {
                animalTypeList.Add(type);
            }
        }

        int randomNumber = Mathf2.BetterRandomInt(0, animalTypeList.Count - 1);

        AnimalType returnType = animalTypeList[randomNumber];

        animalTypeList.Clear();

        return returnType;
    }
}
