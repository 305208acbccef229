using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One state of an animal on the map. The AnimalStateMachine starts it, runs it each frame and, when it sends
/// its finish event, goes on to its nextState.
/// </summary>
public class AnimalState : MonoBehaviour
{
	public delegate void AnimalStateEvent(AnimalState state);

	public static void DoNothing(){}

	public static IEnumerator DoNothingCoroutine(){yield break;}

	/// <summary>
	/// Raised when the state is over (a field: some states raise it themselves).
	/// </summary>
	public AnimalStateEvent OnStateFinish;

	/// <summary>
	/// The state the machine goes to when this one finishes.
	/// </summary>
	public AnimalState nextState;

	/// <summary>
	/// Runs when the state starts.
	/// </summary>
	public Func<IEnumerator> EnterState = DoNothingCoroutine;

	public Action DoUpdate = DoNothing;
	public Action DoFixedUpdate = DoNothing;
	public Action DoLateUpdate = DoNothing;

	protected const float FadeLenght = 0.2f;

	protected virtual void Awake()
	{
	}

	public void StartState()
	{
		StartCoroutine(EnterState());
	}

	public virtual void InterruptState()
	{
		StopAllCoroutines();
		CancelInvoke();
	}

	public virtual void PauseAnimations()
	{
	}

	public virtual void PlayAnimations()
	{
	}

	public virtual void WaveAtPanda()
	{
	}

	public virtual void StopWaveAtPanda()
	{
	}

	/// <summary>
	/// Plays a sequence and waits until it has run out.
	/// </summary>
	protected IEnumerator PlayAnimationSequence(AnimationSequence sequence)
	{
		sequence.PlaySequence();
		while (sequence.isRunning)
			yield return null;
	}

	protected void SendStateFinishEvent()
	{
		if (OnStateFinish != null)
			OnStateFinish(this);
	}
}
