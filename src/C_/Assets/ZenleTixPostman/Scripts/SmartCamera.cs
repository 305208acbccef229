/*
 * Shifts the camera from its starting local offset toward the point where the ground is touched,
 * so the view leans ahead of the panda. Start caches the initial local pose and derives a shift
 * radius from the viewport. While activated, LateUpdate eases the camera toward the offset target,
 * and Deactivate snaps it back to the cached pose. Touch state comes from the
 * GroundDirectionControl singleton and the panda's position from the ZenleTixPostman singleton.
 */
using UnityEngine;

public class SmartCamera : MonoBehaviour {

    public float speed = 3f;
    /// <summary>
    /// The maximum world-space offset. It is computed once in Start.
    /// </summary>
    private float rayon;
    public float verticalViewportRayon = 0.4f;
    private PandaPhysicManager pandaPhysicManager;
    private Vector3 initialLocalPosition;
    private Quaternion initialLocalRotation;
    public bool activated { get; private set; }

    /// <summary>
    /// Hides Component.transform with a reference cached in Start.
    /// </summary>
    private new Transform transform;

    void Start()
    {
        transform = GetComponent<Transform>();
        pandaPhysicManager = PandaPhysicManager.pandaPhysicManager;
        // Captured once. Deactivate and GoBackToCentralPosition both return to this pose.
        initialLocalPosition = transform.localPosition;
        initialLocalRotation = transform.localRotation;
        activated = true;
        AdjustRayonBasedOnScreen();
    }

    private void AdjustRayonBasedOnScreen()
    {
        float distanceBetweenPandaAndCamera = Vector3.Distance(transform.position, ZenleTixPostman.zenleTixPostman.pandaPosition.position);
        // The viewport y is 0.5 - 0.4 = 0.1, a point near the bottom of the screen at the panda's
        // depth. The distance from the panda to that point becomes the shift radius.
        Vector3 pointOnScreen = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f - verticalViewportRayon, distanceBetweenPandaAndCamera));
        rayon = Vector3.Distance(pointOnScreen, ZenleTixPostman.zenleTixPostman.pandaPosition.position);
    }
	
	public void Activate () 
    {
        activated = true;
    }

    public void Deactivate () 
    {
        activated = false;
        // Snaps straight to the initial pose instead of easing.
        transform.localPosition = initialLocalPosition;
        transform.localRotation = initialLocalRotation;
    }

	void LateUpdate () 
    {
        if(activated)
        {
            UpdatePositionBasedOnTouch();
        }        
	}

    private void UpdatePositionBasedOnSpeed()
    {
        if(pandaPhysicManager.GetScooterVelocity().magnitude > 0.1)
        {
            Vector3 modifiedVelocity = Vector3.Normalize(Vector3Helper.ModifyY(pandaPhysicManager.GetScooterVelocity(), 0));
            transform.localPosition = Vector3.Lerp(transform.localPosition, initialLocalPosition + (modifiedVelocity * rayon), Time.smoothDeltaTime * speed);
        }
        else
        {
            GoBackToCentralPosition();
        }
    }

    private void UpdatePositionBasedOnTouch()
    {
        if(GroundDirectionControl.groundDirectionControl.isGroundTouched)
        {
            Vector3 deltaPosition = GroundDirectionControl.groundDirectionControl.positionTouched - ZenleTixPostman.zenleTixPostman.pandaPosition.position;
            Vector3 modifiedDeltaPosition = Vector3Helper.ModifyY(deltaPosition, 0);
            // Vector3.Normalize returns zero for a near-zero vector, so a touch directly above or
            // below the panda makes the target the initial position.
            Vector3 normalizedModifiedDeltaPosition = Vector3.Normalize(modifiedDeltaPosition);

            // The lerp factor is smoothDeltaTime*speed. With speed 3 at 60 fps it is about 0.05,
            // so each frame closes about 5% of the gap.
            transform.localPosition = Vector3.Lerp(transform.localPosition, initialLocalPosition + (normalizedModifiedDeltaPosition * rayon), Time.smoothDeltaTime * speed);
        }
        else
        {
            GoBackToCentralPosition();
        }
    }

    private void GoBackToCentralPosition()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, initialLocalPosition, Time.smoothDeltaTime * speed);
    }
}
