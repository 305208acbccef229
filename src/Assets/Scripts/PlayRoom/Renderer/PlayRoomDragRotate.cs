/*
 * Rotates a target about its local x axis as the player drags around it, until a set angle has
 * been turned, then raises onRotateComplete. StartDrag arms the rotation and aligns a helper
 * object with the target. Touch points are converted into the helper's local space and flattened
 * onto its XZ plane. Each move turns the target by the angle swept between the previous and
 * current point. While armed, LateUpdate holds the target at the last computed rotation.
 */
using UnityEngine;

public class PlayRoomDragRotate : MonoBehaviour {

    public delegate void PlayRoomDragRotateHandler();

    /// <summary>
    /// Caps the angle taken from one move event at 40 degrees, so a jump in touch position turns
    /// the target by at most that much.
    /// </summary>
    private const float maxAnglePerDrag = 40f;
    private Vector3 forwardDirection = - Vector3.up;

    [SerializeField]
    private float angleToRotate = 180f;

    [SerializeField]
    private Transform rotateTarget;

    public enum RotateDirection
    {
        Clockwise,
        AntiClockWise
    }

    [SerializeField]
    private RotateDirection rotateDirection;

    public event PlayRoomDragRotateHandler onRotateComplete;

    private GameObject gameObjectToCaculateRotate;

    private bool startRotating = false;
    private Vector3 dragStartPosInLocal;
    private float accAngleRotated;

    private Quaternion targetLocalRotation;

    private UnityInputDetectorBehaviour input;

    public void StartDrag()
    {
        gameObjectToCaculateRotate.transform.parent = rotateTarget.parent;
        gameObjectToCaculateRotate.transform.rotation = rotateTarget.rotation;
        gameObjectToCaculateRotate.transform.position = rotateTarget.position;
        
        startRotating = true;
        accAngleRotated = 0f;

        targetLocalRotation = rotateTarget.localRotation;
    }

    private void Awake()
    {
        if(null == rotateTarget)
        {
            rotateTarget = this.transform;
        }

        // The helper is parented beside the target rather than under it, so turning the target
        // does not rotate the frame in which touch points are measured. OnDestroy destroys it
        // explicitly because it is not a child of this object.
        gameObjectToCaculateRotate = new GameObject("GameObjectToCaculateRotate");
        gameObjectToCaculateRotate.transform.parent = rotateTarget.parent;

        input = gameObject.GetComponent<UnityInputDetectorBehaviour>();
        if(null == input)
        {
            input = gameObject.AddComponent<UnityInputDetectorBehaviour>();
        }

        // Move detection is enabled because rotation is driven only by OnTouchMove.
        input.detectMove = true;
        input.OnTouch += OnDragStart;
        input.OnTouchMove += OnDrag;
    }

    private void OnDestroy()
    {
        Destroy(gameObjectToCaculateRotate);
    }

    private void LateUpdate()
    {
        if(startRotating)
        {
            // Reapplying the stored rotation every frame keeps anything else, such as an animator,
            // from changing the target while it is armed.
            rotateTarget.localRotation = targetLocalRotation;
        }
    }

    private void OnDragStart( UnityInputDetectorTouch touch )
    {
        dragStartPosInLocal = gameObjectToCaculateRotate.transform.InverseTransformPoint( touch.worldPosition );
    }

    private void OnDrag( UnityInputDetectorTouch touch )
    {
        if(!startRotating)
        {
            return;
        }

        // Rotation restarts from the stored value, so each move builds on the last accepted
        // rotation.
        rotateTarget.localRotation = targetLocalRotation;

        Vector3 currentPosInLocal = gameObjectToCaculateRotate.transform.InverseTransformPoint( touch.worldPosition );

        dragStartPosInLocal.y = 0;
        currentPosInLocal.y = 0;

        // Vector3.Angle is unsigned (0 to 180), so the direction of the drag comes from the dot
        // product with the tangent below.
        float angleFromStartToEnd = Vector3.Angle( dragStartPosInLocal, currentPosInLocal );
        if(angleFromStartToEnd > maxAnglePerDrag)
        {
            angleFromStartToEnd = maxAnglePerDrag;
        }

        Vector3 dragDirection = currentPosInLocal.normalized - dragStartPosInLocal.normalized;

        // The tangent is the radius crossed with negative up, which lies in the flattened plane
        // perpendicular to the radius. A drag counts only when the sign of its dot product with
        // this tangent matches rotateDirection.
        Vector3 tangetToRotate = GetClockwiseTangent(dragStartPosInLocal);

        if( ( RotateDirection.Clockwise == rotateDirection ) && ( Vector3.Dot(dragDirection, tangetToRotate ) > 0 ) )
        {
            // Clamps the final step so the total lands exactly on angleToRotate. With 180 to turn,
            // 170 done and a 15 degree step, the step becomes 10 and the total becomes 180.
            // Completion is raised before this last step is applied.
            if( accAngleRotated + angleFromStartToEnd >= angleToRotate )
            {
                angleFromStartToEnd = angleToRotate - accAngleRotated;
                RotateComplete();
            }

            accAngleRotated += angleFromStartToEnd;

            rotateTarget.Rotate( Vector3.left, angleFromStartToEnd, Space.Self );
        }
        else if( ( rotateDirection == RotateDirection.AntiClockWise ) && ( Vector3.Dot( dragDirection, tangetToRotate ) < 0 ) )
        {
            // In this branch the total moves downward, so completion is tested from above and the
            // last step is clamped to reach angleToRotate.
            if( accAngleRotated - angleFromStartToEnd <= angleToRotate )
            {
                angleFromStartToEnd = accAngleRotated - angleToRotate;
                RotateComplete();
            }

            accAngleRotated += -angleFromStartToEnd;

            rotateTarget.Rotate( Vector3.right, -angleFromStartToEnd, Space.Self );
        }

        // The current point becomes the next reference, so each move measures only its own sweep.
        dragStartPosInLocal = gameObjectToCaculateRotate.transform.InverseTransformPoint( touch.worldPosition );

        targetLocalRotation = rotateTarget.localRotation;
    }

    private void RotateComplete()
    {
        // Clearing the flag ignores further drags and releases the hold in LateUpdate.
        startRotating = false;

        if(null != onRotateComplete)
        {
            onRotateComplete();
        }
    }

    private Vector3 GetClockwiseTangent(Vector3 posInLocal)
    {
        Vector3 radiusDirection = ( posInLocal - Vector3.zero ).normalized;

        return Vector3.Cross(radiusDirection, forwardDirection);
    }
}
