/*
 * Lets the player paint on a postcard with the mouse. Start copies the card's texture and adds a
 * Painting3D. Each frame the left button is held, it draws, erases or does nothing, according to
 * the mode set by the last crayon or eraser button. A stroke begins only when the pointer is over
 * a PostcardCanvas collider and a stamp has been chosen. PutStamp maps a world point onto the
 * texture's texels to place a signet.
 */
using UnityEngine;

public class PostcardCanvas : MonoBehaviour {

	NativeTextureDrawer drawer;
	Painting3D painting;
	enum CrayonMode
	{
		none = 0,
		crayon,
		eraser
	}
	CrayonMode currentMode = CrayonMode.none;
	Texture2D originalTexture;
	public enum DrawMode
	{
		UseSignet = 0,
		UseCrayon,
		None,
	}

	UnityInputDetectorBehaviour inputDetector;
	Transform canvasLeftDownPoint;
	Transform canvasRightUpPoint;

	bool drawing = false;

	bool isMouseButtonDown = false;
	bool isMouseOnPostcardLastFrame = false;

	// Use this for initialization
	void Start () {
		// The original texture is kept for Clear, and painting goes to a writable ARGB32 copy made
		// from it.
		originalTexture = renderer.material.mainTexture as Texture2D;
		DuplicateOriginalTexture();
		painting = gameObject.AddComponent<Painting3D>();
		painting.modifyAlpha = true;
		// Restoring is what lets Erase bring back the pixels under the line.
		painting.enableRestoring = true;
		
		drawer = painting.GetComponent<NativeTextureDrawer>();

		// These two child markers give the world-space corners that PutStamp maps from.
		canvasLeftDownPoint = transform.FindChild("PaintingOrigin");
		canvasRightUpPoint = transform.FindChild("PaintingTop");
		
		// Para poder pintar
		collider.enabled = true;
	}

	// Update
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// On a new press that is already over the card, the pen is moved without drawing, so
			// the stroke does not join the previous one.
			if(isMouseOnPostcardLastFrame)
				painting.MoveTo(GetMouseWorldPosition());

			isMouseButtonDown = true;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			isMouseButtonDown = false;
		}

		if(isMouseButtonDown)
			TryPainting();
	}

	void TryPainting()
	{
		if(IsMouseOnPostcard())
		{
			// Entering the card counts only once a stamp is set; the first such entry also shows
			// the Next button.
			if(isMouseOnPostcardLastFrame == false)
			{
				if(painting.stamp != null)
				{
					painting.MoveTo(GetMouseWorldPosition());
					ShowNextButton();
					isMouseOnPostcardLastFrame = true;
				}
			}
		}
		else
		{
			isMouseOnPostcardLastFrame = false;
		}

		// At this point the flag means the pen is placed on the card for this frame.
		if(isMouseOnPostcardLastFrame)
		{
			if(currentMode == CrayonMode.crayon)
				Paint();
			else if(currentMode == CrayonMode.eraser)
				Erase();
		}

	}

	public void Listen(ButtonBase button)
	{
		// Expects a DrawPostcardButton; its isEraser flag decides which handler is attached.
		DrawPostcardButton db = button as DrawPostcardButton;
		// Si es borrar, a esto
		if(db.isEraser)
		{
			button.OnButtonTouched +=new ButtonBase.OnButtonTouchedDelegate(ActiveEraser);
		}
		else
		{
			button.OnButtonTouched +=new ButtonBase.OnButtonTouchedDelegate(ChangePattern);
		}
	}

	public void Clear()
	{
		renderer.material.mainTexture = originalTexture;
	}

	public void Dispose()
	{
		collider.enabled = false;
		Destroy(painting);
		Destroy(drawer);
		Destroy(this);
	}

	void ChangePattern(ButtonBase button)
	{
		DrawPostcardButton b = button as DrawPostcardButton;
		painting.stamp = b.pattern;
		if(currentMode != CrayonMode.crayon)
			currentMode = CrayonMode.crayon;
	}

	public void DeactivePaint()
	{
		currentMode = CrayonMode.none;
	}

	public void PutStamp(PostcardSignet signet,Vector3 putPosition)
	{
		// Linear map from world space to texels using the two markers. With origin y 0, top y 2
		// and a 512-pixel-high texture, a point at y 1 gives row 256; x is mapped the same way.
		float ypos = (originalTexture.height)*(putPosition.y-canvasLeftDownPoint.position.y) / (canvasRightUpPoint.position.y -canvasLeftDownPoint.position.y);

		float xpos = (originalTexture.width)*(putPosition.x-canvasLeftDownPoint.position.x) / (canvasRightUpPoint.position.x - canvasLeftDownPoint.position.x);
		
		Vector3 texelPos = new Vector3(xpos,ypos,0);

		painting.ImageAtTexel(signet.stamp, texelPos);
	}

	public void ShowNextButton()
	{
		InGameUIPostoffice.inGameUIPostoffice.ShowButton(UIButtonType.Next);
		InGameUIPostoffice.inGameUIPostoffice.ShowNextButtonHint();
	}

	void ActiveEraser(ButtonBase button)
	{
		DrawPostcardButton b = button as DrawPostcardButton;
		painting.stamp = b.pattern;
		if(currentMode != CrayonMode.eraser)
			currentMode = CrayonMode.eraser;	
	}

	void Paint()
	{
		painting.LineTo(GetMouseWorldPosition());
	}

	void Erase()
	{
		painting.RestoreLineTo(GetMouseWorldPosition());
	}

	void DuplicateOriginalTexture()
	{
		Texture2D tex = new Texture2D(originalTexture.width, originalTexture.height, TextureFormat.ARGB32, false);
		tex.SetPixels32(originalTexture.GetPixels32());
		tex.Apply(false, false);
		renderer.material.mainTexture = tex;
	}

	Vector3 GetMouseWorldPosition()
	{
		// Adding 1 to z puts the point one unit in front of the main camera.
		return Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 1));
	}

	bool IsMouseOnPostcard()
	{
		bool isMouseOnPostcard = false;
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// A hit on any object that carries a PostcardCanvas counts, not only this one.
		RaycastHit[] hits = Physics.RaycastAll(ray);
		
		foreach(RaycastHit hit in hits)
		{
			Transform trn = hit.transform;
			if(trn.GetComponent<PostcardCanvas>()!=null)
			{
				isMouseOnPostcard = true;
				break;
			}
		}
		
		return isMouseOnPostcard;
	}
}
