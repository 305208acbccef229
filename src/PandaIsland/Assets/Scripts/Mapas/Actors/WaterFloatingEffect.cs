using UnityEngine;

/// <summary>
/// Makes a thing float on water: once it has run into the water it sinks to a depth below the surface it touched
/// and bobs up and down with the waves (their scale and speed).
/// </summary>
public class WaterFloatingEffect : MonoBehaviour
{
	public float waveScale = 0.05f;
	public float waveSpeed = 2f;

	float surfaceY;
	float sinkDepth;
	bool floating;

	public void Enable(bool enable)
	{
		enabled = enable;
	}

	public void RunIntoWater(float depth)
	{
		surfaceY = transform.position.y;
		sinkDepth = depth;
		floating = true;
		enabled = true;
	}

	public void ChangeWaveScale(float scale)
	{
		waveScale = scale;
	}

	public void ChangeWaveSpeed(float speed)
	{
		waveSpeed = speed;
	}

	void Update()
	{
		if (!floating)
			return;
		Vector3 position = transform.position;
		position.y = surfaceY - sinkDepth + Mathf.Sin(Time.time * waveSpeed) * waveScale;
		transform.position = position;
	}
}
