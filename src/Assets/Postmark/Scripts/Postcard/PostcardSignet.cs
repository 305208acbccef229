/*
 * A stamp tool on the drawing table. It slides in from its hide position and, once there,
 * remembers that spot as its rest pose. Dragging it through the Drag component raises
 * OnSignetSelect, enables the Drag colliders and tilts it. On release, a ray from drawingCamera
 * looks for a DrawAreaCollider; if one is hit, the PostcardCanvas under it gets a stamp at the hit
 * point. In every case it tweens back to the rest pose and turns its own collider on again when
 * the move ends.
 */
using UnityEngine;

public class PostcardSignet : MonoBehaviour {

	public Transform palceHolder;
	public Texture2D stamp;
	
	Drag drag;
	public Camera drawingCamera;
	public Camera tableCamera;
	
	PostcardCanvas canvas;
	RaycastHit rayCastHit;
	
	public delegate void OnSignetSelectHandler(PostcardSignet signet);
	
	public event OnSignetSelectHandler OnSignetSelect;
	
	Vector3 originPos;
	Vector3 originRotation;
	/// <summary>
	/// Position at Start; SlideOutScreen and Reset return the signet here.
	/// </summary>
	Vector3 hidePosition;
	
	// Use this for initialization
	void Awake () {
		// Fetched in Awake so that Start can subscribe to its events.
		drag = GetComponent<Drag>();
	}
	void Start () {
		drag.OnDragEnd += OnDragEnd;
		drag.OnDragStart += OnDragStart;
		hidePosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDragStart(Drag drag){
		OnSignetSelect(this);
		TriggerDragCollider(true);
		PickSignet();
	}
	
	void OnDragEnd(Drag drag){
		TriggerDragCollider(false);
		if(IsSignetAboveCanvas()){
			// The collider stays off until OnPutBack, so the signet cannot be grabbed while it
			// returns.
			TriggerSignetCollider(false);
			SoundManager.PlayWithInspectorVolume("StampOnDraw");
			canvas.PutStamp(this, rayCastHit.point);
		}
		PutBack();
	}
	
	bool IsSignetAboveCanvas(){
		bool returnVal = false;
		// The ray passes through the signet's own screen point, so the test follows the object and
		// not the finger.
		Ray ray = drawingCamera.ScreenPointToRay(drawingCamera.WorldToScreenPoint(transform.position));
		RaycastHit[] hits = Physics.RaycastAll(ray);
		// RaycastAll returns hits in no set order, so the first DrawAreaCollider found is the one
		// used.
		foreach (RaycastHit hit in hits){
			DrawAreaCollider drawAreaCollider = hit.transform.GetComponent<DrawAreaCollider>();
			if(drawAreaCollider != null){
				canvas = drawAreaCollider.GetComponentInChildren<PostcardCanvas>();
				rayCastHit = hit;
				returnVal = true;
				return returnVal;
			}
		}

		return returnVal;
	}
	
	void PutBack(){
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.onComplete = "OnPutBack";
		tweenParams.onCompleteTarget = gameObject;
		tweenParams.time = 0.5f;
		// originPos is set only by OnSlideInScreenDone; until a slide-in has finished it keeps its
		// default zero vector.
		tweenParams.position = originPos;
		iTween.MoveTo(gameObject, tweenParams.ToHash());
		
		LeanTweenParams tween = new LeanTweenParams();
		LeanTween.rotateLocal(gameObject, originRotation, 0.5f, tween.ToHash());
	}
	
	void OnPutBack(){
		TriggerSignetCollider(true);
	}
	
	void TriggerSignetCollider(bool trigger){
		collider.enabled = trigger;
	}
	
	void TriggerDragCollider(bool trigger){
		foreach (Collider c in drag.colliders){
			c.enabled = trigger;
		}
	}
	
	void PickSignet(){
		LeanTweenParams tween = new LeanTweenParams();
		LeanTween.rotateLocal(gameObject, new Vector3(294f, 55f, 293f), 0.2f, tween.ToHash());
	}
	
	public void SlideInScreen(){
		iTweenParams tweenParams  = new iTweenParams();
		// Target is 0.9 units along negative x from wherever the signet is now.
		tweenParams.position = new Vector3( transform.position.x - 0.9f
		                                  , transform.position.y
		                                  , transform.position.z);
		tweenParams.time = 0.3f;
		tweenParams.onComplete = "OnSlideInScreenDone";
		tweenParams.onCompleteTarget = gameObject;
		tweenParams.easeType = iTween.EaseType.easeOutQuad;
		iTween.MoveTo(gameObject, tweenParams.ToHash());
	}
	
	public void SlideOutScreen(){
		iTweenParams tweenParams  = new iTweenParams();
		tweenParams.position = hidePosition;
		tweenParams.time = 0.3f;
		tweenParams.easeType = iTween.EaseType.easeOutQuad;
		iTween.MoveTo(gameObject, tweenParams.ToHash());
	}
	
	void OnSlideInScreenDone(){
		originPos = transform.position;
		originRotation = transform.localRotation.eulerAngles;
	}
	
	public void Reset(){
		transform.position = hidePosition;
		TriggerSignetCollider(true);
	}
	
	public void TriggerCollider(bool trigger){
		collider.enabled = trigger;
	}
}
