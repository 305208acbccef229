/*
 * Drives a guide animal that leads the panda across a navmesh toward a chosen target transform.
 * Setup must run first. SetGuideTarget then computes a path from the panda to the target, places
 * the guide and starts it. After that, Update moves between three modes each frame: running to the
 * target, following the panda and waiting for it. To tell whether the panda is approaching, it
 * compares against squared distances cached in LateUpdate. Reaching the target detaches the model
 * and parks it. Leave or ForceRunAway send the guide off, and once it is off screen Update stops
 * working and OnLeaveScreenFinish fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuideManager : MonoBehaviour
{
	private enum GuideSpawnPosSampleDirection
	{
		None = 0,
		Left,
		Right,
	}

    /// <summary>
    /// Static handle to the first GuideManager whose Setup ran; a later instance's Setup leaves it
    /// unchanged once it is set.
    /// </summary>
    public static GuideManager currentGuideManager;

    public float minScreenX;
    public float minScreenY;

    /// <summary>
    /// Used twice: as the coarse radius for reaching the target, and as the distance the panda must
    /// exceed from the target before a parked guide starts moving again.
    /// </summary>
    public float minDistanceForReachedDestination;
    /// <summary>
    /// Squared and compared against the guide-to-panda distance in the too close, too far and speed
    /// checks.
    /// </summary>
    public float minDistanceBetweenSquirrelAndPanda;
    public float minDistanceForReachedDestrinationPanda;

    public Animator myAnimator;
    public Transform modelTransform;

    public Rigidbody myRigidbody;
    public Collider myCollider;
    public Collider vehicleCollider;
    /// <summary>
    /// Second, tighter radius checked inside CheckIfReachedDestination; the guide counts as arrived
    /// only once within this distance of the target.
    /// </summary>
    public float posCorrectionForReachedPath;

    /// <summary>
    /// Bitmask of the "Guide" and "Squirrel" navmesh layers; every NavMesh.CalculatePath call in
    /// this class uses it.
    /// </summary>
    private int passableMask;

    /// <summary>
    /// Holds the latest panda-to-target path, or the run-away path after Leave; LateUpdate reads
    /// its corner nextCornerID and GetSpawnPoint walks its corners.
    /// </summary>
    private NavMeshPath path;
    private GuideStates currentGuideState;
    private Transform pandaTransform;
    private Transform targetTransform;
    private Transform myTransform;
    private NavMeshAgent navMeshAgent;
    private NavMeshPath navMeshPath;
    private Collider pandaCollider;

    private Quaternion squirrelLastRotation;
    private AnimalType currentAnimalType;

    /// <summary>
    /// Viewport margin: a point counts as on screen while its viewport x and y lie strictly between
    /// -0.05 and 1.05.
    /// </summary>
    private float OFFSET = 0.05f;

    /// <summary>
    /// Together with isFollowingPanda and isWaitingForPanda this selects the mode; Update tests
    /// them in the order running, following, waiting and runs only the first one set.
    /// </summary>
    private bool isRunningTowardsTarget;
    private bool isFollowingPanda;
    private bool isRunningAway;
    private bool isWaitingForPanda;
    private bool wasTooCloseToPanda;
    private bool wasTooFarFromPanda;
    private bool calculatedPathToPanda;
    private bool setupCompleted;
    private bool isSpawned;
    private bool reachedDestination;
    private bool isPandaWaitingForSquirrel;
    private bool isWavingTowardsPandaAnimation;
    private bool isRunningAnimation;
    private bool isRotatedTowardsPanda;
    private bool wasOutsideScreen;
    private bool runAwayCompleted;
    private bool isLookingAround;
    private bool madeNotMoveable;
    private bool cinematicRunAway;

    /// <summary>
    /// Index into path.corners, advanced each time the panda approaches while the guide is
    /// following or waiting; LateUpdate reads that corner only when the index is in range.
    /// </summary>
    private int nextCornerID;

    /// <summary>
    /// Squared distances measured in LateUpdate; since Update runs before LateUpdate, during Update
    /// they hold the previous frame's values.
    /// </summary>
    private float pandaLateDistanceToTarget;
    private float pandaLateDistanceToGuide;
    private float pandaLateDistanceToNextCorner;
    /// <summary>
    /// Agent speed captured in Setup and restored whenever the panda is close enough.
    /// </summary>
    private float defaultSpeedForSquirrel;

    private int n;
    private int N_MAX = 4;

    private NavMeshObstacle pandaScooterNavMeshObstacle;

    private List<AnimalType> otherAnimalType = new List<AnimalType>();
    private Vector3 notMoveablePos;

    public delegate void GuideHandler();

    /// <summary>
    /// Raised once the guide, after Leave, has moved off screen and been reset.
    /// </summary>
    public event GuideManager.GuideHandler OnLeaveScreenFinish;

    /// <summary>
    /// The animator stays off until SetGuideTarget enables it; the vehicle collider stays off until
    /// the guide is parked at its destination.
    /// </summary>
    public void Start()
    {
        myAnimator.enabled = false;
        vehicleCollider.enabled = false;
    }

    /// <summary>
    /// Calls after the first do nothing, and Update does nothing until this has run. The panda is
    /// found through the "Player" tag, and its obstacle, collider and transform are cached from
    /// that object.
    /// </summary>
    public void Setup()
    {
        if (!setupCompleted)
        {
            myTransform         = transform;
            navMeshAgent        = GetComponent<NavMeshAgent>();
            // The agent is kept disabled until SetGuideTarget or one of the path methods turns it
            // on.
            navMeshAgent.enabled = false;

            // One bit per layer index, OR-ed together; for example, layers 3 and 4 would give 8 |
            // 16 = 24.
            passableMask = (1 << NavMesh.GetNavMeshLayerFromName("Guide")) | (1 << NavMesh.GetNavMeshLayerFromName("Squirrel")); 
            path                = new NavMeshPath();
            pandaTransform      = GameObject.FindWithTag("Player").transform;
            pandaScooterNavMeshObstacle = pandaTransform.GetComponent<NavMeshObstacle>();
            pandaCollider       = pandaTransform.collider;
            setupCompleted      = true;
            defaultSpeedForSquirrel = navMeshAgent.speed;

            if (currentGuideManager == null)
            {
                currentGuideManager = this;
            }
        }
    }

    /// <summary>
    /// Reparents the model under the root, moves it to the world origin, disables the collider and
    /// makes the rigidbody kinematic.
    /// </summary>
    private void TurnOffComponents()
    {
        modelTransform.parent = myTransform;
        modelTransform.position = Vector3.zero;
        myCollider.enabled = false;
        myRigidbody.isKinematic = true;
    }

    /// <summary>
    /// Speed is adjusted first on every frame. While a target exists and the guide is neither
    /// parked nor leaving, arrival is checked and then the current mode's branch runs. A parked
    /// guide watches for the panda moving away, and a leaving guide is finished off once it is off
    /// screen.
    /// </summary>
    void Update()
    {
        if (!setupCompleted || runAwayCompleted)
        {
            return;
        }

        RecalculateSpeedBasedOnDistance();
        
        if (CheckIfTargetExists() && !reachedDestination && !isRunningAway) {
            CheckIfReachedDestination();

            // Running: if the panda moves toward the target and the guide is visible, the guide
            // keeps re-pathing to the target; every other case falls back to following the panda.
            if (isRunningTowardsTarget)
            {
                if (IsPandaMoving() && IsPandaGettingCloser())
                {
                    if (IsInsideScreen())
                    {
                        isFollowingPanda        = false;
                        isWaitingForPanda       = false;
                        isRunningTowardsTarget  = true;
                        
                        // Re-enabled because the off-screen case below turns the agent off, and
                        // CalculatePathToTarget returns early while it is disabled.
                        navMeshAgent.enabled    = true;
                        
                        CalculatePathToTarget();
                    }
                    else
                    {
                        isFollowingPanda        = true;
                        isWaitingForPanda       = false;
                        isRunningTowardsTarget  = false;

                        wasTooCloseToPanda      = false;
                        wasTooFarFromPanda      = false;

                        StartRunningAnimation();

                        // Off screen the agent is switched off, so the guide stays put while the
                        // following branch takes over on the next frames.
                        navMeshAgent.enabled    = false;
                    }
                }
                else if (IsPandaMoving() && !IsPandaGettingCloser())
                {
                    isRunningTowardsTarget  = false;
                    isFollowingPanda        = true;
                    isWaitingForPanda       = false;
                    wasTooCloseToPanda      = false;
                    wasTooFarFromPanda      = false;

                    isRunningTowardsTarget  = false;
                    StartRunningAnimation();
                }
                else if (!IsPandaMoving())
                {
                    isRunningTowardsTarget  = false;
                    isFollowingPanda        = true;
                    isWaitingForPanda       = false;
                    wasTooCloseToPanda      = false;
                    wasTooFarFromPanda      = false;
                    
                    isRunningTowardsTarget  = false;
                    StartRunningAnimation();
                }

            }
            else if (isFollowingPanda)
            {
                // Panda moving: if it approaches the target, nextCornerID advances and the guide
                // goes back to running. Otherwise the guide keeps its spacing, running to the
                // target when too close and toward the panda when too far.
                if (IsPandaMoving())
                {
                    if (IsPandaGettingCloser())
                    {
                        nextCornerID += 1;
                        isFollowingPanda        = false;
                        isRunningTowardsTarget  = true;
                        isWaitingForPanda       = false;

                        CalculatePathToTarget();
                    }
                    else if (IsTooCloseToPanda())
                    {
                        // At exactly minDistanceBetweenSquirrelAndPanda both distance tests are
                        // true, so this branch is the one taken.
                        CalculatePathToTarget();
                    }
                    else if (IsTooFarFromPanda())
                    {
                        CalculatePathToPanda();
                    }
                }
                else
                {
                    // Panda stopped: the first frame off screen clears calculatedPathToPanda so a
                    // fresh path can be chosen; wasOutsideScreen keeps this from repeating every
                    // frame.
                    if (!IsInsideScreen() && !wasOutsideScreen)
                    {
                        calculatedPathToPanda = false;
                        wasOutsideScreen = true;
                    }

                    // At most one path is computed per stop: toward the target if too close,
                    // toward the panda if too far. The side it started from is recorded in the
                    // matching was flag.
                    if (IsTooCloseToPanda() && !calculatedPathToPanda)
                    {
                        wasTooCloseToPanda      = true;
                        calculatedPathToPanda   = true;
                        CalculatePathToTarget();
                    }
                    else if (IsTooFarFromPanda() && !calculatedPathToPanda) 
                    {
                        wasTooFarFromPanda      = true;
                        calculatedPathToPanda   = true;
                        CalculatePathToPanda();
                    }
                    else if ((wasTooCloseToPanda && !IsTooCloseToPanda()) || (wasTooFarFromPanda && !IsTooFarFromPanda()))
                    {
                        navMeshAgent.enabled    = false;
                        isFollowingPanda        = false;
                        isWaitingForPanda       = true;

                        // Stops earlier coroutines first so only one LookAroundDelay loop is
                        // active.
                        StopAllCoroutines();
                        StartCoroutine(LookAroundDelay());
                        
                        StopRunningAnimation();
                        StartWavingAnimtion();

                        calculatedPathToPanda = false;
                        wasTooFarFromPanda      = false;
                        wasTooCloseToPanda      = false;
                        wasOutsideScreen        = false;
                    }
                    else if (IsInsideScreen())
                    {
                        isRunningTowardsTarget  = false;
                        isRunningAway           = false;
                        calculatedPathToPanda   = false;
                        isWaitingForPanda       = true;
                    }
                    else
                    {
                        isFollowingPanda          = true;
                        isRunningTowardsTarget = false;

                        wasTooCloseToPanda      = false;
                        wasTooFarFromPanda      = false;
                        StartRunningAnimation ();
                        
                        isWaitingForPanda       = false;
    
                        StopAllCoroutines();
                        CalculatePathToPanda();
                    }
                }
            }
            else if (isWaitingForPanda)
            {
                RotateTowardsPanda();
                StopRunningAnimation();

                if (IsPandaMoving())
                {
                    if(isRotatedTowardsPanda)
                    {
                        isRotatedTowardsPanda   = false;
                        // An all-zero quaternion never compares equal to a real rotation, so the
                        // settle check in RotateTowardsPanda starts afresh.
                        squirrelLastRotation    = new Quaternion(0f, 0f, 0f, 0f);
                    }

                    if (IsPandaGettingCloser())
                    {
                        nextCornerID            += 1;
                        isRunningTowardsTarget  = true;
                        isFollowingPanda        = false;
                        isWaitingForPanda       = false;
                        isRotatedTowardsPanda   = false;
                        StopWavingAnimation();
                    }
                    else if (!IsInsideScreen())
                    {
                        isFollowingPanda        = true;
                        isWaitingForPanda       = false;
                        isRotatedTowardsPanda   = false;
                        wasTooCloseToPanda      = false;
                        wasTooFarFromPanda      = false;

                        squirrelLastRotation    = new Quaternion(0f, 0f, 0f, 0f);

                        StopWavingAnimation();
                        StartRunningAnimation();
                    }

                }
                else if(!IsInsideScreen ()) 
                {
                    StopWavingAnimation();
                    StartRunningAnimation();

                    isFollowingPanda        = true;
                    isWaitingForPanda       = false;
                    isRotatedTowardsPanda   = false;
                    wasTooCloseToPanda      = false;
                    wasTooFarFromPanda      = false;
                    
                    squirrelLastRotation    = new Quaternion(0f, 0f, 0f, 0f);
                }
            }
        }
        else if(reachedDestination && !isRunningAway) {
            // Parked: the guide resumes following either when the panda is farther than
            // minDistanceForReachedDestination from the target while the model is out of view, or
            // whenever the guide root is off screen. Because && binds tighter than ||, the root
            // test alone is enough.
            if ((pandaTransform.position - targetTransform.position).sqrMagnitude > minDistanceForReachedDestination * minDistanceForReachedDestination && !IsInViewport(modelTransform.position, OFFSET) || !IsInsideScreen()) {
                reachedDestination      = false;
                wasOutsideScreen        = true;
                isFollowingPanda        = true;
                wasTooCloseToPanda      = false;
                wasTooFarFromPanda      = false;
                StopWavingAnimation();
                StartRunningAnimation();
                MakeSquirellMoveable();
            }
            RotateModelTowardsPanda();
        }
        else if (isRunningAway && IsOutsideScreen()) { 
            runAwayCompleted            = true;
            navMeshAgent.enabled        = false;
            myTransform.position        = Vector3.zero;
            myAnimator.SetBool("IsRunning", false);
            myAnimator.SetBool("IsWaving", false);
            myAnimator.SetBool("IsLookingAround", false);
            myAnimator.enabled          = false;

            if (cinematicRunAway)
            {
                cinematicRunAway            = false;
                // Carving was switched on by Leave for the cinematic run, so it is switched off
                // here at the end of the run.
                pandaScooterNavMeshObstacle.carving = false;
            }

            if (OnLeaveScreenFinish!= null) 
            {
                OnLeaveScreenFinish();
            }
        }
    }

    /// <summary>
    /// Every 5 seconds while waiting, swaps waving for the look-around animation and waits for the
    /// animator to pass through the "EmptyState"/"lookme" states and then "lookAround" before
    /// waving again. It ends as soon as the guide is no longer waiting or the "run" state is
    /// current.
    /// </summary>
    IEnumerator LookAroundDelay()
    {
        while (true)
        {
            yield return new WaitForSeconds(5f);

            if (isWaitingForPanda)
            {
                StopWavingAnimation();
                StopRunningAnimation();
                StartLookingAround();

                // Waits one frame so the animator can act on the new bool before its state is
                // read.
                yield return null;

                while(myAnimator.GetCurrentAnimatorStateInfo(0).IsName("EmptyState") || myAnimator.GetCurrentAnimatorStateInfo(0).IsName("lookme"))
                {
                    if(myAnimator.GetCurrentAnimatorStateInfo(0).IsName("run"))
                    {
                        yield break;
                    }
                    yield return null;
                }

                while(myAnimator.GetCurrentAnimatorStateInfo(0).IsName("lookAround"))
                {
                    if(myAnimator.GetCurrentAnimatorStateInfo(0).IsName("run")) 
                    {
                        yield break;
                    }
                    yield return null;
                }
                
                if(myAnimator.GetCurrentAnimatorStateInfo(0).IsName("run"))
                {
                    yield break;
                }

                StartWavingAnimtion();
            }
            else
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Measured after all Update calls so that the next frame's Update compares the panda's
    /// position against these values.
    /// </summary>
    public void LateUpdate()
    {
        if (pandaTransform != null && targetTransform != null)
        {
            pandaLateDistanceToGuide       = (pandaTransform.position - myTransform.position).sqrMagnitude;
            pandaLateDistanceToTarget      = (pandaTransform.position - targetTransform.position).sqrMagnitude;
            // The corner index can run past the end of the path, so the corner distance is only
            // refreshed while it is in range.
            if (nextCornerID < path.corners.Length)
            {
                pandaLateDistanceToNextCorner  = (pandaTransform.position - path.corners[nextCornerID]).sqrMagnitude;
            }
        }
    }

    /// <summary>
    /// True when the panda is nearer to corner nextCornerID than at the last LateUpdate; indexes
    /// the corners without a range check, so nextCornerID must be below path.corners.Length.
    /// </summary>
    private bool IsPandaCloserToNextCorner()
    {
        if (pandaLateDistanceToNextCorner > (pandaTransform.position - path.corners[nextCornerID]).sqrMagnitude)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Two radii apply: the coarse one, with the target inside the viewport, then the tight one.
    /// Example: with 5 and 1, standing 3 units away does nothing, while 0.8 units parks the guide
    /// through DestinationReached.
    /// </summary>
    private void CheckIfReachedDestination()
    {
        if ((myTransform.position - targetTransform.position).sqrMagnitude < minDistanceForReachedDestination * minDistanceForReachedDestination && IsInViewport(targetTransform.position, OFFSET))
        {
            if((myTransform.position - targetTransform.position).sqrMagnitude < posCorrectionForReachedPath * posCorrectionForReachedPath)
            {
                wasTooCloseToPanda  = false;
                wasTooFarFromPanda  = false;
                isFollowingPanda    = false;
                isRunningTowardsTarget = false;
                isWaitingForPanda   = false;
                DestinationReached();
            }
        }
    }

    /// <summary>
    /// Turns at up to 700 degrees per second toward the panda; when the result equals last frame's
    /// rotation the turn has settled and isRotatedTowardsPanda is set.
    /// </summary>
    private void RotateTowardsPanda()
    {
        Quaternion targetRotation = Quaternion.LookRotation(pandaTransform.position - myTransform.position);
        targetRotation = Quaternion.RotateTowards(myTransform.rotation, targetRotation, Time.deltaTime * 700f);
        myTransform.rotation = targetRotation;

        if (targetRotation == squirrelLastRotation)
        {
            isRotatedTowardsPanda = true;
        }

        squirrelLastRotation = targetRotation;
    }

    /// <summary>
    /// Same as RotateTowardsPanda but for the detached model, sharing the same rotation cache and
    /// flag.
    /// </summary>
    private void RotateModelTowardsPanda()
    {
        Quaternion targetRotation = Quaternion.LookRotation(pandaTransform.position - modelTransform.position);
        targetRotation = Quaternion.RotateTowards(modelTransform.rotation, targetRotation, Time.deltaTime * 700f);
        modelTransform.rotation = targetRotation;

        if (targetRotation == squirrelLastRotation)
        {
            isRotatedTowardsPanda = true;
        }

        squirrelLastRotation = targetRotation;
    }
    
    /// <summary>
    /// Inclusive test, so a distance exactly at the limit counts as too close.
    /// </summary>
    private bool IsTooCloseToPanda()
    {
        if ((myTransform.position - pandaTransform.position).sqrMagnitude <= minDistanceBetweenSquirrelAndPanda * minDistanceBetweenSquirrelAndPanda)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Also inclusive, so at exactly the limit this and IsTooCloseToPanda both return true.
    /// </summary>
    private bool IsTooFarFromPanda()
    {
        if ((myTransform.position - pandaTransform.position).sqrMagnitude >= minDistanceBetweenSquirrelAndPanda * minDistanceBetweenSquirrelAndPanda)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// Strict form of the close test: exactly at the limit returns false.
    /// </summary>
    private bool IsInProperDistance()
    {
        if ((myTransform.position - pandaTransform.position).sqrMagnitude < minDistanceBetweenSquirrelAndPanda * minDistanceBetweenSquirrelAndPanda)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses last frame's cached squared distance. With a limit of 10 and the panda 12 units away
    /// (144 &gt; 100) the agent runs at 9; at 8 units (64) it returns to the speed read in Setup.
    /// </summary>
    private void RecalculateSpeedBasedOnDistance()
    {
        if (pandaLateDistanceToGuide > minDistanceBetweenSquirrelAndPanda * minDistanceBetweenSquirrelAndPanda) {
            navMeshAgent.speed = 9f;
        } else {
            navMeshAgent.speed = defaultSpeedForSquirrel;
        }
    }

    /// <summary>
    /// True when the guide is nearer to the target than corner nextCornerID is; needs the same
    /// index range as IsPandaCloserToNextCorner.
    /// </summary>
    private bool IsPastTheNavMeshPoint()
    {
        if ((myTransform.position - targetTransform.position).sqrMagnitude < (path.corners[nextCornerID] - targetTransform.position).sqrMagnitude)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares the panda's squared distance to the target now with the value from the last
    /// LateUpdate. For example, 100 then 81 gives true, while an unchanged or larger distance gives
    /// false.
    /// </summary>
    private bool IsPandaGettingCloser()
    {
        float currentDistance = (pandaTransform.position - targetTransform.position).sqrMagnitude;

        if (pandaLateDistanceToTarget != currentDistance && pandaLateDistanceToTarget > currentDistance)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The panda touching this trigger while the guide is following switches it to waiting.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        if (col == pandaCollider && isFollowingPanda)
        {
            StartWaiting();
        }
    }

    /// <summary>
    /// Disables the agent if needed, swaps running for waving and restarts the look-around timer.
    /// </summary>
    public void StartWaiting()
    {
        if(navMeshAgent.enabled)
        {
            navMeshAgent.enabled    = false;
        }

        isWaitingForPanda   = true;
        isFollowingPanda    = false;
        StartWavingAnimtion();
        StopRunningAnimation();
        StopAllCoroutines();
        StartCoroutine(LookAroundDelay());
    }

    /// <summary>
    /// With a non-null target, resets all mode flags, clears any cinematic carving and computes a
    /// path from the panda to the target before placing the guide. If no path is found it logs and
    /// returns before the running animation starts. A null target skips everything except
    /// StartRunningAnimation.
    /// </summary>
    public void SetGuideTarget(Transform target, AnimalType type)
    {
        if (target != null)
        {
            myAnimator.enabled          = true;
            currentAnimalType           = type;

            targetTransform             = target;

            if (path.corners.Length > 0)
            {
                path.ClearCorners();
            }
            
            isWaitingForPanda           = false;
            isFollowingPanda            = false;
            isRunningTowardsTarget      = false;
            isPandaWaitingForSquirrel   = false;

            runAwayCompleted            = false;
            isRunningAway               = false;
            isWavingTowardsPandaAnimation = false;
            isRotatedTowardsPanda       = false;

            reachedDestination          = false;
            wasTooCloseToPanda          = false;
            wasTooFarFromPanda          = false;
            wasOutsideScreen            = false;
            
            // Ends any LookAroundDelay loop left over from a previous target.
            StopAllCoroutines();
            isSpawned = true;

            if (cinematicRunAway)
            {
                cinematicRunAway    = false;
                pandaScooterNavMeshObstacle.carving = false;
            }

            // Starts from the panda's position, not the guide's, so the corners describe the
            // panda's route.
            bool foundPath = NavMesh.CalculatePath(pandaTransform.position, targetTransform.position, passableMask, path);
            
            if (!foundPath)
            {
                Debug.LogError("Path not found for the guide!");
                return;
            }

            // If the guide and the target are both off screen, the guide spawns on the path at the
            // screen edge and follows the panda. If the guide is off screen but the target is
            // visible, it spawns just off screen beside the target and runs to it. If the guide is
            // visible, it runs from where it stands.
            if (!IsInsideScreen(myTransform.position))
            {
                if (CheckIfTargetPositionIsAway())
                {
                    myTransform.position    = GetSpawnPoint();
                    myTransform.LookAt(pandaTransform);
                    isFollowingPanda        = true;
                    CalculatePathToPanda();
                }
                else
                {
                    myTransform.position    = GetSpawnPointWhenAnimalIsVisible(targetTransform.position);
                    myTransform.LookAt(targetTransform);
                    isRunningTowardsTarget  = true;
                    navMeshAgent.enabled    = true;
                    CalculatePathToTarget();
                }
            }
            else
            {
                navMeshAgent.enabled = true;
                CalculatePathToTarget();
                isRunningTowardsTarget = true;
            }
        }
        StartRunningAnimation();
    }

    private bool CheckIfTargetPositionIsAway()
    {
        if (!IsInsideScreen(targetTransform.position))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Samples 15 units left, right, forward and back of the target, each snapped within 10 units
    /// onto the "Squirrel" layer, keeps only the hits outside the viewport and returns the one
    /// nearest the target. For example, a left hit off screen beats a nearer forward hit that is on
    /// screen. If no hit qualifies, Vector3.zero is returned.
    /// </summary>
    private Vector3 GetSpawnPointWhenAnimalIsVisible(Vector3 targetPosition)
    {
        List<Vector3> pointsOutsideScreen = new List<Vector3>();

        Vector3 spawnVector = new Vector3();

        var hit = new NavMeshHit();

        // sample left
        if (NavMesh.SamplePosition(targetPosition + Vector3.left * 15.0f, out hit, 10.0f, 1 << NavMesh.GetNavMeshLayerFromName("Squirrel")))
        {
            if (!IsInsideScreen(hit.position))
            {
                pointsOutsideScreen.Add(hit.position);
            }
        }

        // sample right
        if (NavMesh.SamplePosition(targetPosition + Vector3.right * 15.0f, out hit, 10.0f, 1 << NavMesh.GetNavMeshLayerFromName("Squirrel")))
        {
            if (!IsInsideScreen(hit.position))
            {
                pointsOutsideScreen.Add(hit.position);
            }
        }

        // sample up
        if (NavMesh.SamplePosition(targetPosition + Vector3.forward * 15.0f, out hit, 10.0f, 1 << NavMesh.GetNavMeshLayerFromName("Squirrel")))
        {
            if (!IsInsideScreen(hit.position))
            {
                pointsOutsideScreen.Add(hit.position);
            }
        }

        // sample down
        if (NavMesh.SamplePosition(targetPosition + Vector3.back * 15.0f, out hit, 10.0f, 1 << NavMesh.GetNavMeshLayerFromName("Squirrel")))
        {
            if (!IsInsideScreen(hit.position))
            {
                pointsOutsideScreen.Add(hit.position);
            }
        }

        if (pointsOutsideScreen.Count > 0)
        {
            // A strict < keeps the earlier point on ties, in the order left, right, forward, back.
            int ind = 0;
            float currentClosest  = (pointsOutsideScreen[0] - targetPosition).sqrMagnitude;
            for (int i = 0; i < pointsOutsideScreen.Count; i++)
            {
                float newClosest = (pointsOutsideScreen[i] - targetPosition).sqrMagnitude;
                if (newClosest < currentClosest)
                {
                    currentClosest = newClosest;
                    ind = i;
                }
            }
            spawnVector = pointsOutsideScreen[ind];
        }

        return spawnVector;
    }

    /// <summary>
    /// Starts at the last on-screen corner, or corner 0 when none is visible, and if some corner is
    /// off screen steps 0.1 units at a time toward the first such corner until the point leaves the
    /// viewport. Example: corners 0 and 1 on screen and corner 2 off gives a point just past the
    /// screen edge between 1 and 2. Expects the path to hold at least one corner.
    /// </summary>
    private Vector3 GetSpawnPoint()
    {
        int lastInvisibleCorner = GetIndexOfTheClosestInvisiblePathCorner();
        int lastVisibleCorner   = IndexOfTheVisiblePathCorner();
        Vector3 spawnVector     = path.corners[Mathf.Max(lastVisibleCorner, 0)];
        
        if (lastInvisibleCorner != -1 && lastInvisibleCorner != lastVisibleCorner)
        {
            Vector3 tmpSpawnVector  = path.corners[lastInvisibleCorner];
    
            while (true)
            {
                spawnVector = Vector3.MoveTowards(spawnVector, tmpSpawnVector, 0.1f);
                if (!IsInsideScreen(spawnVector))
                {
                    return spawnVector;
                }
            }
        }
        return spawnVector;
    }

    /// <summary>
    /// Returns the first corner outside the viewport, or -1 if every corner is visible.
    /// </summary>
    private int GetIndexOfTheClosestInvisiblePathCorner()
    {
        for (var i = 0; i < path.corners.Length; i++)
        {
            if (!IsInsideScreen(path.corners[i]))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the last corner inside the viewport, or -1 if none is visible.
    /// </summary>
    private int IndexOfTheVisiblePathCorner()
    {
        int lastVisibleCorner   = -1;

        for (var i = 0; i < path.corners.Length; i++)
        {
            if (IsInsideScreen(path.corners[i]))
            {
                lastVisibleCorner   = i;
            }
        }
        return lastVisibleCorner;
    }

    /// <summary>
    /// Projects through Camera.main; the bounds are exclusive on both sides, widened by offset.
    /// </summary>
    private bool IsInViewport (Vector3 point, float offset) 
    {
        Vector3 viewportPosition = Camera.main.WorldToViewportPoint(point);
        
        if (viewportPosition.x < 1f + offset && viewportPosition.x > 0f - offset && viewportPosition.y < 1f + offset && viewportPosition.y > 0f - offset)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Enables the agent and paths to the target, then re-checks speed each frame while the guide
    /// is on screen; once it leaves, the guide switches to following.
    /// </summary>
    private IEnumerator DelayRunningStart()
    {
        navMeshAgent.enabled    = true;
        CalculatePathToTarget();

        while (IsInsideScreen())
        {
            RecalculateSpeedBasedOnDistance();
            yield return new WaitForEndOfFrame();
        }

        isRunningTowardsTarget      = false;
        isFollowingPanda            = true;
        isWaitingForPanda           = false;
        isPandaWaitingForSquirrel   = false;
        wasTooCloseToPanda          = false;
        wasTooFarFromPanda          = false;

        yield break;
    }

    /// <summary>
    /// Does nothing unless a target was set since the last Leave. It unparks the guide, clears the
    /// modes and marks it as running away. The destination is the current target, or for a
    /// cinematic run a random other animal's target, with the path computed from the guide's own
    /// position.
    /// </summary>
    public void Leave()
    {
        if(!isSpawned) 
        {
            return;
        }
        StopWavingAnimation();
        MakeSquirellMoveable();

        isRunningTowardsTarget      = false;
        isPandaWaitingForSquirrel   = false;
        isWaitingForPanda           = false;
        isFollowingPanda            = false;
        isWaitingForPanda           = false;
        isRunningAway               = true;
        isSpawned                   = false;
        isRotatedTowardsPanda       = false;
        
        StopAllCoroutines();

        StartRunningAnimation();

        Vector3 targetPos = Vector3.zero;

        if (!cinematicRunAway)
        {
            targetPos = CalculateRunAwayPath();
        } 
        else 
        {
            // Carving makes the panda's obstacle cut the navmesh while the run-away route is
            // computed and followed.
            pandaScooterNavMeshObstacle.carving = true;
            targetPos   = CalculateRunAwayPathAfterCinematic();
        }

        if (path.corners.Length > 0)
        {
            path.ClearCorners();
        }

        NavMesh.CalculatePath(myTransform.position, targetPos, passableMask, path);

        navMeshAgent.enabled    = true;
        navMeshAgent.SetDestination(targetPos);

        StartRunningAnimation();
    }

    /// <summary>
    /// Clears every mode flag and isSpawned.
    /// </summary>
    private void ResetAnimationBools()
    {
        isRunningTowardsTarget      = false;
        isPandaWaitingForSquirrel   = false;
        isWaitingForPanda           = false;
        isFollowingPanda            = false;
        isWaitingForPanda           = false;
        isRunningAway               = false;
        isWavingTowardsPandaAnimation = false;
        isSpawned                   = false;
    }

    /// <summary>
    /// The stored path stays panda-to-target so that corner tracking keeps working, while the
    /// agent's destination is the panda itself.
    /// </summary>
    public void CalculatePathToPanda()
    {
        if (!navMeshAgent.enabled) {
            navMeshAgent.enabled = true;
        }
        
        if (path.corners.Length > 0) 
        {
            path.ClearCorners();
        }    

        NavMesh.CalculatePath(pandaTransform.position, targetTransform.position, passableMask, path);
            
        navMeshAgent.enabled = true;
        navMeshAgent.SetDestination(pandaTransform.position);
    }

    private Vector3 CalculateRunAwayPath()
    {
        return targetTransform.position;
    }

    /// <summary>
    /// Chooses uniformly among the map's animal types other than the current one (the int overload
    /// of Random.Range excludes its upper bound) and makes it current; needs at least one other
    /// type on the map.
    /// </summary>
    private Vector3 CalculateRunAwayPathAfterCinematic()
    {
        UpdateOtherAnimalTypeList(currentAnimalType);

        AnimalType type = otherAnimalType[UnityEngine.Random.Range(0, otherAnimalType.Count)];
        Transform target = AnimalMapScenes.GetGuideTargetPositionFromType(type);
        
        currentAnimalType = type;
        return target.position;
    }

    private void UpdateOtherAnimalTypeList(AnimalType aAnimalType)
    {
        otherAnimalType.Clear();
        for (int i = 0; i < AnimalMapScenes.animalsOnMapTypeList.Count; i++)
        {
            if (AnimalMapScenes.animalsOnMapTypeList[i] != aAnimalType)
            {
                otherAnimalType.Add(AnimalMapScenes.animalsOnMapTypeList[i]);
            }
        }
    }

    /// <summary>
    /// Does nothing while the agent is disabled, so callers must enable it first to set a new
    /// destination.
    /// </summary>
    private void CalculatePathToTarget()
    {
        if (!navMeshAgent.enabled) {
            return;
        }

        if (path.corners.Length > 0)
        {
            path.ClearCorners();
        }

        NavMesh.CalculatePath(pandaTransform.position, targetTransform.position, passableMask, path);

        navMeshAgent.SetDestination(targetTransform.position);

        StartRunningAnimation();
    }

    /// <summary>
    /// The flag makes the crossfade happen once per run until StopRunningAnimation clears it.
    /// </summary>
    private void StartRunningAnimation()
    {
        if (!isRunningAnimation) 
        { 
            isRunningAnimation = true;
            myAnimator.CrossFade("run", 0.2f);
            myAnimator.SetBool("IsRunning", true);
        }
    }

    private void StopRunningAnimation()
    {
        myAnimator.SetBool("IsRunning", false);
        isRunningAnimation = false;
    }

    /// <summary>
    /// Guarded by a flag so the "squirrelJump" sound and the bool are set once per waving spell.
    /// </summary>
    private void StartWavingAnimtion()
    {
        if (!isWavingTowardsPandaAnimation)
        {
            SoundManager.Play("squirrelJump", "SquirrelInMapSounds", 1f, true, 0f, 1f);
            isWavingTowardsPandaAnimation = true;
            myAnimator.SetBool("IsWaving", true);
        }
    }

    /// <summary>
    /// Runs unconditionally, stopping the sound and clearing the bool even when the guide is not
    /// waving.
    /// </summary>
    private void StopWavingAnimation()
    {
        SoundManager.Stop("squirrelJump", "SquirrelInMapSounds", 0f);
        myAnimator.SetBool("IsWaving", false);
        isWavingTowardsPandaAnimation = false;
    }

    private void StartLookingAround()
    {
        if (!isLookingAround)
        {
            myAnimator.SetBool("IsLookingAround", true);
        }
    }

    /// <summary>
    /// Parks the guide: running stops, waving starts and the model is detached at the stopping
    /// point.
    /// </summary>
    private void DestinationReached()
    {
        reachedDestination          = true;
        StopRunningAnimation();
        StartWavingAnimtion();
        MakeSquirellNotMoveable();
    }

    private bool CheckIfTargetExists()
    {
        if (targetTransform != null)
        {
            return true;
        }
        return false;
    }

    private bool IsInsideScreen()
    {
        if (IsInViewport(myTransform.position, OFFSET))
        {
            return true;
        }
        return false;
    }

    private bool IsInsideScreen(Vector3 point)
    {
        if (IsInViewport(point, OFFSET))
        {
            return true;
        }
        return false;
    }

    private bool IsOutsideScreen()
    {
        if (IsInViewport(myTransform.position, OFFSET))
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// The panda counts as moving only while the scooter speed is above 5.
    /// </summary>
    private bool IsPandaMoving()
    {
        if (PandaPhysicManager.pandaPhysicManager.GetScooterSpeed() > 5f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ignored once a run-away has finished; otherwise it flags the cinematic route so Leave picks
    /// another animal's target.
    /// </summary>
    public void ForceRunAway()
    {
        if (!runAwayCompleted)
        {
            cinematicRunAway = true;
            Leave();
        }
    }

    /// <summary>
    /// Detaches the model at the root's position, makes the collider solid, enables the vehicle
    /// collider and then lifts the root 5 units. Example: a guide stopping at y = 0 leaves the
    /// model at 0 and the root at 5.
    /// </summary>
    public void MakeSquirellNotMoveable()
    {
        madeNotMoveable         = true;
        modelTransform.parent   = null;
        modelTransform.position = myTransform.position;
        myCollider.isTrigger    = false;
        myRigidbody.isKinematic = true;
        vehicleCollider.enabled = true;
        notMoveablePos          = myTransform.position;
        myTransform.position    = new Vector3(myTransform.position.x, myTransform.position.y + 5f, myTransform.position.z);
    }

    /// <summary>
    /// Reverses MakeSquirellNotMoveable only if it ran: the root returns to the model's position
    /// and rotation, then the model is reattached at local zero.
    /// </summary>
    public void MakeSquirellMoveable()
    {
        if (!madeNotMoveable)
        {
            return;
        }
        else
        {
            madeNotMoveable = false;
        }

        myTransform.position    = modelTransform.position;
        myTransform.rotation    = modelTransform.rotation;
        modelTransform.parent   = myTransform;
        modelTransform.localPosition = Vector3.zero;
        myCollider.isTrigger    = true;
        myRigidbody.isKinematic = true;
    }

}
