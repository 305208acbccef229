using UnityEngine;

public class FillableLidManager : MonoBehaviour
{
	/// <summary>
	/// Case you don't want to get in exactly the position but close enough - values that determine error 
	/// </summary>
	public float mistakeMargins;
	
	/// <summary>
	/// The target position.
	/// </summary>
	public Transform targetPos;
	
	/// <summary>
	/// The target position on top.
	/// </summary>
	public Transform targetPosOnTop;

	/// <summary>
	/// Size of the box at the end of box animation
	/// </summary>
	public Vector3 boxScale;
	
	/// <summary>
	/// Speed for lifting the box
	/// </summary>
	public float speed;
	
	/// <summary>
	/// Time interval for laying it back in place
	/// </summary>
	public float repositionTime;
	
	/// <summary>
	/// Transition time for box scaling
	/// </summary>
	public float boxRescaleTime;
	
	/// <summary>
	/// The type of box lid.
	/// </summary>
	public BoxType typeOfBoxLid;
	
	/// <summary>
	/// Reference to the component holding the box content such as gift, stamp and particle system
	/// </summary>
	public ParcelSceneBoxContent parcelBoxContentManager;

	//Position where box should hide
	private float hiddenDistanceForLidInPos;
	
	//If true - player is dragging box, otherwise not
	private bool followPlayerInput;
	
	private Vector3 defaultPosition;
	
	private Transform myTransform;
	
	// If true - check if box is close enough to target position, in order to trigger event 
	private bool checkDistance;
	
	//If true box is in position - GetInpPosition() should be triggered
	private bool inPosition;
	
	//Bezier path the lid uses to travel
	private LTBezierPath bezierPath;
	
	//Used to calculate where to place boxLid on the bezier path
	private float followPathTime;
	
	//The ratio between speed and distance calculation
	private float ratio;
	
	//Where the user started the track
	private Vector2 startTouchpos;
	
	//Indication bool used after lid is in place
	private bool canRequestAttention;
	
	/// <summary>
	/// Time interval between each attention animation is playerd
	/// </summary>
	public float attentionAnimTime = 6;
	
	/// <summary>
	/// Distance of the hidden height
	/// </summary>
	public float distanceForLidInPos = 120;
	
	
	/// <summary>
	/// Initiation
	/// </summary>
	public void Start ()
	{
		//Hookup to OnTouch event inside of UnityInputDetectorBehaviour script 
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += HandleOnDragStart;
			// The static release event is removed in OnDestroy. The per-object OnTouch is not.
			UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += HandleOnDragEnd;
		hiddenDistanceForLidInPos = distanceForLidInPos;
		// Drag distance scales with screen height against a 640 px reference. For example, 120
		// becomes 240 px on a 1280 px screen. 640f keeps the division from truncating.
		hiddenDistanceForLidInPos = hiddenDistanceForLidInPos * (Screen.height / 640f);
	}
	
	/// <summary>
	/// Crucial function for lid behaviour - determining the path the lid is travelling
	/// </summary>
	/// <param name='targetTransform'>
	/// Target transform.
	/// </param>
	/// <param name='spawnPosition'>
	/// Spawn position.
	/// </param>
	/// <param name='targetPosOn'>
	/// Target position on box ending position
	/// </param>
	/// <param name='targetPath'>
	/// Target path for lid
	/// </param>
	public void Setup (Transform targetTransform, Transform spawnPosition, Transform targetPosOn, LeanTweenPath targetPath)
	{
		// myTransform and bezierPath are set only here, so Setup must run before the first drag
		// reaches Update.
		myTransform = transform;	
		targetPos = targetTransform;
		myTransform.position = spawnPosition.position;
		myTransform.rotation = spawnPosition.rotation;
		defaultPosition = myTransform.position;
		targetPosOnTop = targetPosOn;
		bezierPath = new LTBezierPath(targetPath.vec3);
		canRequestAttention = true;
	}
	
