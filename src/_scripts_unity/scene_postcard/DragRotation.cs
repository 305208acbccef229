using UnityEngine;

/// <summary>
/// Spins this object around the world Y axis through axisPoint. The OnDragStart, OnDragging and
/// OnDragEnd messages are received by name.
/// </summary>
public class DragRotation : MonoBehaviour {

    // the 2 touch point when it first press.
    private Vector3 lastTouchPoint;
    private Vector3 firstTouchPoint;
    public Transform axisPoint;
    private Vector3 axis;

    // flags to handle touch state
    private bool isDragging;
    private bool doInertia;

    private float angularVelocity;
    private float lastAngularVelocity;
    // limitation of angular velocity.
    private float maxAngularVelocity = 1000f;

    private float touchOffset = 0.02f;

    // the acceleration to stop the rotation
    public float angularDamp = 0.1f;

	// Use this for initialization
	void Awake () {
        axis = new Vector3(0f, 1f, 0f);
	}

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(!isDragging)
            DoRotationInertia();
    }

    private void OnDragStart()
    {
        isDragging = true;

        // save the mouse position while mouse is touching
        lastTouchPoint = GetMouseWorldPosition();
        firstTouchPoint = GetMouseWorldPosition();
    }

    private void OnDragEnd()
    {
        // If the drag moved less than 0.02 world units horizontally, it counts as a tap and cuts
        // the current spin to a fifth.
        if (Mathf.Abs(lastTouchPoint.x - firstTouchPoint.x) < touchOffset)
            StopRotationInertia();

        isDragging = false;
    }

    private void OnDragging ()
    {
        Vector3 lastTouchPoint2 = GetMouseWorldPosition();

        // Compute angular velocity.
        angularVelocity = 2f * (lastTouchPoint.x - lastTouchPoint2.x) / (2*Mathf.PI) * 360f / Time.deltaTime;

        // A slower sample in the same direction, or any value under 1, keeps the previous
        // velocity. This stops the spin from dropping when the finger slows or pauses.
        if (Mathf.Abs(angularVelocity) < Mathf.Abs(lastAngularVelocity) && Mathf.Sign(angularVelocity) == Mathf.Sign(lastAngularVelocity) || Mathf.Abs(angularVelocity) < 1)
            angularVelocity = lastAngularVelocity;

        lastAngularVelocity = angularVelocity;

        // The clamp comes after lastAngularVelocity is stored, so the stored value can exceed
        // 1000.
        if (angularVelocity > maxAngularVelocity)
            angularVelocity = maxAngularVelocity;
        else if (angularVelocity < -maxAngularVelocity)
            angularVelocity = -maxAngularVelocity;

        // Rotation.
        transform.RotateAround(axisPoint.position, axis, angularVelocity * Time.deltaTime);

        lastTouchPoint = lastTouchPoint2;
    }

    // capture the touch position in world position
    private Vector3 GetMouseWorldPosition()
    {
        // A z of 1 puts the point one unit in front of Camera.main.
        Vector3 temp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1f);
        return Camera.main.ScreenToWorldPoint(temp);
    }

    // implement the deceleration of the rotation
    private void DoRotationInertia()
    {
        // The damp is taken off per frame, not per second. At 60 fps, 0.1 per frame removes 6
        // degrees per second each second. Once the magnitude reaches the damp value or less,
        // rotation stops and the small remainder is left in angularVelocity.
        if (Mathf.Abs(angularVelocity) - angularDamp > 0)
        {
            angularVelocity = Mathf.Sign(angularVelocity) * (Mathf.Abs(angularVelocity) - angularDamp);
            lastAngularVelocity = angularVelocity;

            // Rotation.
            transform.RotateAround(axisPoint.position, axis, angularVelocity * Time.deltaTime);
        }
    }

    // region slowly stop when user lift the finger.
    public void StopRotationInertia()
    {
        angularVelocity = angularVelocity / 5;
    }
}
