/*
 * Rings a bell after a set number of activations. Each ActivateObject made outside a ring counts
 * once, and when the count equals pandaTresspassRequiredToRing the counter resets. A coroutine
 * then swings the object back and forth with LeanTween, plays the bell sound through SoundManager,
 * and returns the object to its starting angles. isRinging is set for the whole coroutine and
 * blocks counting meanwhile.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class TowerBellManager : ActivableObject {
	
    public float defaultVolume;
	public int numberOfBellRingsEachTime;
    public float lenghtOfTheBellSound;
	public float pandaTresspassRequiredToRing;

	private Transform myTransform;
	private Vector3 defaultEulerAnglesForThisTransform;
    private float bellRotationDuration;
	private int currentPandaTresspasCount;
	private bool isRinging;
	private float offsetForScreenPos = 0.05f;

    #region MonoBehaviour Methods
    public void Start () {
		base.Start ();
        myTransform = base.transform;
        defaultEulerAnglesForThisTransform = myTransform.localEulerAngles;
        // Each swing takes half the sound length, so a 2 second sound gives 1 second swings.
        bellRotationDuration = lenghtOfTheBellSound / 2;
    }
	#endregion

	#region Overrides
	public override void ActivateObject ()
	{
		base.ActivateObject ();
		if (isRinging)
			return;

		currentPandaTresspasCount++;
		if (currentPandaTresspasCount == pandaTresspassRequiredToRing) {
			PlaySoundAndRotateBell(numberOfBellRingsEachTime);
			currentPandaTresspasCount = 0;
		}
	}
	#endregion

	private void PlaySoundOnce() {
        SoundManager.Play ("BellSound", "BellSoundDictionary", defaultVolume, false, 0f, 1f);
	}

    private void CancelRotation() {
        LeanTween.cancel (gameObject);
        StopAllCoroutines ();
    }

#region Implemented Methods
    void StopPlayingSound() {
        SoundManager.Stop ("BellSound", "BellSoundDictionary", 1f);
    }
    #endregion

    void CancelAllFunctions ()
    {
        CancelRotation ();
        StopPlayingSound ();
    }

    public void PlaySoundAndRotateBell(int rotationRepetitions) {
        // Any running tween and coroutine on this object are cancelled and the sound is stopped
        // first, so a new ring does not overlap an old one.
        CancelAllFunctions ();
        StartCoroutine (PlaySoundAndRotateBellCoroutine (rotationRepetitions));
    }

	public IEnumerator PlaySoundAndRotateBellCoroutine(int rotationTimes) {
		isRinging = true;
		// There are two swings, out and back, per repetition: 3 repetitions give 6 loop passes,
		// alternating -40 and +40 degrees on x from the stored default.
		float loopLength = rotationTimes * 2;

		bool rotate = true;
		bool playSound = true;
		for (int i = 0; i < loopLength; i++) 
		{
            if(rotate) {
                playSound = true;
                LeanTween.rotateLocal (
                    gameObject,
                    new Vector3(defaultEulerAnglesForThisTransform.x - 40, defaultEulerAnglesForThisTransform.y, defaultEulerAnglesForThisTransform.z),
                    bellRotationDuration,
                    new Hashtable ()
                );
            }
            else
            {
                LeanTween.rotateLocal (
                    gameObject,
                    new Vector3 (defaultEulerAnglesForThisTransform.x + 40, defaultEulerAnglesForThisTransform.y, defaultEulerAnglesForThisTransform.z),
                    bellRotationDuration,
                    new Hashtable ()
                );
            }
			yield return new WaitForSeconds (bellRotationDuration);
            // playSound is set only on swing-out passes and cleared after playing, so the sound
            // plays once per repetition, after each swing out finishes.
            if (playSound) {
                PlaySoundOnce ();
                playSound = false;
            }
            rotate = !rotate;
        }			
            LeanTween.rotateLocal (
			gameObject, 
			defaultEulerAnglesForThisTransform, 
            bellRotationDuration,
			new Hashtable ()
			);
        yield return new WaitForSeconds (bellRotationDuration);
		isRinging = false;
	}
}
