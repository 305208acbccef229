using UnityEngine;

/// <summary>
/// Picks the prefab for a box type from the inspector list and spawns it at this object's position
/// and rotation.
/// </summary>
public class FillableBoxGenerator : MonoBehaviour {

	/// <summary>
	/// The fillable box prefab array - list of prefabs to spawn in instructor
	/// </summary>
	public FillableBox[] fillableBoxPrefabArray;
	
	/// <summary>
	/// Generates the fillable box.
	/// </summary>
	/// <returns>
	/// The fillable box.
	/// </returns>
	/// <param name='boxType'>
	/// Box type.
	/// </param>
	/// 
	/// Because this game will be reiterated on new version games,
	/// this will generate the fillable box of specific type.
	/// Since we don't know how many types might exist, 
	/// therefore this function searches for the FillableBox prefab inside of fillableBoxPrefabArray variable
	public FillableBox GenerateFillableBox (BoxType boxType)
	{
		FillableBox fillablePrefab = GetFillableBoxByType (boxType);
		// When no prefab matches, fillablePrefab is null and Instantiate fails, so every BoxType
		// in use needs an entry.
		return (FillableBox)Instantiate (fillablePrefab, transform.position, transform.rotation);
	}
	
	/// <summary>
	/// Gets the fillable box by type.
	/// </summary>
	/// <returns>
	/// The fillable box by type.
	/// </returns>
	/// <param name='boxType'>
	/// Box type.
	/// </param>
	/// 
	/// Searching a specific prefab FillableBox by boxType
	FillableBox GetFillableBoxByType (BoxType boxType)
	{
		// The first prefab with a matching type wins, so duplicates later in the array are never
		// used.
		foreach (FillableBox prefab in fillableBoxPrefabArray) 
		{
			if (prefab.boxType == boxType)
				return prefab;
		}
		
		return null;
	}
}
