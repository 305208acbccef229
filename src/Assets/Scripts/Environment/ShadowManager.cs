/*
 * Moves a chain of shadow segments behind a head like a trail. At scooter speed 5 or more, a head
 * position is recorded whenever the head moves segmentSpacing from the newest record, and each
 * segment sits between two neighbouring records by the fraction of that spacing already covered.
 * Below 5 the head switches to pandaInside, segments slide toward it and spacing drops to 0.01.
 * Once moving again the head returns to the original transform, the history is reset and spacing
 * grows back. LateUpdate pins every segment to height.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowManager : MonoBehaviour 
{
	public Transform head;
	public Transform[] segments;
	public float segmentSpacing;
	public float speed;
	public float height;
	public Transform pandaInside;
	public float fadeSpeed;
	/// <summary>
	/// Index 0 is the newest record; Update reads up to index segments.Length, so the list needs at
	/// least segments.Length + 1 entries.
	/// </summary>
	List<Vector3> headPositions = new List<Vector3>();

	Vector3 headLastPosition;
	bool isInvokingSqueezeShadow;
	CustomVector3 lastRot;
	bool isRotatingLeft;
	bool isRotatingRight;
	float lastSpeed;
	float defaultSegmentSpacing;
	Transform defaultTransform;
	
	void Start()
	{
		headPositions.Add(head.position);
		for(int i=0; i<segments.Length; i++)
			headPositions.Add(segments[i].position);
		lastRot = new CustomVector3();
		defaultSegmentSpacing = segmentSpacing;
		defaultTransform = head;
	}

	void Update()
	{
		if(PandaPhysicManager.pandaPhysicManager.GetScooterSpeed() < 5)
		{
			if(head != pandaInside)
			{
				head = pandaInside;
				for(int i=0; i<segments.Length; i++)
					headPositions.Add(segments[i].position);
			}
			for(int i=0; i<segments.Length; i++)
			{
				segments[i].position = Vector3.MoveTowards(segments[i].position, head.position, fadeSpeed*Time.deltaTime);
			}
			segmentSpacing = .01f;
		}
		else
		{
			if(segmentSpacing < defaultSegmentSpacing)
			{
				if(head != defaultTransform)
				{
					head = defaultTransform;
					headPositions.Clear();
					// Refills with segments.Length + 1 copies of the head position so all segments
					// start collapsed on the head.
					for(int i=0; i<segments.Length+1; i++)
						headPositions.Add(head.position);
				}
				// Spacing recovers at speed units per second and is capped at the value it had in
				// Start.
				segmentSpacing += speed*Time.deltaTime;
				if(segmentSpacing > defaultSegmentSpacing)
					segmentSpacing = defaultSegmentSpacing;
			}
			
			float distance = (head.position - headPositions[0]).magnitude;
			
			if(distance >= segmentSpacing)
			{
				headPositions.RemoveAt(headPositions.Count-1);
				headPositions.Insert(0,head.position);
				// Keeps the leftover past the new record; with spacing 1 and distance 1.3,
				// segments sit 30% of the way from each older record toward the newer one.
				distance %= segmentSpacing;
			}
			
			segments[0].position = Vector3.Lerp(headPositions[1], headPositions[0], distance/segmentSpacing);
			// Skips the blend when either direction would be a zero vector, since LookRotation
			// needs a non-zero direction; otherwise turns from the last recorded step's direction
			// toward the current heading.
			if(headPositions[0] != headPositions[1] && head.position != headPositions[0])
				segments[0].rotation = Quaternion.Slerp(Quaternion.LookRotation(headPositions[0] - headPositions[1]), Quaternion.LookRotation(head.position - headPositions[0]), distance/segmentSpacing);
			for (int i = 1; i < segments.Length; i++)
			{
				segments[i].position = Vector3.Lerp(headPositions[i + 1], headPositions[i],distance/segmentSpacing);
				if(headPositions[i] != headPositions[i+1] && headPositions[i-1] != headPositions[i])
					segments[i].rotation = Quaternion.Slerp(Quaternion.LookRotation(headPositions[i] - headPositions[i + 1]), Quaternion.LookRotation(headPositions[i-1] - headPositions[i]), distance/segmentSpacing);
			}	
		}
	}

	void LateUpdate()
	{
	     lastSpeed = PandaPhysicManager.pandaPhysicManager.GetScooterSpeed();
		headLastPosition = head.position;
		for(int i=0; i<segments.Length; i++)
		{
			// Only y changes, so the trail's horizontal path is unaffected.
			segments[i].position = new Vector3(segments[i].position.x, height, segments[i].position.z);
		}
	}
}
