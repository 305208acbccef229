using UnityEngine;

/// <summary>
/// ElephantAnimalState.Awake reads the animator and look objects from these fields.
/// </summary>
public class Elephant : PostmanAnimal
{
	public Animator modelAnimator;
	public SweatController sweatController;
	public LookObject lookObjectHead;
	public LookObject lookObjectBody;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
