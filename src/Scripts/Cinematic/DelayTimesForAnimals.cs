/*
 * Serializable group of cinematic delay values editable per animal. Fields without an initializer
 * start at 0.
 */
using UnityEngine;

[System.Serializable]
public class DelayTimesForAnimals {
	public float delayTimeForAnimalGoOut;
	public float delayTimeForWaving = 0.4f;
	public float delayTimeForGiftOrPostcard = 0.4f;
	public float delayTimeForGoodbyeWaving;
	public float delayTimeForSupriseHappy = 1f;
	public float delayTimeForBoxPostcardShow = 1f;
	public float delayTimeForAnimalComeToBox = 1f;
	public float delayTimeForCardPose;
}
