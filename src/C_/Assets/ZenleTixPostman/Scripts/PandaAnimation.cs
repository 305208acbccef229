/*
 * Drives the panda's Animator and overrides its hand bones after the animator poses them. Callers
 * push speed, steering, inclination, lean, jump and trick values, which become animator
 * parameters. LateUpdate runs after the animator has posed the bones, and a four-state hand
 * machine decides what it does: pin the hands to the handlebar anchors, or ease them between the
 * anchors and the animated pose. Leaving the post office plays a clip on layer 5, and a coroutine
 * later fades that layer out. Other coroutines turn a look anchor toward a target. A repeating
 * Invoke cycle plays random idle clips and unlocks the hands while each one runs.
 */
using UnityEngine;
using System.Collections;

public class PandaAnimation : MonoBehaviour
{
    //Hand postions 
    public Transform handLeft;
    public Transform handRight;
    public Transform anchorLeft;
    public Transform anchorRight;

    /// <summary>
    /// The Look coroutine's blend factor rises or falls at this rate per second. For example, 2
    /// reaches a full blend in half a second.
    /// </summary>
    [SerializeField]private float lookSmooth;
    [SerializeField]private Transform lookAnchor;
    /// <summary>
    /// Its forward is the rest direction that looking returns to. Its flattened forward decides
    /// whether a target counts as in front.
    /// </summary>
    [SerializeField]private Transform fixView;
    private Animator animator;
    private PandaAnimationProperties pandaAnimationProperties;
    private float weight;
    private float lookWeight;

    //To hand moviment during pedaling and get off to walk
    public delegate void PandaAnimationEvent();
    /// <summary>
    /// Raised by OnPandaGotOnBike. PandaAnimationManager subscribes to it for one firing during the
    /// post-office exit.
    /// </summary>
    public event PandaAnimationEvent OnPandaOnBike;

    //Last position before the move
    private bool initializedLastHandPosition = false;
    private Vector3 lastHandLeftPosition = Vector3.zero;
    private Vector3 lastHandRightPosition = Vector3.zero;
    //Last position updated by mecanim
    private Vector3 mecanimHandLeftPosition = Vector3.zero;
    private Vector3 mecanimHandRigthPosition = Vector3.zero;

    private enum HandsState 
    {
        BeingLocked,
        Locked,
        Unlocking,
        Unlocked
    }
    /// <summary>
    /// Starting Unlocked lets the animator alone move the hands until the first
    /// ToggleLockHandToHandbar call.
    /// </summary>
    private HandsState handsState = HandsState.Unlocked;

    //Get off to walk
    public Transform boxTransform;
    private Parcel parcel;
    private float randomMinRangeTime = 2f;
    private float randomMaxRangeTime = 4f;
    /// <summary>
    /// The hashes are computed once per instance so per-frame parameter calls skip string lookups.
    /// "hasCard" and "RdmIdle" use the string overloads instead.
    /// </summary>
    private int SpeedHash = Animator.StringToHash("Speed");
    private int SteerHash = Animator.StringToHash("Steer");
    private int BumpHash = Animator.StringToHash("Bump");
    private int JumpHash = Animator.StringToHash("DoJump");
    private int InclinationHash = Animator.StringToHash("Inclination");
    private int BentHash = Animator.StringToHash("Bent");
    private int StaringHash = Animator.StringToHash("Staring");
    private int PrepareToJumpHash = Animator.StringToHash("PrepareToJump");
    private int PrepareToTrickHash = Animator.StringToHash("PrepareToTrick");
    private int DoTrick1Hash = Animator.StringToHash("DoTrick1");
    private int DoTrick2Hash = Animator.StringToHash("DoTrick2");
    private int DoTrick3Hash = Animator.StringToHash("DoTrick3");
    private int LandedHash = Animator.StringToHash("Landed");

    void Awake()	
    {
        animator = GetComponent<Animator>();
    }

	// Use this for initialization
	void Start () 
    {
        // Every layer starts at full weight. Layer 5 is faded out later by
        // DecreaseWeightOfGetOnBikeAnimationCoroutine.
        for (int i = 0; i < animator.layerCount; i++)
        {
            animator.SetLayerWeight(i, 1);
        }
        // RotateHandbar and InclineScooter divide by values from this instance, so they depend on
        // Start having run.
        pandaAnimationProperties = PandaAnimationProperties.GetInstance();
    }

    public void ToggleLockHandToHandbar(bool locked)
    {
        // LateUpdate overwrites these positions at the end of every frame, so this seed matters
        // only when the method is called before the first LateUpdate.
        if (!initializedLastHandPosition)
        {
            lastHandLeftPosition = handLeft.position;
            lastHandRightPosition = handRight.position;    
            initializedLastHandPosition = true;
        }

        // Only selects a transition state. LateUpdate does the actual movement, and it reaches
        // Locked or Unlocked once the hands arrive.
        if (locked)
        {
            handsState = HandsState.BeingLocked;
        }
        else
        {
            handsState = HandsState.Unlocking;
        }
    }

