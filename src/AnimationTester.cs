/*
 * Forwards values to the Animator's Steer, Bent and Inclination float parameters, with one method
 * for each parameter.
 */
using UnityEngine;

public class AnimationTester : MonoBehaviour {

    public Animator animator;

    public void Steer(float value)
    {
        animator.SetFloat("Steer", value);
    }

    public void Bend(float value)
    {
        animator.SetFloat("Bent", value);
    }

    public void Incline(float value)
    {
        animator.SetFloat("Inclination", value);
    }
}
