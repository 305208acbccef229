using UnityEngine;

/// <summary>
/// The vehicles driving on the map: stopped (switched off) while a cinematic plays, back on after it.
/// </summary>
public class VehicleCinematicManager : MonoBehaviour
{
	public static VehicleCinematicManager instance { get; private set; }

	public GameObject[] vehicles;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void DisableVehicles()
	{
		SetVehicles(false);
	}

	public void EnableVehicles()
	{
		SetVehicles(true);
	}

	void SetVehicles(bool active)
	{
		foreach (GameObject vehicle in vehicles)
			vehicle.SetActive(active);
	}
}
