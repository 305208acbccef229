/*
 * A PostmanAnimal with a reference to its model's Animator, set in the inspector.
 */
using UnityEngine;

public class Bear : PostmanAnimal
{
	public Animator modelAnimator;
}
