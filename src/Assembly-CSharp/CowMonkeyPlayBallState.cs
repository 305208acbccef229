/*
 * State that runs the ball game. On entry it subscribes to the cow's OnPlayBallDone, starts both
 * characters and finishes when that event fires. Interrupt, wave and pause calls are passed on to
 * the characters, and pausing also reaches the hippo-cat state machine.
 */
using System.Collections;

public class CowMonkeyPlayBallState : AnimalState {

	public CowTeacher cowTeacher;
	public BabyMonkey babyMonkey;
	public AnimalStateMachine hippoCatStateMachine;

	void Awake()
	{
		base.Awake();
		EnterState = CowMonkeyPlayBall;
	}

	IEnumerator CowMonkeyPlayBall()
	{
		// Subscribed before the start calls so the event can't be missed. It is removed in the
		// handler and on interrupt, so re-entering the state adds only one handler.
		cowTeacher.OnPlayBallDone += HandleOnPlayBallDone;
		cowTeacher.StartPlayBall();
		babyMonkey.StartPlayBall();
		yield return null;
	}

	void HandleOnPlayBallDone ()
	{
		cowTeacher.OnPlayBallDone -= HandleOnPlayBallDone;
		SendStateFinishEvent();
	}
	
	public override void InterruptState()
	{
		base.InterruptState();
		cowTeacher.OnPlayBallDone -= HandleOnPlayBallDone;
		cowTeacher.Interrupt();
		babyMonkey.Interrupt();
	}

	public override void WaveAtPanda ()
	{
		base.WaveAtPanda ();
		cowTeacher.WaveAtPanda();
	}

	public override void StopWaveAtPanda ()
	{
		base.StopWaveAtPanda ();
		cowTeacher.StopWaveAtPanda();
	}
	
	public override void PauseAnimations () {
		base.PauseAnimations();
		hippoCatStateMachine.PauseAnimations();
		cowTeacher.PauseAnimations();
		babyMonkey.PauseAnimations();
	}

	public override void PlayAnimations()
	{
		base.PlayAnimations();
		hippoCatStateMachine.PlayAnimations();
		cowTeacher.PlayAnimations();
		babyMonkey.PlayAnimations();
	}

}
