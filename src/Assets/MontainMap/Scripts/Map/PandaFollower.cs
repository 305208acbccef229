/*
 * Keeps this object at the offset from objectToFollow that was measured at Start, updating in
 * LateUpdate after the target has moved that frame. With followY off, the height stays at its
 * starting value. CameraInMap uses cameraPosition as the camera's pose.
 */
using UnityEngine;

public class PandaFollower : MonoBehaviour
{

    public Transform objectToFollow;
    public bool followY;

    public Transform cameraPosition;

    Vector3 delta;
    float originalY;
    public bool follow = true;

    Transform myTransform;

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        delta = transform.position - objectToFollow.position;
        originalY = transform.position.y;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (follow)
        {
            myTransform.position = objectToFollow.position + delta;
            if (!followY)
            {
                // Only y is overwritten; for example, with a start y of 10, a target that rises by
                // 2 still leaves this object at 10.
                myTransform.position = Vector3Helper.ModifyY(myTransform.position, originalY);
            }
        }
    }
   
}
