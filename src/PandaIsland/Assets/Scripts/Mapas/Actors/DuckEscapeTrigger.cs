/*
 * Tracks whether a collider tagged "Player" is inside this trigger and raises enter and exit
 * events for it. Init must be called before SetPosition, which uses the cached transform.
 */
using UnityEngine;

public class DuckEscapeTrigger : MonoBehaviour 
{
	public delegate void EscapeTriggerEvents ();
	public event EscapeTriggerEvents OnPandaEnterArea;
	public event EscapeTriggerEvents OnPandaExitArea;

	private Transform myTransform;
	private bool isPandaInside = false;

	public void Init()
	{
		myTransform = transform;
	}
	
	void OnTriggerEnter(Collider collider)  
	{
		if(collider.tag == "Player")
		{
			// Handlers run before isPandaInside is updated, so IsPandaInside still reports the old
			// value inside them.
			if(OnPandaEnterArea != null)
				OnPandaEnterArea();
			isPandaInside = true;
		}
	}

	void OnTriggerExit(Collider collider)  
	{
		if(collider.tag == "Player")
		{
			if(OnPandaExitArea != null)
				OnPandaExitArea();
			isPandaInside = false;
		}
	}

	public void SetPosition(Vector3 newPosition)
	{
		myTransform.position = newPosition;
	}

	public bool IsPandaInside()
	{
		return isPandaInside;
	}
}
