/*
 * Makes this link chase nextLinkTransform by lerping toward it with factor speed times timer,
 * where timer grows toward 1 while the positions differ and shrinks toward 0 once they match.
 */
using UnityEngine;
using System.Collections;

public class ShadowLinkManager : MonoBehaviour 
{
	public ShadowLinkManager nextLinkManager;
	public Transform nextLinkTransform;
	public float delayTime;
	public float speed;
	public float minimumDistance;

	float timer;
	Vector3 myLastPosition;
	Transform myTransform;

	void Start()
	{
		myTransform = transform;
		StartCoroutine(LastPos());
	}

	void Update()
	{
		if(nextLinkManager != null)
		{
			transform.position = Vector3.Lerp(myTransform.position, nextLinkTransform.position, speed * timer);

			if(nextLinkTransform.position == myTransform.position)
				timer = Mathf.Clamp(timer-Time.deltaTime, 0, 1);
			else
				timer = Mathf.Clamp(timer+Time.deltaTime, 0, 1);
		}
	}

	/// <summary>
	/// Samples the local position every 0.1 s for as long as the object runs.
	/// </summary>
	IEnumerator LastPos()
	{
		while(true)
		{
			yield return new WaitForSeconds(.1f);
			myLastPosition = myTransform.localPosition;
		}
	}
}
