using UnityEngine;
using System.Collections;

/// <summary>
/// Script for leverage rotating related things
/// </summary>
public class FillBoxLeverageRotator : MonoBehaviour
{
	/// <summary>
	/// The instance. It's easier to access data this way.
	/// </summary>
	public static FillBoxLeverageRotator instance;
	
	/// <summary>
	/// The leverage max angle.
	/// </summary>
	public float maxAngle;
	
	/// <summary>
	/// The leverage min angle.
	/// </summary>
	public float minAngle;
	
	/// <summary>
	/// How tall the leverage can go up, based on the pixel length on screen.
	/// </summary>
	public float maxY;
	
	/// <summary>
	/// If player is currently holding the leverage = true.
	/// </summary>
	public bool isActive;
	
	/// <summary>
	/// How fast will leverage go back to default pos - wiggle by box full
	/// </summary>
	public float bumpTo0Speed;
	
	/// <summary>
	/// How many times will leverage go up and down to signal that a new empty box arrived
	/// </summary>
	public float leverageWiggleTimes;
	
	/// <summary>
	/// Max and min for wiggling,
	/// </summary>
	public float leverageWiggleSpeed;
	
	/// <summary>
	/// At what time interval should lever wiggle to steal kid's attention? (timer is set when player lets go of lever)
	/// </summary>
	public float wiggleAttentionTime;
	
	/// <summary>
	/// The start Y position of the panel
	/// </summary>
	private float startY;
	
	/// <summary>
	/// Storage for the percent to not free garbage memory.
	/// </summary>
	private float percent;
	
	/// <summary>
	/// Leverage will use this reference to not waste resourse
	/// </summary>
	Transform myTransform;
	
	/// <summary>
	/// Custom 3d class to send to other classes as reference
	/// </summary>
	private CustomVector3 customVector;
	
	/// <summary>
	/// Used to cound wiggle time
	/// </summary>
	float leverageTime;
	
	/// <summary>
	/// Used to know where the box is going, up or down?
	/// </summary>
	private bool isDown;
	
	/// <summary>
	/// Starts the scene. BUGFIX - onScenes with particle systems the game unityInput think that the input is beind taken from lever
	/// </summary>
	private bool sceneActive;
	
	/// <summary>
	/// Cleared for the whole of WiggleEffect so touches are ignored while the lever animates.
	/// ResetLeverage sets it back, because stopping the coroutine skips its last line.
	/// </summary>
	private bool canBeClicked = true;
	
	/// <summary>
	/// To invoke events that exx's other classes
	/// </summary>
	public event EventHandler OnTouchEvent, OnTouchFinishedEvent;
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start ()
	{
		// Set in Start, so FillBoxLeverageRotator.instance is null for any caller that runs before
		// this component has started.
		instance = this;
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
		// The release event is static, so letting go anywhere on screen ends a drag. It is removed
		// in OnDestroy because it outlives this object.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchEnd;
		myTransform = transform;
		customVector = new CustomVector3(0, 0, 0);
	}
	
	void OnDestroy()
	{
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchEnd;
	}
	
	/// <summary>
	/// If player starts dragging the lever, set it to active, set start Y to it's' initial Y and stop any wiggleAnimations
	/// </summary>
	/// <param name='touch'>
	/// Touch.
	/// </param>
	public void OnTouch (UnityInputDetectorTouch touch)
	{
		if (!canBeClicked | !sceneActive)
			return;
		
		isActive = true;
		startY = touch.position.y;
		// Snapshot of the current angles so Update only rewrites z and keeps x and y as they were.
		customVector.Change(myTransform.localEulerAngles.x, myTransform.localEulerAngles.y, myTransform.localEulerAngles.z);
		// The attention timer is cancelled as soon as the lever is grabbed, so no wiggle starts
		// mid-drag.
		CancelInvoke("PlayWiggleEffect");
		StopAllCoroutines();
		
		if (OnTouchEvent != null)
			OnTouchEvent();
	}
	
	/// <summary>
	/// If player has released the lever, set it to inactive, explode all particle systems and wiggle lever as alert.
	/// </summary>
	/// <param name='touch'>
	/// Touch.
	/// </param>
	public void OnTouchEnd (UnityInputDetectorTouch touch)
	{
		if (isActive && sceneActive)
		{
			isActive = false;
			StopAllCoroutines();
			StartCoroutine(WiggleEffect());
			customVector.Change(myTransform.localEulerAngles.x, myTransform.localEulerAngles.y, myTransform.localEulerAngles.z);
			
			if (OnTouchFinishedEvent != null)
				OnTouchFinishedEvent();
			
			// Cancel before InvokeRepeating so repeated releases never stack several attention
			// timers. The method is looked up by name, so renaming PlayWiggleEffect needs this
			// string changed too.
			CancelInvoke("PlayWiggleEffect");
			InvokeRepeating("PlayWiggleEffect", wiggleAttentionTime, wiggleAttentionTime);
		} else if (!ParcelSceneFillBox.instance.boxIsFull && sceneActive)
		{
			CancelInvoke("PlayWiggleEffect");
			StopAllCoroutines();
			StartCoroutine(WiggleEffect());
			InvokeRepeating("PlayWiggleEffect", wiggleAttentionTime, wiggleAttentionTime);
		}
	}
	
