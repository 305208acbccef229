/*
 * Coroutine helpers that wait for legacy animation states or plain delays. WaitForAnimation counts
 * time itself from the state's starting time and speed. PlayAnimation restarts a state, steps that
 * wait by hand, and drops the state's weight to zero when it completes.
 */
using System.Collections;
using UnityEngine;

public class CoroutineHelper
{
    public IEnumerator WaitForAnimation(Animation animation, string name, float ratio)
    {
        
        AnimationState state = animation[name];
        return WaitForAnimation(state, ratio);
    }

    public static IEnumerator WaitForAnimation(AnimationState state, float ratio)
    {

        state.wrapMode = WrapMode.ClampForever;
        state.enabled = true;
        // A speed of zero is replaced by 1 so the loop can end; for example, with length 2, ratio
        // 0.5, time 0 and speed 1, the loop yields until about 1 second of frame time has gone by.
        state.speed = (state.speed == 0) ? 1 : state.speed;
        float time = state.time;
        while (time / state.length + float.Epsilon < ratio)
        {
            time += Time.deltaTime * state.speed;
            yield return null;
        }
    }

    public IEnumerator PlayAnimation(Animation animation, string name)
    {
        AnimationState state = animation[name];
        return PlayAnimation(state);
    }

    public static IEnumerator PlayAnimation(AnimationState state)
    {
        state.time = 0;
        state.weight = 1;
        state.speed = 1;
        state.enabled = true;
        IEnumerator wait = WaitForAnimation(state, 1.0f);
        while (wait.MoveNext())
        {
            yield return null;
        }
        state.weight = 0;
    }

    public static IEnumerator WaitForMecanimState(AnimatorStateInfo state)
    {   
        yield return new WaitForSeconds(state.length);
    }

    public static IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
    }

}
