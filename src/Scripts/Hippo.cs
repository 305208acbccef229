using UnityEngine;

public class Hippo : PostmanAnimal {

    public Animator hippoModelAnimator;
    public Animator hippoPathAnimator;
    
    public LookObject headLookObject;
    public LookObject bodyLookObject;

    void Start () {
	
	}
	
	void Update () {
	
	}
}
