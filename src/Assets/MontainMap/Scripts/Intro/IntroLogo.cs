/*
 * Animates the logo in chained steps, starting when Intro calls FlyOut after the panda throws the
 * paper. First the letter tweens from the hide pose to the show pose while scaling up from zero
 * and spinning. Half a second later the logo is written on by raising the shader's _Progress value
 * past 1 over writingTime. Half a second after that the stamp appears with a short scale pulse and
 * OnLogoAnimationFinish fires. The steps are linked by LeanTween's onComplete message and by
 * Invoke with method names, so renaming those methods silently breaks the chain.
 */
using UnityEngine;

public class IntroLogo : MonoBehaviour {
	
	public delegate void LogoHandler();
	public event LogoHandler OnLogoAnimationFinish; 
	
	[SerializeField]
	private tk2dSprite letter;
	[SerializeField]
	private tk2dSprite stamp;
	[SerializeField]
	private Renderer logo;
	[SerializeField]
	private float writingTime;
	
	[SerializeField]
	private Transform logoHidePosition;
	[SerializeField]
	private Transform logoShowPosition;
	[SerializeField]
	private float logoFlyTime;
	
	private bool writing;
	private float progress;
	
	// Use this for initialization
	void Start () 
	{
		letter.renderer.enabled = false;
		logo.renderer.enabled = false;
		stamp.renderer.enabled = false;
		// Zero scale at the hide pose is the starting state that FlyOut's tweens move away from.
		letter.transform.localScale = Vector3.zero;
		letter.transform.position = logoHidePosition.transform.position;
		letter.transform.rotation = logoHidePosition.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (writing)
		{
			Write();
		}
	}
	
	private void Write()
	{
		// Progress only advances while it is at or below 1, so the last value sent to the shader
		// can exceed 1 by one frame's step, and writing ends on the next frame.
		if (progress <= Constants.FloatOneValue)
		{
			progress += Time.deltaTime / writingTime;
			logo.material.SetFloat("_Progress", progress);
		}
		else
		{
			writing = false;
			Invoke("ShowStamp", Constants.FloatHalf);
		}
	}
	
	public void FlyOut () 
	{
		letter.renderer.enabled = true;
		
		float delay = Constants.FloatHalf;
		
		LeanTweenParams move = new LeanTweenParams();
		move.delay = delay;
		move.onComplete = "OnFlyOutFinish";
		move.onCompleteTarget = gameObject;
		move.easeType = LeanTweenType.easeOutQuad;
		
		LeanTween.move(letter.gameObject, logoShowPosition.position, logoFlyTime, move.ToHash());
		
		LeanTweenParams scale = new LeanTweenParams();
		scale.delay = delay;
		scale.easeType = LeanTweenType.easeOutQuad;
		
		LeanTween.scale(letter.gameObject, Vector3.one, logoFlyTime, scale.ToHash());
		
		LeanTweenParams rotate = new LeanTweenParams();
		rotate.delay = delay;
		rotate.easeType = LeanTweenType.easeOutQuad;
		
		// All three tweens share the same delay, duration and easing, so the move, scale and spin
		// run in step.
		LeanTween.rotateZ(letter.gameObject, 1432f, logoFlyTime, rotate.ToHash());

		Invoke("PlayLetterFlyOutSound", delay);
	}

	private void PlayLetterFlyOutSound()
	{
		SoundManager.Play("LetterFlyOut", string.Empty);
	}

	private void OnFlyOutFinish()
	{
		Invoke("WriteLogo", Constants.FloatHalf);
	}

	private void WriteLogo()
	{
		logo.renderer.enabled = true;
		writing = true;
		SoundManager.Play("LogoWriting", string.Empty);
		// Calling Write here sends the first _Progress step in the same frame the renderer is
		// enabled, instead of waiting for the next Update.
		Write();
	}

	private void ShowStamp()
	{
		stamp.renderer.enabled = true;

		// These LeanTween options repeat the stamp's scale tween ConstInt2 times with a once loop
		// type, giving the stamp its short pulse.
		object[] hashTable = new object[Constants.ConstInt4]
					{
						"repeat",
						Constants.ConstInt2,
						"loopType", 
						LeanTweenType.once
					};
		SoundManager.Play("LogoStamp", string.Empty);
		LeanTween.scale(stamp.gameObject,Vector3.one * Constants.ConstFloatOnePoint2, Constants.FloatPoint1, hashTable);
		
		// The event is raised as soon as the stamp tween starts, not when it ends; Intro enables
		// the start button in response.
		if (OnLogoAnimationFinish != null)
		{
			OnLogoAnimationFinish();
		}
	}
}
