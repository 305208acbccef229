using UnityEngine;
using System.Collections;

public class HippoShovel : MonoBehaviour 
{
	public GameObject sandPrefab;
	public Transform sandAttachPoint;
	public ParticleSystem sandParticle;

	private Vector3 initialPosition;
	private Quaternion initialRotation;
	private Transform initialParent;
	private Transform myTransform;
	private Vector3 initialScale;

	private GameObject newSand;

	private bool initialized;

	public void AttachTo(Transform newParent)
	{
		Initialize();

		myTransform.parent = newParent;
		LeanTween.moveLocal(this.gameObject, Vector3.zero, 0.5f);
	}

	private void Initialize()
	{
		if (!initialized)
		{
			myTransform = transform;
			initialPosition = myTransform.localPosition;
			initialParent = myTransform.parent;
			initialRotation = myTransform.localRotation;
			initialScale = myTransform.localScale;
			initialized = true;
		}
	}

	public void Detach()
	{
		Initialize();

		myTransform.parent = initialParent;
		LeanTween.moveLocal(this.gameObject, initialPosition, 0.5f);
		LeanTween.rotateLocal(this.gameObject, initialRotation.eulerAngles, 0.5f, new System.Collections.Hashtable());
		LeanTween.scale(this.gameObject, initialScale, 0.5f);
	}

	public void Reset()
	{
		Initialize();

		myTransform.parent = initialParent;
		myTransform.localPosition = initialPosition;
		myTransform.localRotation = initialRotation;
		myTransform.localScale = initialScale;
	}

	public void TakeSand()
	{

	}

	public void ReleaseSand()
	{
		sandParticle.Play();
	}
}
