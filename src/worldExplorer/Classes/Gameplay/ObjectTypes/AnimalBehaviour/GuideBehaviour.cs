using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Single guide that leads the panda to a chosen animal. GuideFSM states drive it by calling these
/// public methods each frame or on detector and trigger events.
/// </summary>
public class GuideBehaviour : MonoBehaviour {

    const float OFFSET = 0.05f;
    const int N_MAX = 4;        // maximum number of time to bisect start and end point.

    static GuideBehaviour _guideBehaviour;
    public delegate void NotifyTargetWithinRange ();
    public event NotifyTargetWithinRange OnTargetWithinRange;

    [SerializeField] float speed = 10.0f;
    [SerializeField] float showingPathSpeed = 20.0f;
    [SerializeField] float smallColliderRadius = 4.0f;
    [SerializeField] float largeColliderRadius = 5.0f;
    [SerializeField] List<Transform> escapes;
    [SerializeField] Animator animator;
    [SerializeField] ObjectVisibilityDetector forewardDetector;
    [SerializeField] ObjectVisibilityDetector backwardDetector;
    [SerializeField] GuideFSM fsm;

    int passableMask;   // mask to ignore obsatcles when calculate path
    /// <summary>
    /// Shared across the recursive calls of MoveSpawnPointCloser. It is reset to 0 only when N_MAX
    /// on-screen midpoints have been counted.
    /// </summary>
    int n;              // number of time bisect from start point to end point
    Vector3 despawnPosition;
    Vector3 nextDirection;
    Vector3 destination;
    Vector2 lastForward;
    NavMeshAgent agent;
    NavMeshPath path;
    SphereCollider sphereCollider;
    Transform panda;
    Transform animal;

    #region properties

    public static GuideBehaviour guideBehaviour {
        get {
            return _guideBehaviour;
        }
        set {
            _guideBehaviour = value;
        }
    }
    #endregion

    #region Unity callbacks

    void Awake ()
    {
        // The first instance wins. A later one destroys only this component, not its GameObject.
        if (_guideBehaviour == null)    _guideBehaviour = this;
        else    Destroy(this);
    }

    /*! \brief Release the static object on destroy.
     *
     */
    void OnDestroy ()
    {
        // Clear only if this is the registered instance, so a rejected duplicate cannot null out
        // the live one.
        if (_guideBehaviour == this) _guideBehaviour = null;
    }

    void Start ()
    {
        agent = GetComponent<NavMeshAgent>();
        path = new NavMeshPath();
        // The shift binds tighter than the OR, giving (1 << Default) | (1 << Grass). Only these
        // areas are used by CalculatePathFromPandaTo.
        passableMask = 1 << NavMesh.GetNavMeshLayerFromName("Default") | 1 << NavMesh.GetNavMeshLayerFromName("Grass");
        // The editor placement becomes the parking spot that SetInactive returns the guide to.
        despawnPosition = transform.position;
        sphereCollider = GetComponent<SphereCollider>();
        // PandaStateMachine.pandaStateMachine must already be set when this Start runs.
        panda = PandaStateMachine.pandaStateMachine.transform;
        forewardDetector.AddObserver(Camera.main);
        backwardDetector.AddObserver(Camera.main);
    }

    void Update ()
    {
        Debug.DrawRay(destination, destination + Vector3.up * 100, Color.yellow, Time.deltaTime);
    }

    /*! \brief Notify that the player is within range.
     *
     *      This function will notify listeners when the player enters the
     * guide's trigger.
     */
    void OnTriggerEnter (Collider other)
    {
        // The event is null with no subscribers, hence the check. Only colliders tagged "Player"
        // notify.
        if (other.tag == "Player" && OnTargetWithinRange != null) OnTargetWithinRange();
    }

    #endregion
	
    #region public callbacks

    /// <summary>
    /// States subscribe in Enter and remove the same method in Exit. Pairs must match, or handlers
    /// pile up across re-entries.
    /// </summary>
    public void ListenBackwardVisible (NotifyVisibility func)
    {
        backwardDetector.OnVisible += func;
    }

    public void ListenBackwardInvisible (NotifyVisibility func)
    {
        backwardDetector.OnInvisible += func;
    }

    public void ListenForewardVisible (NotifyVisibility func)
    {
        forewardDetector.OnVisible += func;
    }

    public void ListenForewardInvisible (NotifyVisibility func)
    {
        forewardDetector.OnInvisible += func;
    }