	/// <summary>
	/// If player is currently holding the lever, check it's' rotation and change it based on input
	/// </summary>
	void Update ()
	{
		if (sceneActive && isActive)
			if (Input.touchCount > 0)
			{
				// Lever can go up and down based on the size of the screen
				// Middle screen - lever in the middle,
				// Bottom screen - lever at the bottom,
				// Top screen - lever at the top
				// Values inbetween are interpolated
				
				percent = Mathf.Abs(Input.touches[0].position.y - startY) / maxY;
				// Abs makes dragging up or down by the same distance give the same angle. With
				// maxY 200 and the finger 100 px from the touch point, percent is 0.5 and z is
				// half of maxAngle. Past 200 px it stays at maxAngle.
				if (percent > 1)
					percent = 1;
				else if (percent < 0)
					percent = 0;
				
				//Since it's wiggling from left to right and not going up, transform local eulyer angles sets Z to 1 - BUGFIX
				customVector.z = maxAngle * percent;
				// z is set from percent each frame rather than added to, so the lever follows the
				// finger without drift.
				myTransform.localRotation = Quaternion.Euler(customVector.GetVector());
			}
	}
	
	/// <summary>
	/// Checks weither the scene has ended, then make this class not active
	/// </summary>
	public void SceneEnded ()
	{
		// Touches stop being accepted before the closing wiggle, and the cancelled timer means no
		// further wiggles follow it.
		sceneActive = false;
		isActive = false;
		CancelInvoke("PlayWiggleEffect");
		StartCoroutine(WiggleEffect());
	}
	
	/// <summary>
	/// Tells its' instance in the scene class (ParcelSceneIntructorFillbox) that the scene is active and all is ready for kid to play
	/// </summary>
	public void SceneStart ()
	{
		sceneActive = true;
		// Guard keeps a second SceneStart from adding another repeating timer. A box that is
		// already full gets no attention wiggle.
		if (!ParcelSceneFillBox.instance.boxIsFull && !IsInvoking("PlayWiggleEffect"))
		{
			InvokeRepeating("PlayWiggleEffect", wiggleAttentionTime, wiggleAttentionTime);
		}
	}
	
	/// <summary>
	/// Starts WiggleAnimation
	/// </summary>
	void PlayWiggleEffect ()
	{
		StartCoroutine(WiggleEffect());
	}
	
	/// <summary>
	/// Wiggle Animation
	/// </summary>
	/// <returns>
	/// The effect.
	/// </returns>
	IEnumerator WiggleEffect ()
	{
		canBeClicked = false;
		leverageTime = 0;
		
		// Lowers lever to fit its' default rotation
		while (customVector.z > 0)
		{
			// MoveTowards never overshoots, so z lands exactly on 0 and the loop ends. It only
			// runs while z is positive.
			customVector = new CustomVector3(Vector3.MoveTowards(customVector.GetVector(), new Vector3(0, 0, 0), bumpTo0Speed * Time.deltaTime));
			myTransform.localRotation = Quaternion.Euler(customVector.GetVector());
			yield return null;	
		}
		
		// Each arrival at +5 or -5 degrees counts one swing. With leverageWiggleTimes 3 the lever
		// goes to +5, then -5, then +5, and stops.
		isDown = false;
		while (leverageTime != leverageWiggleTimes)
		{
			if (!isDown)
			{
				customVector = new CustomVector3(Vector3.MoveTowards(customVector.GetVector(), new Vector3(0, 0, 5), leverageWiggleSpeed * Time.deltaTime));
				myTransform.localRotation = Quaternion.Euler(customVector.GetVector());

				if (customVector.z >= 5)
				{
					isDown = true;
					leverageTime ++;
				}
			} else
			{
				customVector = new CustomVector3(Vector3.MoveTowards(customVector.GetVector(), new Vector3(0, 0, -5), leverageWiggleSpeed * Time.deltaTime));
				myTransform.localRotation = Quaternion.Euler(customVector.GetVector());
				
				if (customVector.z <= -5)
				{
					isDown = false;
					leverageTime ++;
				}
			}
			
			yield return null;
		}
		
		// Snap back to the rest rotation, since the last swing leaves the lever at plus or minus
		// 5.
		myTransform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
		
		canBeClicked = true;
	}
	
	/// <summary>
	/// Resets the leverage.
	/// </summary>
	public void ResetLeverage()
	{
		canBeClicked = true;
		// ResetLeverage can be called before Start has cached the transform.
		if (myTransform == null)
			myTransform = transform;
		myTransform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
		isActive = false;
		sceneActive = false;
		// Both the timer and the coroutines are stopped so no wiggle resumes after a reset.
		CancelInvoke("PlayWiggleEffect");
		StopAllCoroutines();
	}
	
	/// <summary>
	/// EventHandler.
	/// </summary>
	public delegate void EventHandler();
}
