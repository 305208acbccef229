/*
 * Each public method cross-fades birdAnimator to one named state, nearly always with a 0.2 s fade.
 */
using UnityEngine;

public class BearBirdCinematicManager : MonoBehaviour
{
	public Animator birdAnimator;
	
	public void BirdPlayIdle() {
		birdAnimator.CrossFade("standidle", 0.2f);
	}
	
	public void BirdPlayHappyGift() {
		birdAnimator.CrossFade("happyGift", 0.2f);
	}

	public void BirdPlayHoldGiftIdle() {
		birdAnimator.CrossFade("holdGiftIdle", 0.2f);
	}

	public void BirdPlayHoldGiftIdle2() {
		// Same holdGiftIdle state as BirdPlayHoldGiftIdle, but with zero fade it switches
		// instantly.
		birdAnimator.CrossFade("holdGiftIdle", 0f);
	}

	public void BirdPlayHoldOutBox() {
		birdAnimator.CrossFade("holdOutBox", 0.2f);
	}

	public void BirdPlayRocketGift() {
		birdAnimator.CrossFade("rocketGift", 0.2f);
	}

	public void BirdPlayShowCard() {
		birdAnimator.CrossFade("showCard", 0.2f);
	}

	public void BirdPlayShowCardIdle() {
		birdAnimator.CrossFade("showCardIdle", 0.2f);
	}

	public void BirdPlayShowCardToIdle() {
		birdAnimator.CrossFade("showCardToIdle", 0.2f);
	}

	public void BirdPlayTakeCard() {
		birdAnimator.CrossFade("takeCard", 0.2f);
	}

	public void BirdPlayTakeGift() {
		birdAnimator.CrossFade("takeGift", 0.2f);
	}

	public void BirdPlayWaveGoodbye() {
		birdAnimator.CrossFade("waveGoodbye", 0.2f);
	}

	public void BirdPlayWaveGoodbyeCard() {
		birdAnimator.CrossFade("waveGoodbyeCard", 0.2f);
	}

	public void BirdPlayWaveGoodbyeGift() {
		birdAnimator.CrossFade("waveGoodbyeGift", 0.2f);
	}
}
