/*
 * Monkey animal holding the model Animator and head and body LookObjects.
 */
using UnityEngine;

public class Monkey : PostmanAnimal {

	public Animator modelAnimator;
	public LookObject lookObjectHead;
	public LookObject lookObjectBody;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
