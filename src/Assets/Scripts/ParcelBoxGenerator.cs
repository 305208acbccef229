/*
 * Instantiates the box prefab whose boxType matches the request, at this object's position and
 * rotation. The random variant picks a prefab index and then asks for that prefab's type, so with
 * two prefabs of one type the first of them is always made.
 */
using UnityEngine;

/// <summary>
/// Makes the parcel boxes of the MailFactory from its prefabs, one prefab per BoxType.
/// </summary>
public class ParcelBoxGenerator : MonoBehaviour {

	public ParcelBox[] boxPrefabs;

	public ParcelBox GenerateParcelBox(BoxType boxType)
	{
		ParcelBox prefab = GetBoxByType(boxType);
		if(prefab == null)
		{
			Debug.LogWarning("ParcelBoxGenerator : no box prefab for " + boxType);
			return null;
		}
		ParcelBox box = (ParcelBox) Instantiate(prefab, transform.position, transform.rotation);
		box.boxType = boxType;
		return box;
	}

	public ParcelBox GenerateRandomBox()
	{
		ParcelBox box = null;
		if(boxPrefabs.Length > 0)
		{
			int randomBoxIndex = Mathf2.BetterRandomInt(0, boxPrefabs.Length - 1);
			box = GenerateParcelBox(boxPrefabs[randomBoxIndex].boxType);
		}
		return box;
	}

	ParcelBox GetBoxByType(BoxType boxType)
	{
		foreach(ParcelBox item in boxPrefabs)
		{
			if(boxType == item.boxType)
				return item;
		}
		return null;
	}
}
