/*
 * Shared crayon-and-signet toolset reached through a static instance. It slides the tools on or
 * off screen one at a time and turns their colliders on only after a slide-in ends. It also wires
 * the tools to a PostcardCanvas. Start must run first, since it collects the crayons from child
 * objects. A single isSliding flag is set and cleared by both slide coroutines.
 */
using UnityEngine;
using System.Collections;

public class DrawPostcardToolset : MonoBehaviour {

	Camera camera;
	PostcardCanvas canvas;
	DrawPostcardButton[] crayons;
	public PostcardSignet[] signets;
	bool isSliding = false;
	public int speed = 1;

	int frameInterval = 10;
	int signetFrameInterval = 10;

	public enum SlideDirection {
		IN,
		OUT
	}

	public delegate void NotifyChangePattern(Texture2D pattern);
	public event NotifyChangePattern OnChangeColor;
	public event NotifyChangePattern OnStartErase;

	public static DrawPostcardToolset drawPostcardToolset
	{
		get;
		set;
	}
	
	void Awake()
	{
		// A second instance removes only its own component and leaves the first registered;
		// OnDestroy clears the static only for the registered instance.
		if (drawPostcardToolset == null)
		{
			drawPostcardToolset = this;
		}
		else
		{
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		if (drawPostcardToolset == this)
		{
			drawPostcardToolset = null;
		}
	}
	
	// Use this for initialization
	void Start () {
		camera = GetComponent<Camera>();
		crayons = GetComponentsInChildren<DrawPostcardButton>();
	}

	public void SetButtonListener(PostcardCanvas canvas)
	{
		this.canvas = canvas;

		for(int i=0; i<crayons.Length; i++)
		{
			// Each crayon highlights itself here, and through canvas.Listen it also sets the paint
			// or eraser pattern; selecting a signet turns painting off.
			crayons[i].OnButtonTouched += SlideOutChosenCrayon;
			canvas.Listen(crayons[i]);
		}

		for(int i=0; i<signets.Length; i++)
		{
			signets[i].OnSignetSelect += OnSelectSignet;
		}
	}

	public void StartCrayonSlideInCoroutine()
	{
		// Slide-ins are started by name so Reset can stop them with StopCoroutine(string);
		// slide-outs are started from an enumerator and are not stopped there.
		StartCoroutine("SlideCrayons", SlideDirection.IN);
	}

	public void StartCrayonSlideOutCoroutine()
	{
		StartCoroutine(SlideCrayons(SlideDirection.OUT));
	}

	public void StartSignetSlideInCoroutine()
	{
		StartCoroutine("SlideSignets", SlideDirection.IN);
	}

	public void StartSignetSlideOutCoroutine()
	{
		StartCoroutine(SlideSignets(SlideDirection.OUT));
	}

	public IEnumerator SlideCrayons(SlideDirection dire)
	{
		isSliding = true;
		TriggerCrayonCollider(false);
		// One crayon moves per interval: with speed 1 the threshold is 10, so a crayon slides
		// every tenth frame, and i-- keeps the loop on the same crayon while the counter climbs.
		// frameInterval starts at 10, so the first crayon of the first run moves on frame one;
		// each run leaves the counter at 0, so later runs wait ten frames for their first crayon.
		for(int i=0; i<crayons.Length; i++)
		{
			frameInterval++;
			if(frameInterval >= Mathf.CeilToInt(10/speed))
			{
				frameInterval = 0;
				if(dire == SlideDirection.IN)
					crayons[i].SlideInScreen();
				else
					crayons[i].SlideOutScreen();
			}
			else
				i--;

			yield return null;
		}

		// Colliders stay off after a slide-out and come back on only after every crayon has slid
		// in.
		if(dire == SlideDirection.IN)
			TriggerCrayonCollider(true);
		isSliding = false;
	}

	public bool IsSliding()
	{
		return isSliding;
	}

	public IEnumerator SlideSignets(SlideDirection dire)
	{
		TriggerSignetCollider(false);
		isSliding = true;
		// Same pacing as SlideCrayons, with its own counter, signetFrameInterval.
		for(int i=0; i<signets.Length; i++)
		{
			signetFrameInterval++;
			if(signetFrameInterval >= Mathf.CeilToInt(10/speed))
			{
				signetFrameInterval = 0;
				if(dire == SlideDirection.IN)
					signets[i].SlideInScreen();
				else
					signets[i].SlideOutScreen();
			}
			else
				i--;
			yield return null;
		}

		if(dire == SlideDirection.IN)
			TriggerSignetCollider(true);
		isSliding = false;
	}

	void SlideOutChosenCrayon(ButtonBase button)
	{
		// Passing null, as OnSelectSignet does, matches no crayon, so every crayon gets
		// PutBackEffect.
		DrawPostcardButton b = button as DrawPostcardButton;
		for(int i=0; i<crayons.Length; i++)
		{
			if(crayons[i] == b)
			{
				crayons[i].ChosenEffect();
			}
			else
				crayons[i].PutBackEffect();
		}
	}

	void OnSelectSignet(PostcardSignet signet)
	{
		SlideOutChosenCrayon(null);
		canvas.DeactivePaint();
	}

	public void ActivateCamera()
	{
		camera.enabled = true;
	}

	public void DeactivateCamera()
	{
		camera.enabled = false;
	}

	public void TriggerCrayonCollider(bool trigger)
	{
		for(int i=0; i<crayons.Length; i++)
		{
			crayons[i].TriggerCollider(trigger);
		}
	}

	public void TriggerSignetCollider(bool trigger)
	{
		for(int i=0; i<signets.Length; i++)
		{
			signets[i].TriggerCollider(trigger);
		}
	}

	public void Reset()
	{
		// Stops only coroutines started by name (the slide-ins), then resets every crayon and
		// signet.
		StopCoroutine("SlideCrayons");
		StopCoroutine("SlideSignets");
		for(int i=0; i<crayons.Length; i++)
		{
			crayons[i].Reset();
		}
		for(int i=0; i<signets.Length; i++)
		{
			signets[i].Reset();
		}
	}
}
