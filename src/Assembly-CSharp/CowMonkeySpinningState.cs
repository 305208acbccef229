/*
 * Runs the spin scene the same way. Entry subscribes to OnSpinningDone and starts both characters,
 * and that event finishes the state. Interrupt unsubscribes and resets both characters, and
 * pausing also reaches the hippo-cat state machine.
 */
using System.Collections;

public class CowMonkeySpinningState : AnimalState {

	public CowTeacher cowTeacher;
	public BabyMonkey babyMonkey;
	public AnimalStateMachine hippoCatStateMachine;
	
	void Awake()
	{
		base.Awake();
		EnterState = CowMonkeySpin;
	}
	
	IEnumerator CowMonkeySpin()
	{
		cowTeacher.OnSpinningDone += HandleOnSpinningDone;
		cowTeacher.StartSpinning();
		babyMonkey.StartSpinning();
		yield return null;
	}
	
	void HandleOnSpinningDone ()
	{
		cowTeacher.OnSpinningDone -= HandleOnSpinningDone;
		SendStateFinishEvent();
	}
	
	public override void WaveAtPanda ()
	{
		base.WaveAtPanda ();
		cowTeacher.WaveAtPanda();
	}
	
	public override void InterruptState()
	{
		base.InterruptState();
		// Removing the handler here keeps a later entry from adding a second one.
		cowTeacher.OnSpinningDone -= HandleOnSpinningDone;
		cowTeacher.Interrupt();
		babyMonkey.Interrupt();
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
