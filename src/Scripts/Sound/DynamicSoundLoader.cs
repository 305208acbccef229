/*
 * Loads and unloads sound containers by distance. Containers register in a shared static list, and
 * one endless coroutine checks one container per frame against the reference object. It activates
 * those within their loading distance and deactivates the rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DynamicSoundLoader : MonoBehaviour {

	[SerializeField]
	private Transform referenceObject;

	private static List<SoundDictionaryContainer> containers = new List<SoundDictionaryContainer>();

	private int checkCount = 0;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(DynamicLoad());
	}

	public static void RegisterDictionary(SoundDictionaryContainer container)
	{
		if(!containers.Contains(container))
		{
			containers.Add(container);
		}
	}

	public static void UnregisterDictionary(SoundDictionaryContainer container)
	{
		if(containers.Contains(container))
		{
			containers.Remove(container);
		}
	}

	private IEnumerator DynamicLoad() 
	{
		while(true) 
		{
			// Round-robin index: with 3 containers, frames check 0, 1 and 2, then one frame resets
			// to 0, so each container is revisited every 4 frames.
			if(checkCount < containers.Count) 
			{
				if(IsDistanceInferior(containers[checkCount].transform.position, referenceObject.position, containers[checkCount].LoadingDistance))
				{
					containers[checkCount].ActiveSounds();
				}
				else 
				{
					containers[checkCount].DeactiveSounds();
				}
						
				checkCount++;
			}
			else {
				checkCount = 0;
			}
			yield return null;
		}
	}

	private bool IsDistanceInferior(Vector3 a, Vector3 b, float distance) 
	{
		// Squared lengths avoid a square root: with a distance of 30, any offset whose squared
		// length is under 900 counts as near.
		return (a - b).sqrMagnitude < distance * distance;
	}
	
}