    void LateUpdate()
    {
        // The hand positions are read before any override so that Unlocking has the animated pose
        // to ease back toward.
        mecanimHandLeftPosition = handLeft.position;
        mecanimHandRigthPosition = handRight.position;
        switch (handsState)
        {
            case HandsState.BeingLocked:
                // Slerps from last frame's final hand position toward the anchor with t =
                // deltaTime*50. At 60 fps t is about 0.83, so each frame closes about 83% of the
                // gap. At 50 fps or slower t reaches 1 and the hand snaps to the anchor.
                handLeft.position = Vector3.Slerp(lastHandLeftPosition, anchorLeft.position, Time.deltaTime * 50);
                handRight.position = Vector3.Slerp(lastHandRightPosition, anchorRight.position, Time.deltaTime * 50);
                // The state becomes Locked only when both hands are within 0.1 units (a squared
                // distance below 0.01); until then blending continues.
                if ((handLeft.position - anchorLeft.position).sqrMagnitude < 0.01f)
                {
                    if ((handRight.position - anchorRight.position).sqrMagnitude < 0.01f) // both have arrived
                    {
                        handsState = HandsState.Locked;
                    }
                }                 
                break;
            case HandsState.Locked:
                // The hands are pinned every frame, which overrides whatever the animator posed.
                handLeft.position = anchorLeft.position;
                handRight.position = anchorRight.position;         
                break;
            case HandsState.Unlocking:
                // The same easing runs toward this frame's animated pose, handing control of the
                // hands back to the animator.
                handLeft.position = Vector3.Slerp(lastHandLeftPosition, mecanimHandLeftPosition, Time.deltaTime * 50);
                handRight.position = Vector3.Slerp(lastHandRightPosition, mecanimHandRigthPosition, Time.deltaTime * 50);
                if ((handLeft.position - mecanimHandLeftPosition).sqrMagnitude < 0.01f)
                {
                    if ((handRight.position - mecanimHandRigthPosition).sqrMagnitude < 0.01f) // both have arrived
                    {
                        handsState = HandsState.Unlocked;
                    }
                }                
                break;
            case HandsState.Unlocked: // default animation
                break;
        }

        // The final pose is stored so the next frame's blend starts where this one ended.
        lastHandLeftPosition = handLeft.position;
        lastHandRightPosition = handRight.position;
    }

    /// <summary>
    /// The box is parented to boxTransform, scaled to 1.9 and snapped onto it. Setting hasCard to
    /// false selects the box variant of the exit clip, which plays on layer 5.
    /// </summary>
    public void GetOutOfPostofficeWithBox(Parcel aParcel)
    {
        parcel = aParcel;
        parcel.parcelBox.transform.parent = boxTransform;
        parcel.parcelBox.transform.localScale = new Vector3(1.9f, 1.9f, 1.9f);
        parcel.parcelBox.transform.position = boxTransform.position;
        parcel.parcelBox.transform.rotation = boxTransform.rotation;

        animator.SetBool("hasCard", false);
        animator.Play("LeavePostofficeInitial", 5);
    }

    /// <summary>
    /// Uses the parcel stored by the most recent GetOutOfPostofficeWithBox call.
    /// </summary>
    private void OnThrowBoxOnBike()
    {
        ZenleTixPostman.zenleTixPostman.basket.AddParcelThrowing(parcel);
    }

    public void GetOutOfPostofficeWithCard()
    {
        animator.SetBool("hasCard", true);
        animator.Play("LeavePostofficeInitial", 5);
    }

    private void OnPandaGotOnBike()
    {
        if (OnPandaOnBike != null)
        {
            OnPandaOnBike();
        }
    }

    public void DecreaseWeightOfGetOnBikeAnimation(float time)
    {
        StartCoroutine(DecreaseWeightOfGetOnBikeAnimationCoroutine(time));
    }

    /// <summary>
    /// The layer weight is the fraction of time remaining. With time 0.5 at 60 fps it goes 1, about
    /// 0.967, and so on. The loop stops once leftTime reaches zero or below, so the last weight
    /// written is the final positive fraction. A time of zero or less writes nothing.
    /// </summary>
    private IEnumerator DecreaseWeightOfGetOnBikeAnimationCoroutine(float time)
    {
        float leftTime = time;
        while (leftTime > 0)
        {
            animator.SetLayerWeight(5, (leftTime / time));
            leftTime -= Time.deltaTime;
            yield return null;
        }
    }

    public void SetSpeed(float relativeSpeed)
    {
        animator.SetFloat(SpeedHash, relativeSpeed);
    }
	
    public void RotateHandbar(float angle)
    {
        // Maps the angle to -1..1 against the handbar maximum of 32. For example, 16 gives 0.5,
        // and 48 gives 1.5, which clamps to 1.
        float steerValue = Mathf.Clamp(angle / pandaAnimationProperties.maxHandbarRotation, -1, 1);
        animator.SetFloat(SteerHash, steerValue);
    }