    public void IgnoreBackwardVisible (NotifyVisibility func)
    {
        backwardDetector.OnVisible -= func;
    }

    public void IgnoreBackwardInvisible (NotifyVisibility func)
    {
        backwardDetector.OnInvisible -= func;
    }

    public void IgnoreForewardVisible (NotifyVisibility func)
    {
        forewardDetector.OnVisible -= func;
    }

    public void IgnoreForewardInvisible (NotifyVisibility func)
    {
        forewardDetector.OnInvisible -= func;
    }

    public void GoToState (GuideStates state)
    {
        fsm.ChangeState(state);
    }

    /*! \brief Tell agent to follow panda.
     *
     *      This function will tell agent to follow panda using a simple 
     * follow algorithm. There are no custom calculated path involved.
     */
    public void FollowPanda ()
    {
        agent.SetDestination(panda.position);
    }

    /*! \bried Resume agent moving.
     *
     *      This function will resume the movement of the agent in the game,
     * the agent must be currectly moving in the first place.
     */
    public void ResumeMoving ()
    {
        agent.Resume();
    }

    /*! \brief Stop moving agent for next animal.
     *
     *      This function will stop the animal in the game and calculate the
     * next direction for the guide agent.
     */
    public void StopMoving ()
    {
        path.ClearCorners();
        agent.CalculatePath(animal.position, path);
        // corners[0] is the agent's own position, so corners[1] is the first heading. With fewer
        // than two corners, the previous nextDirection is kept.
        if (path.corners.Length > 1) nextDirection = (path.corners[1] - transform.position).normalized;
        // Flattened but not renormalised. Length does not matter because it is only used with
        // Vector3.Angle.
        nextDirection = new Vector3(nextDirection.x, 0, nextDirection.z);
        agent.Stop(true);
    }

    /*! \brief look at panda.
     *
     *      This function will rotate guide so it stare at panda.
     */
    public void StareAtPanda ()
    {
        Quaternion rotation = Quaternion.LookRotation(panda.position - transform.position);
        // Turns at most 700 degrees per second, so a 180 degree turn takes about 0.26 s when
        // called every frame.
        rotation = Quaternion.RotateTowards(transform.rotation, rotation, Time.deltaTime * 700); 
        transform.rotation = rotation;
    }

    /*! \brief Show path to animal.
     *
     *      This function will show guide lead panda to animal. Panda should
     * has already arrived the start point of the path.
     */
    public void ShowPath ()
    {
        if (agent.CalculatePath(animal.position, path)) {
            // The last corner is where the path actually ends on the mesh. CheckDestinationReached
            // and the debug ray use it instead of animal.position.
            destination = path.corners[path.corners.Length - 1];
            agent.SetDestination(destination);
        }
    }

    /*! \brief Reset sphere collider radius to small.
     *
     *      This function will reset guide's sphere collider back to the
     * smallest setting.
     */
    public void SetToSmallColliderRadius ()
    {
        sphereCollider.radius = smallColliderRadius;
    }

    /*! \brief Change collider radius to large.
     *
     *      This function will set guide's sphere collider to the
     * largest setting.
     */
    public void SetToLargeColliderRadius ()
    {
        sphereCollider.radius = largeColliderRadius;
    }

    public void SetActive ()
    {
        collider.enabled = true;
        agent.enabled = true;
    }

    /*! \brief Set the guide to inactive state.
     *
     *      This function will check if the FSM is in INACTIVE state,  set the
     * guide to inactive state if true. If the FSM is in different state, the 
     * function will change FSM state to INACTIVE state.
     */
    public void SetInactive ()
    {
        // Reached from GuideInactiveState.Enter, where fsm.State is already inactive. Any other
        // caller is routed through the FSM, which calls back here.
        if (fsm.State == GuideStates.inactive) {
            animal = null;
            agent.enabled = false;
            transform.position = despawnPosition;
        } else {
            GoToState(GuideStates.inactive);
        }
    }

    /*! \brief Prevent guide from overtaking panda.
     *
     *      This function will check if the direction to panda is within 90
     * degrees of the next direction. If true, return true.
     */
    public bool PreventFromOvertaking ()
    {
        Vector3 currentDirection = (panda.position - transform.position).normalized;
        currentDirection = new Vector3(currentDirection.x, 0, currentDirection.z);
        float angle = Vector3.Angle(nextDirection, currentDirection);
        // An angle under 90 degrees means the panda lies ahead along nextDirection.
        if (angle < 90) return true;
        return false;
    }

