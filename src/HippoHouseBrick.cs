using UnityEngine;

public class HippoHouseBrick : MonoBehaviour 
{
	public Transform placementPoint;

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

	public void AttachTo(Transform _parent)
	{
		Initialize();
		myTransform.parent = _parent;
	}

	public void Place()
	{
		Initialize();

		myTransform.parent = placementPoint;
		LeanTween.moveLocal(this.gameObject, Vector3.zero, 0.2f);
		myTransform.localRotation = Quaternion.identity;
	}

	public void Reset()
	{
		Initialize();

		myTransform.parent = initialParent;
		myTransform.localPosition = initialPosition;
		myTransform.localRotation = initialRotation;
		myTransform.localScale = initialScale;
	}
}
