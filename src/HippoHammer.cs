using UnityEngine;

public class HippoHammer : MonoBehaviour 
{
	private Vector3 initialPosition;
	private Quaternion initialRotation;
	private Transform initialParent;
	private Transform myTransform;
	private Vector3 initialScale;

	private bool initialized;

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

	public void AttachTo(Transform newParent)
	{
		Initialize();

		myTransform.parent = newParent;
		myTransform.localPosition = Vector3.zero;
		myTransform.localRotation = Quaternion.identity;
	}

	public void Detach()
	{
		Initialize();
		
		myTransform.parent = initialParent;
		myTransform.localPosition = initialPosition;
		myTransform.localRotation = initialRotation;
		myTransform.localScale = initialScale;
	}
}