    /*! \brief Check if guide has arrived destination.
     *
     *      This function will check if distance between guide and target
     * destination is smaller then close distance. If true, return true; else
     * return false.
     */
    public bool CheckDestinationReached (float sqrCloseDistance)
    {
        // Squared distances avoid a square root. A threshold of 5.0 means about 2.24 units.
        if ((destination - transform.position).sqrMagnitude < sqrCloseDistance) return true;
        return false;
    }

    /*! \brief  Guide to target animal.
     *
     *      This function will set the animal to guide. Guide will lead 
     * panda to that animal.
     */
    public void GuideTo (Transform animal)
    {
        this.animal = animal;
        // A new spawn starts only from inactive. In any other state only the target changes.
        if (fsm.State == GuideStates.inactive) GoToState(GuideStates.spawning);
    }

	public void Leave () {
		if (escapes != null) {
            // The comparer orders farthest first, so the loop picks the farthest escape not seen
            // by the main camera. If every escape is visible, nothing changes.
            escapes.Sort(SortEscapeBaseOnDistance);
			for (int i = 0; i < escapes.Count; i++) {
				if (!escapes[i].renderer.IsVisibleFrom(Camera.main)) {
					agent.SetDestination(escapes[i].transform.position);
                    // Disabling the trigger stops OnTriggerEnter from firing while leaving.
                    sphereCollider.enabled = false;
					GoToState(GuideStates.leaving);
					break;
				}
			}
		}
	}

    /// <summary>
    /// Returns -1 when A is farther, which sorts the list in descending distance.
    /// </summary>
    int SortEscapeBaseOnDistance (Transform escapeA, Transform escapeB)
    {
        float distanceA = (escapeA.position - transform.position).sqrMagnitude;
        float distanceB = (escapeB.position - transform.position).sqrMagnitude;
        if (distanceA > distanceB) return -1;
        if (distanceA < distanceB) return 1;
        return 0;
    }

    /*! \brief Check if guide is in viewport.
     *
     *      This function will check if the guide's position is within the
     * viewport, allowing a small offset.
     */
    public bool IsGuideOnScreen ()
    {
        return IsInViewport(transform.position, OFFSET);
    }

    /*! \brief Spawn guide using a path.
     *
     *      This function will calculate path from panda to animal and use
     * it to determine off screen spawn position for the guide.
     */
    public bool Spawn ()
    {
        if (CalculatePathFromPandaTo(animal)) {
            return SpawnOffScreen();
        }
        return false;
    }

    /*! \brief Respawn guide when back to post office.
     *
     *      This function will determine if the guide has a previous animal, 
     * and respawn the guide if true. 
     */
    public void BackToPostOffice ()
    {
        if (animal != null) {
            StartCoroutine(SpawnAfterBackToPostOffice());
        }
    }

    public void UpdateTailMovement ()
    {
        Vector2 currentForward = new Vector2(transform.forward.x, transform.forward.z);
        // The sign of the 2D cross product makes the angle signed. Forward (0,1) turning to (1,0)
        // gives +1.
        float angle = Vector2.Angle(lastForward, currentForward) * Mathf.Sign(lastForward.y * currentForward.x - lastForward.x * currentForward.y);
        float actualTurnAngle = agent.angularSpeed * Time.deltaTime;
        // Counts as turning when this frame's rotation is at least half the agent's maximum. For
        // example, angularSpeed 120 at 60 fps gives a 2 degree maximum and a 1 degree threshold.
        if (System.Math.Abs(angle) >= actualTurnAngle / 2) {   // if turning detected
            // Each turning frame adds max-turn/45 (2/45 ≈ 0.044 above), clamped to [-1, 1].
            animator.SetFloat("Turn", Mathf.Clamp(animator.GetFloat("Turn") + Mathf.Sign(angle) * actualTurnAngle / 45, -1, 1));
        } else {
            float sign = Mathf.Sign(animator.GetFloat("Turn"));
            // Decays toward zero at 1 per second. The clamp bounds of min(sign,0) and max(sign,0)
            // stop it at zero instead of crossing. Mathf.Sign(0) is 1, so a zero value stays zero.
            animator.SetFloat("Turn", Mathf.Clamp(animator.GetFloat("Turn") - sign * Time.deltaTime, Mathf.Min(sign, 0), Mathf.Max(sign, 0)));
        }
        lastForward = currentForward;
    }

