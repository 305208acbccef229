using System;
using UnityEngine;

/// <summary>
/// Where a gift stands in the cinematic for one animal.
/// </summary>
[Serializable]
public class GiftCinematicPositionHolder
{
	public AnimalType animalType;
	public Vector3 position;
	public Vector3 eulerAngles;
	public Vector3 scale = Vector3.one;

	public void Setup(int animalIndex)
	{
		animalType = (AnimalType)Enum.GetValues(typeof(AnimalType)).GetValue(animalIndex);
	}
}
