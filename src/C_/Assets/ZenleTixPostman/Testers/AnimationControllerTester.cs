/*
 * Keyboard harness for PandaAnimationManager. Update reads axes and keys into speed, lean and look
 * state, and TryProcess pushes them to the manager from whichever loop controlsInLoop names.
 * Handbar rotation, inclination and lean are sent only while speed is above zero.
 */
using UnityEngine;
public class AnimationControllerTester : MonoBehaviour
{
    public LoopType controlsInLoop;
    public PandaAnimationManager animationManager;
    public Transform targetLook;

    private bool isLooking = false;
    private float h;
    private float v;
    private float z;
    private float maxRotation;
    private float maxInclination;
    private float speed;

    void Start()
    {
        maxRotation = PandaAnimationProperties.GetInstance().maxHandbarRotation;
        maxInclination = PandaAnimationProperties.GetInstance().maxInclinationRotation;
    }

    void Update()
    {
        h = Input.GetAxis("Horizontal");
        v = Input.GetAxis("Vertical");
        if(Input.GetKey(KeyCode.Space))
        {
            // Lean ramps at 1 per second while Space is held and back down otherwise. For example,
            // holding Space for 0.5 s gives 0.5.
            z = Mathf.Clamp01(Time.deltaTime + z);
        }
        else
        {
            z = Mathf.Clamp01(z - Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.P))
        {
            // P raises speed and M lowers it at 5 units per second, clamped to 0..maxSpeed. With
            // neither key held, speed keeps its value.
            speed = Mathf.Clamp(speed + Time.deltaTime * 5, 0, ScooterPhysicProperties.maxSpeed);
        }
        else if (Input.GetKey(KeyCode.M))
        {
            speed = Mathf.Clamp(speed - Time.deltaTime * 5, 0, ScooterPhysicProperties.maxSpeed);
        }

        // L works only when not already looking and U only when looking, so repeated presses do
        // not start extra Look coroutines.
        if (!isLooking && Input.GetKeyDown(KeyCode.L))
        {
            isLooking = true;
            animationManager.LookAtTarget(targetLook);
        }
        else if (isLooking && Input.GetKeyDown(KeyCode.U))
        {
            isLooking = false;
            animationManager.StopLooking();
        }
        // Input is read every frame whatever the loop choice. Only the push to the manager depends
        // on controlsInLoop.
        TryProcess(LoopType.Update);
    }

    void LateUpdate()
    {
        TryProcess(LoopType.LateUpdate);
    }

    void FixedUpdate()
    {
        TryProcess(LoopType.FixedUpdate);
    }

    void TryProcess(LoopType loopType)
    {
        if (controlsInLoop == loopType)
        {
            animationManager.SetSpeed(speed);
            if (speed > 0)
            {
                // The vertical axis drives the handbar and the horizontal axis drives inclination.
                // For example, v = 0.5 gives 16, which becomes a steer value of 0.5.
                animationManager.RotateHandbar(v * maxRotation);
                animationManager.InclineScooter(h * maxInclination);
                animationManager.LeanPandaForward(z);
            }
        }
    }
}