    public void PlayRun ()
    {
        // Started by name so that StopCoroutine(string) can stop it. That overload only stops
        // coroutines started by name.
        StopCoroutine("PlayEnticeRandomly");
        animator.SetBool("IsRunning", true);
    }

    public void PlayWait ()
    {
        StartCoroutine("PlayEnticeRandomly");
        animator.SetBool("IsRunning", false);
    }

    #endregion

    #region private methods

    /*! \brief Spawn guide after back to post office.
     *
     *      This function will wait one frame for the back to post office 
     * animation to complete before respawn the guide. Because the guide needs
     * to determine the new position when spawning, when gives wrong position
     * if the animation isn't complete.
     */
    System.Collections.IEnumerator SpawnAfterBackToPostOffice ()
    {
        yield return new WaitForEndOfFrame();
        Spawn();
    }

    /*! \brief Spawn guide off screen.
     *
     *      This function will try to find the spawn position using a path,
     * later, it will bisect the start and end point to find the best spawn
     * position as it can to get it off screen.
     */
    bool SpawnOffScreen ()
    {
        // start tracks the last corner inside the padded viewport. The first corner outside it is
        // the segment that gets bisected. If every corner is on screen, the guide is not placed
        // and false is returned.
        Vector3 start = path.corners[0];
        for (int i = 1; i < path.corners.Length; i++) {
            if (IsInViewport(path.corners[i], OFFSET)) {     // off screen test
                start = path.corners[i];
                continue;
            }
            Vector3 end = path.corners[i];
            Vector3 point = end;
            if (MoveSpawnPointCloser(start, end, ref point)) {
                transform.position = point;
                SetActive();
                return true;
            }
        }
        return false;
    }

    /*! \brief Move spawn point closer to the viewport.
     *
     *      This function will bisect the start and end point. If the middle 
     * point not within viewport, move middle point closer to the endpoint until 
     * the N_MAX reached. 
     */
    bool MoveSpawnPointCloser (Vector3 start, Vector3 end, ref Vector3 point)
    {
        // Equals (start + end) / 2. If start == end, the normalised vector is zero and middle is
        // start.
        Vector3 middle = start + Vector3.Normalize(end - start) * (Vector3.Distance(start, end)/2);

        // An on-screen midpoint moves start forward and counts toward N_MAX. An off-screen one
        // becomes both the new end and the candidate point, so point is never on screen. If no
        // midpoint was off screen, point stays as the original end.
        if (IsInViewport(middle, OFFSET)) {
            n ++;
            if (n < N_MAX ) {
                start = middle;
                return MoveSpawnPointCloser(start, end, ref point);
            }
            n = 0;
            return true;
        }
        end = middle;
        point = middle;
        return MoveSpawnPointCloser(start, end, ref point);
    }
	
    /*! \brief Check if point in view port.
     *
     *      This function calculate if a given point is within view port of the
     * main camera. Points are simply test in x and y axis.
     */
    bool IsInViewport (Vector3 point, float offset)
    {
        Vector3 viewPort = Camera.main.WorldToViewportPoint(point);
        // Viewport coordinates run 0..1. OFFSET widens the accepted range to -0.05..1.05.
        if (viewPort.x < 1 + offset && viewPort.x > 0 - offset && viewPort.y < 1 + offset && viewPort.y > 0 - offset)
            return true;
        return false;
    }

    /*! \brief Calculate path from panda to target.
     *
     *      This function will clear the previously calculate path and compute
     * a new path from panda to the target. Returns false if the path calculated
     * is invalid.
     */
    bool CalculatePathFromPandaTo (Transform target)
    {
        if (path.corners.Length > 0)	path.ClearCorners();
        // The path is from the panda, not the guide. A partial or invalid path fails the check
        // below.
        NavMesh.CalculatePath(panda.position, target.position, passableMask, path);
        return path.status == NavMeshPathStatus.PathComplete;
    }

    System.Collections.IEnumerator PlayEnticeRandomly ()
    {
        float rdmDelay = Random.Range(3.0f, 5.0f);
        // The integer overload excludes the maximum, so this is 1 or 2, naming "entice 1" or
        // "entice 2".
        int rdmMotion = Random.Range(1, 3);
        yield return new WaitForSeconds(rdmDelay);
        animator.CrossFade("entice " + rdmMotion, 0.3f);
    }

    void OnEnticeComplete ()
    {
        // Restarts the random delay, so entice animations keep repeating while waiting until
        // PlayRun stops them.
        StartCoroutine("PlayEnticeRandomly");
    }

    #endregion
}
