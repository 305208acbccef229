/*
 * Plays river sound while the panda is inside any child RiverSoundTrigger zone and fades it with
 * distance. Each trigger reports its plane on entry and exit; the first plane added starts both
 * audio players, the second one second later, and removing the last plane stops them. While
 * playing, Update sets both volumes from the panda's distance to the nearest current plane.
 */
using UnityEngine;
using System.Collections.Generic;

public class RiverSoundPlayer : MonoBehaviour 
{
	[SerializeField]
	private AudioVolumeControl player1;
	[SerializeField]
	private AudioVolumeControl player2;
	[SerializeField]
	private float maxDistance;
	[SerializeField]
	private float minDistance;
	
	private List<Plane> triggerPlaneList = new List<Plane>();
	private bool started;
	private float minDistanceToPanda;

	private void Start()
	{
		RiverSoundTrigger[] triggerArray = GetComponentsInChildren<RiverSoundTrigger>();
		foreach(RiverSoundTrigger trigger in triggerArray)
		{
			trigger.OnPandaEnter += AddToList;
			trigger.OnPandaExit += RemoveFromList;
		}
	}

	private void Update()
	{
		if(started)
			ChangeVolumeBaseOnDistance();
	}

	private void AddToList(Plane triggerPlane)
	{
		// Plane is a struct, so planes are compared by value and two triggers with the same plane
		// count as one.
		if(!triggerPlaneList.Contains(triggerPlane))
		{
			if(triggerPlaneList.Count == 0)
			{
				PlayRiverSound();
			}
			triggerPlaneList.Add(triggerPlane);
		}
	}
	
	private void RemoveFromList(Plane triggerPlane)
	{
		if(triggerPlaneList.Contains(triggerPlane))
		{
			triggerPlaneList.Remove(triggerPlane);
			if(triggerPlaneList.Count == 0)
			{
				StopRiverSound();        
			}
		}
	}

	private void PlayRiverSound()
	{
		player1.audio.Play();
		// Invoked by name so that StopRiverSound can cancel it if the panda leaves within that
		// second.
		Invoke("PlaySound2", 1);
		started = true;
	}

	private void PlaySound2()
	{
		player2.audio.Play();
	}

	private void StopRiverSound()
	{
		CancelInvoke ("PlaySound2");
		player1.audio.Stop();
		player2.audio.Stop();
		started = false;
	}

	private void ChangeVolumeBaseOnDistance()
	{
		// Starting at maxDistance means planes farther than maxDistance never lower the minimum.
		minDistanceToPanda = maxDistance;
		foreach(Plane _plane in triggerPlaneList)
		{
			float distance = Mathf.Abs(_plane.GetDistanceToPoint(ZenleTixPostman.zenleTixPostman.pandaPosition.position));
			if(distance < minDistanceToPanda)
			{
				minDistanceToPanda = distance;
			}
		}
		// Example with maxDistance 10 and minDistance 2: at distance 9 the volume is (10-9+2)/8 =
		// 0.375, at distance 6 it is 0.75 and is clamped to the 0.6 cap.
		float relativeVol = Mathf.Clamp((maxDistance - minDistanceToPanda + minDistance) / (maxDistance - minDistance), 0f, 0.6f);
		player1.SetRelativeVolume(relativeVol);	
		player2.SetRelativeVolume(relativeVol);	
	}
}