	/// <summary>
	/// If user starts the track
	/// </summary>
	/// <param name='touch'>
	/// Touch. Unity input part
	/// </param>
	private void HandleOnDragStart (UnityInputDetectorTouch touch)
	{
		// The lid can only be dragged once the box is full.
		if (parcelBoxContentManager.filboxSceneManager.isBucketFull)
		{
			startTouchpos = touch.position;
			followPlayerInput = true;
			CancelInvoke("GetAttantion");
			animation.Stop();
		}
	}

	/// <summary>
	/// If user end the track
	/// </summary>
	/// <param name='touch'>
	/// Touch. Unity input part
	/// </param>
	private void HandleOnDragEnd (UnityInputDetectorTouch touch)
	{
		//User might drag lid somewhere else after box is in position
		if(followPlayerInput)
		{
		followPlayerInput = false;
		if (!inPosition)
		{
			// A lid dropped short of the end slides back to its spawn point over 0.5 s.
			LeanTween.move(gameObject, defaultPosition,0.5f);
		}
		// Restarts the attention animation. Drag start cancels it, so timers do not stack.
		InvokeRepeating("GetAttantion", attentionAnimTime, attentionAnimTime);
		}
	}
	
	/// <summary>
	/// If the event is triggered, lid is in place
	/// </summary>
	public void LidInPlace ()
	{
		parcelBoxContentManager.LidBeforeFill ();
	}
	
	/// <summary>
	/// Triggers animation for player attention
	/// </summary>
	public void GetAttantion ()
	{
		animation.Play();
	}
	
	//Clear cache
	void OnDestroy()
	{
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= HandleOnDragEnd;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		//Check if any of the bool triggers aren't correct - if so start the time invoke
		if (parcelBoxContentManager.filboxSceneManager.isBucketFull && !IsInvoking("GetAttantion") && canRequestAttention && !followPlayerInput)
		{
			// canRequestAttention goes false once the lid is placed, which stops this from
			// restarting the attention timer.
			InvokeRepeating("GetAttantion", attentionAnimTime, attentionAnimTime);
		}
		
		
		//The player input follower - this is the code behind the lid moving from pos to pos
		if (followPlayerInput)
		{
			float distance = Input.mousePosition.y - startTouchpos.y;
			
			//Distance shouldn't be negative
			if (distance < 0)
				distance = 0;
			
			// With a hidden distance of 240 px and the finger 120 px above the touch point, the
			// lid sits halfway along the path. Dragging down keeps it at the start.
			float percent = distance / hiddenDistanceForLidInPos;
			
			//Percent shouldn't be bigger than 1 - because lid will fly away
			if (percent > 1)
				percent = 1;
			
			bezierPath.orientToPath = false;
			bezierPath.place (myTransform, percent);
			myTransform.localRotation = Quaternion.identity;
			
			//Stop if at the end of path
			if (parcelBoxContentManager.filboxSceneManager.isBucketFull && bezierPath.pts [bezierPath.pts.Length - 1] == myTransform.position)
			{
				animation.enabled = false;
				CancelInvoke("GetAttantion");
				followPlayerInput = false;
				// Disabling the collider blocks further drags once the lid is placed.
				collider.enabled = false;
				canRequestAttention = false;
				inPosition = true;
				
				LeanTweenParams param1 = new LeanTweenParams ();
				param1.easeType = LeanTweenType.easeOutBounce;
				LeanTween.scale (gameObject, boxScale, boxRescaleTime, param1.ToHash ());					
				LeanTweenParams param = new LeanTweenParams ();
				param.onCompleteTarget = gameObject;
				// LeanTween calls LidInPlace by name when the move ends, so the method must keep
				// that name.
				param.onComplete = "LidInPlace";
				myTransform.localRotation = Quaternion.identity;
				LeanTween.move (gameObject, targetPosOnTop.position, repositionTime, param.ToHash ());
				checkDistance = false;
			}
		}
	}
}
