using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns one trail object per skid. It is parented here so it follows the scooter, then detached
/// when the skid stops or the ground type changes.
/// </summary>
public class SkidMarkCreator : MonoBehaviour {
	
	[System.Serializable]
	public class SkidmarkPrefabAttribute {
		
		public GroundTypeEnum type;
		public GameObject prefab;
	}
	
	[SerializeField]
	private List<SkidmarkPrefabAttribute> skidmarkPrefabs; // List of skid mark prefabs
	
	// Current skid mark type
	private GroundTypeEnum currentSkidType;

	// 2 variables to skid mark objects, if one is null is just because there is no more skidding 
	// marks to create, and in the other, a certainty will exist because the skidding marks are
	// separated by a small time period
	private Skidmark currentSkid, newSkid;

	// Minimum angle to activating the skid mark
	[SerializeField] private float minSkiddingAngle = 30f;

	[SerializeField] private float transitionTime = 0.1f;
	
	private void Start() {
		currentSkidType = GroundTypeEnum.None; // No Skid type
	}

	private void Update () {
	}

	/// \brief	Start a skid mark
	/// \param	skidType
	///			Type of skid
	public void StartSkidding(GroundTypeEnum skidType)
	{
		// Create a new skid mark
		newSkid = StartNewSkidmark(skidType);
		
		// Detach the current skid mark
		if(currentSkidType != GroundTypeEnum.None)
		{
			// currentSkid can be null when no prefab matched the previous type; DetachSkidmark
			// ignores null.
			DetachSkidmark(currentSkid, transitionTime);
		}
		
		// Store the new skid mark to the current skid mark
		currentSkidType = skidType;
		currentSkid = newSkid;	
	}

	private void DetachSkidmark(Skidmark skidmark, float delay)
	{
		if(skidmark != null)
		{
			 StartCoroutine(skidmark.DetachParentAfter(delay));
		}
	}

	/// \brief	Stops a skid mark
	public void StopSkidding()
	{
		if (currentSkid != null)
		{
			 StartCoroutine(currentSkid.DetachParentAfter(0f));
			// The detached mark fades and destroys itself, so only the reference is dropped here.
			currentSkid = null;
			currentSkidType = GroundTypeEnum.None; // No skid
		}
	}

	/// \brief	Start a new skid mark
	/// \param	skidType
	///			Skid type
	/// \return	Instance of the created skid
	private Skidmark StartNewSkidmark(GroundTypeEnum skidType)
	{
		Skidmark newSkid = null;
		// The first entry with a matching type wins. With no match the result is null and the
		// caller stores a null mark.
		SkidmarkPrefabAttribute skidmarkPrefab = skidmarkPrefabs.Find(p => p.type == skidType);
		
		// If there are one skid mark to the specified type
		if (skidmarkPrefab != null)
		{
			// Store the skidding
			GameObject go = Instantiate(skidmarkPrefab.prefab) as GameObject;	
			go.transform.name = skidmarkPrefab.prefab.name;
			go.transform.parent = transform;
			// The mark starts at this transform's origin.
			go.transform.localPosition = Vector3.zero;
			newSkid = go.GetComponent<Skidmark>();
		}
		
		return newSkid;
	}
}
