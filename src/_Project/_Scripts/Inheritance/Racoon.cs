/*
 * Holds the racoon's model and path animators and look objects for its states.
 */
using UnityEngine;

public class Racoon : PostmanAnimal 
{
	public Animator racoonModelAnimator;
	public Animator racoonPathAnimator;
	public LookObject headLookObject = null;
	public LookObject bodyLookObject = null;
	bool hasWaved = false;
	void Start()
	{

	}

	void Update()
	{

	}
}
