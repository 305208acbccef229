/*
 * Pig state that walks the pig back along a LeanTween path, rotates it over half a second to the
 * sit point's angles, and starts the sit animation. The state ends when OnSitDown is called.
 */
using UnityEngine;
using System.Collections;

public class PigStateWalkBack : PigAnimalState
{
	[SerializeField] Transform sitPosition = null;

	[SerializeField] LeanTweenPath backPath = null;

	[SerializeField] float backTime;
	
	protected override void Awake()
	{
		base.Awake();
		
		EnterState = WalkBack;
	}
	
	IEnumerator WalkBack()
	{
		start = true;
		
		// Yielding one frame delays the walk until after the state has been entered.
		yield return null;

        walking = true;
		
		pigAnimator.CrossFade("Walk", 0.1f, 0);
		
		LeanTweenParams p = new LeanTweenParams();
		p.onComplete = "OnWalkBackFinish";
		p.easeType = LeanTweenType.linear;
		p.orientToPath = true;
		
		LeanTween.move(gameObject, backPath.vec3, backTime, p.ToHash());
	}
	
	void OnWalkBackFinish()
	{
		TurnBack();
	}
	
	void TurnBack()
	{
        // Clearing walking here means a wave request during the turn and sit is ignored.
        walking = false;

		LeanTweenParams p = new LeanTweenParams();
		p.onComplete = "OnTurnBackFinish";
		p.easeType = LeanTweenType.linear;
		
		LeanTween.rotate(gameObject, sitPosition.eulerAngles, 0.5f, p.ToHash());
	}

	void OnTurnBackFinish()
	{
		pigAnimator.CrossFade("ToSit", 0.1f, 0);
	}
	
	 void OnSitDown()
	{
		start = false;
		SendStateFinishEvent();
	}

    public override void InterruptState()
    {
        StopAllCoroutines();
        LeanTween.cancel(gameObject);

        Reset();

        base.InterruptState();
    }
	
}