    public void InclineScooter(float angle)
    {
        // Maps the angle against the maximum of 35. For example, -17.5 gives -0.5.
        float inclinationValue = Mathf.Clamp(angle / pandaAnimationProperties.maxInclinationRotation, -1, 1);
        animator.SetFloat(InclinationHash, inclinationValue);
    }

    public void LeanForward(float angle)
    {
        // Passed through without clamping. PandaAnimationManager clamps the value to 0..1 before
        // calling this.
        animator.SetFloat(BentHash, angle);
    }

    public void PrepareToJump()
    {
        animator.SetTrigger(PrepareToTrickHash);
    }

    public void Jump()
    {
        animator.SetTrigger(JumpHash);
    }

    public void Trick1()
    {
        animator.SetBool(DoTrick1Hash, true);
    }

    public void Trick2()
    {
        animator.SetBool(DoTrick2Hash, true);
    }

    public void Trick3()
    {
        animator.SetBool(DoTrick3Hash, true);
    }

    public void LandAfterJump()
    {
        // Cross-fades directly to the jump_end state on layer 1 with a normalized transition of
        // 0.05, rather than setting a parameter.
        animator.CrossFade("jump_end", 0.05f, 1);
    }

    public void Bump()
    {
        animator.SetTrigger(BumpHash);
    }

    public void LookAtTarget(Transform target)
    {
        animator.SetBool(StaringHash, true);
        // Started by name so that StopCoroutine("Look") can stop it. Unity stops coroutines by
        // name only when they were started by name, and stopping by name stops every Look
        // coroutine that is running.
        StartCoroutine("Look", target);
    }

    public void StopLooking()
    {
        animator.SetBool(StaringHash, false);
        StopCoroutine("Look");
    }

    public void Resume()
    {
        animator.speed = 1;
    }

    public void Pause()
    {
        // A speed of zero freezes the animator's playback until Resume sets it back to 1.
        animator.speed = 0;
    }

    private IEnumerator Look(Transform target)
    {
        Vector3 lastLookAxis = lookAnchor.forward;
        float timeElapsed = 0f;
        // The loop ends when the target becomes null, including when Unity destroys it.
        while (target != null)
        {
            Vector3 relativePosition = target.position - fixView.position;
            // Both vectors are flattened onto XZ, so only the horizontal angle decides the branch;
            // the height of the target does not matter.
            Vector3 fixViewForwardFlatten = new Vector3(fixView.forward.x, 0, fixView.forward.z);
            Vector3 relativePositionFlatten = new Vector3(relativePosition.normalized.x, 0, relativePosition.normalized.z);
            Vector3 newDir;
            // An angle under 90 degrees means the target lies in the front half around fixView.
            if (Vector3.Angle(fixViewForwardFlatten,relativePositionFlatten) < 90)
            {
                timeElapsed = Mathf.Clamp01(timeElapsed + Time.deltaTime * lookSmooth);
                // Each step slerps from the axis actually applied last time, so the easing
                // compounds on top of the rising factor.
                newDir = Vector3.Slerp(lastLookAxis, relativePosition.normalized, timeElapsed);
            }
            else 
            {
                timeElapsed = Mathf.Clamp01(timeElapsed - Time.deltaTime * lookSmooth);
                // As timeElapsed falls, 1 - timeElapsed rises, which carries the axis back toward
                // fixView.forward.
                newDir = Vector3.Slerp(lastLookAxis, fixView.forward, 1 - timeElapsed);
            }
            lookAnchor.forward = newDir;
            lastLookAxis = lookAnchor.forward;
            // The loop advances once per physics step, not once per rendered frame.
            yield return new WaitForFixedUpdate();
        }
    }

    //Idle animation
    public void StartPlayIdleAnimation()
    {
        // The float overload picks a delay between 3 and 7 seconds.
        float relativeIdlePlayTime = Random.Range(3f, 7f);
        Invoke("PlayRandomIdleAnimation", relativeIdlePlayTime);
    }

    public void StopPlayIdleAnimation()
    {
        CancelInvoke("PlayRandomIdleAnimation");
    }

    private void PlayRandomIdleAnimation()
    {
        // The integer overload excludes its upper bound, so the result is 0 or 1.
        int relativeState = Random.Range(0, 2);
        animator.SetInteger("RdmIdle", relativeState);

        // The hands are unlocked so the idle clip can move them freely.
        ToggleLockHandToHandbar(false);
    }

    //Called by the idle animation
    private void OnIdleAnimationComplete()
    {
        // Setting -1 leaves the idle variant. The method then schedules the next idle and relocks
        // the hands; the cycle repeats until StopPlayIdleAnimation cancels the pending Invoke.
        animator.SetInteger("RdmIdle", -1);
        StartPlayIdleAnimation();

        ToggleLockHandToHandbar(true);
    }
}
