/*
 * Shows the device's local time on a clock face by rotating the hour and minute hands once a
 * minute, from a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;
using System;

public class IntroClock : MonoBehaviour {
	
	[SerializeField]
	private Transform hourHand;
	[SerializeField]
	private Transform minuteHand;
	
	// Use this for initialization
	void Start () 
	{
		
		StartCoroutine(UpdateClock());
	}
	
	private IEnumerator UpdateClock()
	{
		while (true) 
		{
			int hour = DateTime.Now.Hour % 12;
			int minute = DateTime.Now.Minute;
			
			// Angles are subtracted from a full turn so the hands advance clockwise; if
			// FloatRotation360 is 360, then 3:30 gives an hour angle of 360 - 3.5/12*360 = 255 and
			// a minute angle of 360 - 0.5*360 = 180.
			float hourAngle = Constants.FloatRotation360 - (hour + minute / 60f) / 12f * Constants.FloatRotation360;
			float minuteAngle = Constants.FloatRotation360 - minute / 60f * Constants.FloatRotation360;
			
			hourHand.localEulerAngles = new Vector3(Constants.FloatZeroValue, Constants.FloatZeroValue, hourAngle);
			minuteHand.localEulerAngles = new Vector3(Constants.FloatZeroValue, Constants.FloatZeroValue, minuteAngle);
			// The first update happens at Start rather than on a minute boundary, so the hands can
			// trail the real time by up to a minute.
			yield return new WaitForSeconds(60f);
			
		}
	}
	
}
