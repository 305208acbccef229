using UnityEngine;

public static class AnimationHelper
{
    /// <summary>
    /// Sets the play speed of every state of the animation (0 freezes it).
    /// </summary>
    public static void SetPlaySpeed(Animation animation, float speed)
    {
        foreach (AnimationState state in animation)
        {
            state.speed = speed;
        }
    }

    /// <summary>
    /// Plays the animation from the given fraction (0..1) of its length.
    /// </summary>
    public static void SetToPercentageAndPlay(Animation animation, float percentage)
    {
        animation.Play();
        foreach (AnimationState state in animation)
        {
            state.time = percentage * state.length;
        }
    }
}
