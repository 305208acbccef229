/*
 * Rotates a cloud around its local z axis at angleSpeed degrees per second, in a single direction
 * set by clockwise. When the cloud passes the far edge angle it snaps back to the opposite edge,
 * so it loops across the sky.
 */
using UnityEngine;

public class IntroCloud : MonoBehaviour 
{
	[SerializeField]
	private bool clockwise;
	[SerializeField]
	private float leftEdgeAngle = 30f;
	[SerializeField]
	private float rightEdgeAngle = -25f;
	[SerializeField]
	private float angleSpeed = Constants.FloatOneValue;
	
	// Update is called once per frame
	void Update () 
	{
		MoveCloud();
	}
	
	private void MoveCloud()
	{
		// The edge test runs before this frame's rotation, so the cloud can pass the edge by up to
		// one frame's step before it resets.
		CheckEdge();
		
		if (clockwise) {
			transform.Rotate(Constants.FloatZeroValue, Constants.FloatZeroValue, -angleSpeed * Time.deltaTime);
		} else {
			transform.Rotate(Constants.FloatZeroValue, Constants.FloatZeroValue, angleSpeed * Time.deltaTime);
		}
	}
	
	private void CheckEdge()
	{
		if (clockwise) 
		{
			// DeltaAngle maps the Euler z value of 0..360 into -180..180, so 335 reads as -25; a
			// clockwise cloud at z 334 reads -26, which is below the default -25 edge, so it
			// resets to 30.
			if (Mathf.DeltaAngle(Constants.FloatZeroValue, transform.localEulerAngles.z) < rightEdgeAngle)
			{
				ResetCloudPosition();
			}
		}
		else
		{
			if (Mathf.DeltaAngle(Constants.FloatZeroValue, transform.localEulerAngles.z) > leftEdgeAngle)
			{
				ResetCloudPosition();
			}
		}
	}
	
	private void ResetCloudPosition()
	{
		if (clockwise)
		{
			transform.localEulerAngles = new Vector3(Constants.FloatZeroValue, Constants.FloatZeroValue, leftEdgeAngle);
		}
		else
		{
			transform.localEulerAngles = new Vector3(Constants.FloatZeroValue, Constants.FloatZeroValue, rightEdgeAngle);
		}
	}
}
