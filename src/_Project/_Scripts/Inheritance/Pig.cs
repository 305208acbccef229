/*
 * Gives the pig states read-only access to the pig's animators and look object, and turns the
 * model toward a target, or back to its local zero rotation, over half a second with iTween.
 */
using UnityEngine;

public class Pig : PostmanAnimal 
{	
	
	[SerializeField]
	Animator pigAnimator = null;
	[SerializeField]
	Animator gameBoyAnimator = null;
	[SerializeField]
	LookObject pigLookObject = null;
	[SerializeField]
	GameObject model;

    [HideInInspector]
    public bool paused;
	
	public Animator PigAnimator
	{
		get
		{
			return pigAnimator;
		}
	}
	
	public Animator GameBoyAnimator
	{
		get
		{
			return gameBoyAnimator;
		}
	}
	
	public LookObject PigLookObject
	{
		get
		{
			return pigLookObject;
		}
	}
	
	protected override void Start()
	{
		base.Start();
	}

    public void RotateTo(Transform target)
    {
        // LookAt is applied only to read the target angles; the old rotation is then restored so
        // iTween tweens from the current pose.
        Quaternion originalRotation = model.transform.rotation;
        model.transform.LookAt(target);
        Vector3 toRotation =  model.transform.eulerAngles;
        model.transform.rotation = originalRotation;
        iTween.RotateTo(model, toRotation, 0.5f);
    }

    public void RotateBack()
    {
        iTweenParams p = new iTweenParams();
        p.isLocal = true;
        p.rotation = Vector3.zero;
        p.time = 0.5f;
        iTween.RotateTo(model, p.ToHash());
    }
}
