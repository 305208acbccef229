/*
 * Builds a bare Animator with a half-second looping Idle state and a one-second Jump state,
 * attaches an AnimationSequence to it and checks how queued actions hand over. Jump raises
 * OnAnimationSequenceEvent with OnJumpFinished at its end. Each test queues actions, calls
 * PlaySequence, steps time and reads the current animation name and isRunning.
 */
using Host;
using UnityEngine;
using Xunit;

/// The shared animation layer the animals rest on: once actions end on their end event, looping ones on their
/// duration or repeat count; pause holds a looping action's time.
public class AnimationSequenceTests
{
	static AnimationSequence Sequence(Player player)
	{
		GameObject go = new GameObject("Model");
		Animator animator = go.AddComponent<Animator>();
		animator.AddState("Idle", 0.5f, true);
		// This end event is what a once action queued with the name OnJumpFinished waits for.
		animator.AddState("Jump", 1f).Event(1f, "OnAnimationSequenceEvent", "OnJumpFinished");
		AnimationSequence sequence = go.AddComponent<AnimationSequence>();
		sequence.Initialize(animator);
		return sequence;
	}

	[Fact]
	public void OnceActionEndsOnItsEventThenTheLoopOnItsDuration()
	{
		Player player = new Player();
		AnimationSequence sequence = Sequence(player);
		sequence.AddOnceAnimation("Jump", "OnJumpFinished");
		// The second argument, 2, is the loop's duration: Jump ends at 1 s, so the sequence should
		// stop at about 3 s, which is checked at 3.2 s.
		sequence.AddLoopingAnimation("Idle", 0.1f, 2f);
		sequence.PlaySequence();

		player.Wait(0.5f);
		Assert.Equal("Jump", sequence.GetCurrentAnimationName());
		player.Wait(0.6f);
		Assert.Equal("Idle", sequence.GetCurrentAnimationName());
		Assert.True(sequence.isRunning);
		player.Wait(2.1f);
		Assert.False(sequence.isRunning);
	}

	[Fact]
	public void LoopingByRepeatsAndPausedTimeDoesNotCount()
	{
		Player player = new Player();
		AnimationSequence sequence = Sequence(player);
		// Two repeats of the 0.5 s Idle: still running at 0.9 s and done by 1.1 s.
		sequence.AddLoopingAnimation("Idle", repeats: 2);
		sequence.PlaySequence();
		player.Wait(0.9f);
		Assert.True(sequence.isRunning);
		player.Wait(0.2f);
		Assert.False(sequence.isRunning);

		sequence.AddLoopingAnimation("Idle", 0f, 1f);
		sequence.PlaySequence();
		// Paused straight after starting, the 1 s loop stays running through 1.5 s of paused time,
		// then ends within 1.1 s of Resume.
		sequence.Pause();
		player.Wait(1.5f);
		Assert.True(sequence.isRunning);
		sequence.Resume();
		player.Wait(1.1f);
		Assert.False(sequence.isRunning);
	}

	[Fact]
	public void AnActionForcedAsideNoLongerMovesTheSequenceOn()
	{
		Player player = new Player();
		AnimationSequence sequence = Sequence(player);
		sequence.AddLoopingAnimation("Idle", 0.1f, 1f);
		sequence.AddOnceAnimation("Jump", "OnJumpFinished");
		sequence.AddLoopingAnimation("Idle", 0.1f, 2f);
		sequence.PlaySequence();
		player.Wait(0.5f);
		// The first loop is forced aside at 0.5 s, so Jump runs from 0.5 s to 1.5 s and the last
		// loop ends near 3.5 s. Jump still playing at 1.2 s shows the discarded loop's own 1 s
		// timer did not move the sequence on.
		sequence.ForceToPlayNextAction();

		player.Wait(0.7f);
		Assert.Equal("Jump", sequence.GetCurrentAnimationName());
		player.Wait(0.5f);
		Assert.Equal("Idle", sequence.GetCurrentAnimationName());
		player.Wait(1.6f);
		Assert.True(sequence.isRunning);
		player.Wait(0.4f);
		Assert.False(sequence.isRunning);
	}
}
