/*
 * Holds the dog's animators, look objects and bone references, which DogAnimalState copies when it
 * wakes.
 */
using UnityEngine;

public class Dog : PostmanAnimal {
	public Animator dogModelAnimator;
  public Animator dogPathAnimator;

  public LookObject headLookObject;
  public LookObject bodyLookObject;

  public DogBone dogBone;
  public Transform dogBoneAttachPoint;

	void Start () {
	}

  void Update () {
  }

}
