/*
 * Exposes the sheep's model and path animators to its states.
 */
using UnityEngine;

public class Sheep : PostmanAnimal
{
	public Animator modelAnimator;
	public Animator pathAnimator;
}
