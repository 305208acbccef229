/*
 * Keeps a single registered animal for the cinematic. The first instance stores itself, later
 * instances destroy their GameObject, and OnDestroy clears the static only for the registered one.
 * It places itself under a cinematic point using a child PositionInCinematic's local pose. It
 * chooses idle and wave clips from whether the current Cinematic holds a gift or a postcard.
 * Sounds come from a group named after animalType, and a gift is parented and tweened into the
 * hand.
 */
using UnityEngine;
using System.Collections;

public class AnimalInCinematic : MonoBehaviour {

    public static AnimalInCinematic animalInCinematic { get; private set; }
	public Animator animalAnimator;
	public AnimalType animalType;
	public Transform handTransform;
	
	public PositionInCinematic positionInCinematic { get; private set; }
	
	public Transform giftPositionTransform;
	
	Transform giftTransform;


	void Awake () {
		if(animalInCinematic == null) {
			animalInCinematic = this;
			// Read later by PlaceInCinematic; only the registered instance sets it.
			positionInCinematic = GetComponentInChildren<PositionInCinematic>();
		}		
		else
			Destroy(gameObject);
	}
	
	public void Setup() {
		PlayIdleAnimation();		
	}

	void OnDestroy() {
		if(animalInCinematic == this) {
			animalInCinematic = null;
		}
	}
	
	public void PlaceInCinematic(Transform cinematicPoint) {
		transform.parent = cinematicPoint;
		// The child marker's local pose is copied as this object's pose relative to
		// cinematicPoint. For example, a marker at local (0,1,0) places the animal one unit above
		// the point.
		transform.localPosition = positionInCinematic.transform.localPosition;
		transform.localRotation = positionInCinematic.transform.localRotation;
		transform.localScale = positionInCinematic.transform.localScale;
	}
	
	public void PlayIdleAnimation() {
		// With both flags true the gift branch wins, and with neither set the plain standidle
		// plays.
		if(!Cinematic.cinematic.hasPostcard && !Cinematic.cinematic.hasGift) {
			animalAnimator.CrossFade("standidle", 0.2f);
		} else if(Cinematic.cinematic.hasGift) {
			animalAnimator.CrossFade("holdGiftIdle2", 0.2f);
		} else  if(Cinematic.cinematic.hasPostcard) {
			animalAnimator.CrossFade("standIdleHoldCard", 0.2f);
		}
	}
	
	public void PlayerIdleGiftAnimation() {
		animalAnimator.CrossFade("holdGiftIdle2", 0.2f);
	}
	
	public void PlayWaveAnimation() {
		if(!Cinematic.cinematic.hasPostcard && !Cinematic.cinematic.hasGift) {
			animalAnimator.CrossFade("waveGoodbye", 0.2f);
			// The group name joins the enum value and a suffix, for example AnimalType.Sheep gives
			// SheepCinematicSounds.
			SoundManager.PlayWithInspectorVolume("hello", animalType + "CinematicSounds");
		} else if(Cinematic.cinematic.hasGift) {
			animalAnimator.CrossFade("waveGoodbyeGift", 0.2f);
			SoundManager.PlayWithInspectorVolume("bye", animalType + "CinematicSounds");
		} else  if(Cinematic.cinematic.hasPostcard) {
			animalAnimator.CrossFade("waveGoodbyeCard", 0.2f);
			SoundManager.PlayWithInspectorVolume("bye", animalType + "CinematicSounds");
		}
	}
	
	/// <summary>
	/// Returns to whichever idle matches the current gift or postcard state.
	/// </summary>
	public void OnWaveAnimationFinished() {
		PlayIdleAnimation();
	}

	
	#region Box
	
	public void PandaShowedBox() {
		animalAnimator.CrossFade("takeGift", 0.1f);
	}
	#endregion
	
	#region Card
	
	public void PandaShowedPostcard() {
		animalAnimator.CrossFade("takeCard", 0.1f);
	}
	
	#endregion
	
	#region animation timelines
	
	public void LookAtBox() {
		animalAnimator.CrossFade("holdOutBox", 0.2f);
	}

	
	public void PostcardTaken() {
	}
	
	#endregion
	
	#region Control all the animations
	
	public void PlayReaction(ReactionType reactionType) {

	}
	
	public void PlayerReactionCinematic(ReactionType reactionType) {
		// Eat and Happy have their own clips, and every other reaction plays rocketGift; only
		// Happy plays a sound.
		if(reactionType == ReactionType.Eat) {
			animalAnimator.CrossFade("eatGift", 0.2f);
		} else if(reactionType == ReactionType.Happy) {
			SoundManager.PlayWithInspectorVolume("happy", animalType + "CinematicSounds");
			animalAnimator.CrossFade("happyGift", 0.1f);
		} else {
			animalAnimator.CrossFade("rocketGift", 0.2f);
		}
	}
	
	public void PlayGoodbyeAnimation() {
	}
	
	
	public void AttachGiftToHand(ParcelGift gift) {
		giftTransform = gift.transform;
		// Parenting first makes the moveLocal and rotateLocal targets relative to the hand.
		giftTransform.parent = handTransform;
		
		LeanTweenParams tween = new LeanTweenParams();
		// With orientToPath off, the move tween leaves rotation to the separate rotateLocal tween.
		tween.orientToPath = false;
		
		// Position, rotation and scale come from the gift's own manager for the current animal
		// type. Position and rotation take 0.2 s, scale 0.3 s.
		LeanTween.moveLocal(gift.gameObject, gift.giftCinematicManager.GetGiftCinematicPos(Cinematic.cinematic.CurrentAnimalType), 0.2f, tween.ToHash());
		LeanTween.rotateLocal(gift.gameObject, gift.giftCinematicManager.GetGiftEulerAngles(Cinematic.cinematic.CurrentAnimalType), 0.2f, new Hashtable());
		
		
		LeanTween.scale(gift.gameObject, gift.giftCinematicManager.GetGiftScale(Cinematic.cinematic.CurrentAnimalType), 0.3f);
	}
	
	public void TurnOffAnimator() {
		animalAnimator.enabled = false;
	}
	
	public void PlayIdleCardAnimation() {
		animalAnimator.CrossFade("standIdleHoldCard", 0.2f);
	}
	
	public void PlayCardPoseAnimation() {
		animalAnimator.CrossFade("lookAtCardIdleAndpresentCard", 0.05f);
	}
	
	/// <summary>
	/// This group has no animal-type prefix, unlike the other sounds.
	/// </summary>
	void OnPlayShowCardSound() {
		SoundManager.PlayWithInspectorVolume("showCard", "CinematicSounds");
	}
	
	public void PlayCardPoseIdle() {
		animalAnimator.CrossFade("cardPoseIdle", 0.2f);
	}
	
	public void PlayCardPostToBackIdle() {
		animalAnimator.CrossFade("cardPoseToIdle", 0.2f);
	}
		
	#endregion
	
}
