/*
 * Wobbles the obstacle's local rotation about its pose at Awake, with a swing that shrinks to
 * nothing over shakeTime, then sets the rest pose again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// An obstacle that shakes when hit.
/// </summary>
public class ShakableObstacleInteraction : ObstacleInteraction
{
	public float shakeAngle = 8f;
	public float shakeTime = 0.6f;

	Quaternion rest;

	void Awake()
	{
		rest = transform.localRotation;
	}

	public void Shake()
	{
		// Restarts a shake already running rather than letting two coroutines write the rotation
		// at once.
		StopCoroutine("ShakeCoroutine");
		StartCoroutine("ShakeCoroutine");
	}

	IEnumerator ShakeCoroutine()
	{
		for (float t = 0f; t < shakeTime; t += Time.deltaTime) {
			// The amplitude falls linearly: with shakeAngle 8 and shakeTime 0.6, it is 4 degrees
			// at t = 0.3.
			float angle = Mathf.Sin(t * 40f) * shakeAngle * (1f - t / shakeTime);
			transform.localRotation = rest * Quaternion.Euler(angle, 0f, angle);
			yield return null;
		}
		transform.localRotation = rest;
	}
}
