/*
 * Plays a full-screen fade through a child camera and this object's animation. FadeIn turns the
 * camera on and plays from the start. FadeOut resumes from the halfway point, and the exit event
 * turns the camera off again. Callers subscribe to OnFadeInDone or OnFadeOutDone to learn when
 * each half completes.
 */
using UnityEngine;
using System;

public class FadeScreen : MonoBehaviour
{
    public delegate void EventHandler();
    public EventHandler OnFadeInDone;
    public EventHandler OnFadeOutDone;

    Camera camera;

    void Awake()
    {
        camera = GetComponentInChildren<Camera>();
		
		camera.enabled = false;
    }


    public void FadeIn(float speed = 1.0f)
    {
        camera.enabled = true;
        AnimationHelper.SetToPercentageAndPlay(animation, 0);
        AnimationHelper.SetPlaySpeed(animation, speed);
    }

    public void FadeOut(float speed = 1.0f)
    {
        AnimationHelper.SetPlaySpeed(animation, speed);
        AnimationHelper.SetToPercentageAndPlay(animation, 0.5f);
    }

    // event assigned to anim
    void OnEnterAnimationEvent()
    {
        // The fade is frozen at speed zero only when someone listens, so the fade-in holds until
        // FadeOut resumes it.
        if (OnFadeInDone != null){
            AnimationHelper.SetPlaySpeed(animation, 0);
            OnFadeInDone();
        }
    }

    // event assigned to anim
    void OnExitAnimationEvent()
    {
        camera.enabled = false;
        if (OnFadeOutDone != null){
            AnimationHelper.SetPlaySpeed(animation, 0);
            OnFadeOutDone();
        }
    }
}
