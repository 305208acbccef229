/*
 * Inspector holder for the cat's animators, look objects, two mice and model transform, which
 * CatAnimalState copies in Awake.
 */
using UnityEngine;
using I2.Loc;
using Prime31.ZestKit;

public class Cat : PostmanAnimal
{
    public Animator catModelAnimator;
    public Animator catPathAnimator;
    public LookObject headLookObject;
    public LookObject bodyLookObject;
    public EscapingMouse mouse1;
    public EscapingMouse mouse2;
    public Transform catModel;

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
    }
}
