/*
 * Marks an area with a MusicType: Start hides its renderers and makes its collider a trigger, so
 * MusicPlayer's OnTriggerEnter reads Type when it enters.
 */
using UnityEngine;

//just a support script for changing music
public class MusicTrigger : MonoBehaviour 
{
	[SerializeField]
	private MusicType type;
	public MusicType Type
	{
		get { return type;}
	}

	void Start()
	{
		foreach(Renderer render in GetComponentsInChildren<Renderer>())
		{
			render.enabled = false;
		}

		if(collider != null)
		{
			collider.isTrigger = true;
		}
	}

}
