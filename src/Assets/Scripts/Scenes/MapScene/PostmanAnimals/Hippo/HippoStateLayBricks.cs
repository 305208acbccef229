/*
 * Hippo state that queues three one-shot brick animations, plays them as one sequence, and polls
 * isRunning each frame before finishing. currentBrickIndex walks the bricks array. TakeBrick
 * attaches the next brick to hippoHand and PlaceBrick places it. Every brick is reset at the start
 * and on interrupt.
 */
using UnityEngine;
using System.Collections;

public class HippoStateLayBricks : HippoAnimalState {

	public Transform hippoHand;
	public HippoHouseBrick[] bricks;
	private int currentBrickIndex;
	private HippoHouseBrick currentBrick;

	private void Awake(){
		base.Awake ();
		EnterState = LayBricks;
	}

	public override void InterruptState ()
	{
		base.InterruptState ();
		ResetBricks ();
	}

	private IEnumerator LayBricks(){
		canWave = false;
		// Restart from bricks[0] on each entry. More TakeBrick calls than bricks.Length would
		// throw an index error.
		currentBrickIndex = 0;
		ResetBricks ();
		hippoModelAnimationSequence.AddOnceAnimation ("placeBrick_loop_01" , "OnPlaceBrickFinished", 0f, 0);
		hippoModelAnimationSequence.AddOnceAnimation ("placeBrick_loop_02" , "OnPlaceBrickFinished", 0f, 0);
		hippoModelAnimationSequence.AddOnceAnimation ("placeBrick_loop_03" , "OnPlaceBrickFinished", 0f, 0);
		hippoModelAnimationSequence.PlaySequence ();

		while (hippoModelAnimationSequence.isRunning) {
			yield return null;
		}

		StopWaveAtPanda ();
		hasWaved = false;
		SendStateFinishEvent ();
	}

	private void TakeBrick(){
		currentBrick = bricks [currentBrickIndex];
		currentBrickIndex++;
		currentBrick.AttachTo (hippoHand);
	}

	private void PlaceBrick(){
		// Guards against PlaceBrick arriving before any TakeBrick has set a brick.
		if (currentBrick != null) {
			currentBrick.Place ();
		}
	}

	private void ResetBricks(){
		foreach (HippoHouseBrick brick in bricks) {
			brick.Reset ();
		}
	}
}
