/*
 * The snow starts at zero scale. SetupSnow pops it to full size, and ResizeSnowToZero tweens it
 * back down over scaleTime seconds.
 */
using UnityEngine;

public class BearShovelSnowManager : MonoBehaviour {

	public float scaleTime;

	Transform myTransform;

	void Start () {
		myTransform = transform;
		myTransform.localScale = Vector3.zero;
	}

	public void ResizeSnowToZero(){
		LeanTween.scale(gameObject, Vector3.zero, scaleTime);
	}

	public void SetupSnow(){
		myTransform.localScale = Vector3.one;
	}
}
