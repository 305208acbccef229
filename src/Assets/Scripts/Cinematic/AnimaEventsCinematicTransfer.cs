/*
 * Forwards each call to the same-named method on a Cinematic. When targetCinematic is unset, each
 * method takes the static Cinematic.cinematic instead and keeps it in the field for later calls.
 * If that is also null, the field stays null and the next call looks it up again.
 */
using UnityEngine;

public class AnimaEventsCinematicTransfer : MonoBehaviour {
	public Cinematic targetCinematic;

	public void OnAnimalTakeGiftFinished() {
		if(targetCinematic == null)
			targetCinematic = Cinematic.cinematic;
		
		targetCinematic.OnAnimalTakeGiftFinished();
	}

	public void TakeGiftFromBox() {
		if(targetCinematic == null)
			targetCinematic = Cinematic.cinematic;
		
		targetCinematic.TakeGiftFromBox();
	}

	public void RemoveBoxLid() {
		if(targetCinematic == null)
			targetCinematic = Cinematic.cinematic;
		
		targetCinematic.RemoveBoxLid();
	}
	
	public void OnAnimalReactionFinished() {
		if(targetCinematic == null)
			targetCinematic = Cinematic.cinematic;
		
		targetCinematic.OnAnimalReactionFinished();
	}

	public void OnAnimalPostcardTaken() {
		if(targetCinematic == null)
			targetCinematic = Cinematic.cinematic;
		
		targetCinematic.OnAnimalPostcardTaken();
	}

	public void OnAnimalStartedPose() {
		if(targetCinematic == null)
			targetCinematic = Cinematic.cinematic;
		
		targetCinematic.OnAnimalStartedPose();
	}

	public void TakeCareOfCard() {
		if(targetCinematic == null)
			targetCinematic = Cinematic.cinematic;
		
		targetCinematic.TakeCareOfCard();
	}

	public void AnimalInPoseAnimation() {
		if(targetCinematic == null)
		targetCinematic = Cinematic.cinematic;
		
		targetCinematic.AnimalInPoseAnimation();
	}

	public void AnimalBackFromPose() {
		if(targetCinematic == null)
		targetCinematic = Cinematic.cinematic;
		
		targetCinematic.AnimalBackFromPose();
	}
}
