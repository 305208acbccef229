/*
 * On Awake, scales this object's screen position by how far the current height-to-width ratio
 * differs from a reference resolution, keeping its depth from the camera.
 */
using UnityEngine;

public class Camera3DAligner : MonoBehaviour {
	public Camera cameraToAlignTo;

	public float normalScreenWidth = 1024;
	public float normalScreenHeight = 768;

	void Awake () {
		float unifiedScreenRatio = normalScreenHeight/normalScreenWidth;
		float currentScreenRatio = (float)Screen.height/(float)Screen.width;
		// Example: the reference ratio is 768/1024 = 0.75 and a 1920x1080 screen gives 0.5625, so
		// the factor is 0.75 and screen x 800 becomes 600.
		float ratioDivision = currentScreenRatio/unifiedScreenRatio;

		Vector3 unitedScreenPoint = cameraToAlignTo.WorldToScreenPoint(transform.position);

		Vector3 unitedScreenPosition = new Vector3(
			ratioDivision*unitedScreenPoint.x,
			ratioDivision*unitedScreenPoint.y,
			unitedScreenPoint.z);

		transform.position = cameraToAlignTo.ScreenToWorldPoint(unitedScreenPosition);
	}
}
