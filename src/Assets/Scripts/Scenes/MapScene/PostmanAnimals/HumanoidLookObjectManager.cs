/*
 * Disables the body and head LookObjects' own Unity callbacks and drives their Start and
 * LateUpdate by hand, always body before head.
 */
using UnityEngine;

public class HumanoidLookObjectManager : MonoBehaviour {

	public LookObject body;
	public LookObject head;

	private void Awake(){
		body.enabled = false;
		head.enabled = false;
	}

	private void Start(){
		body.ManualStart ();
		head.ManualStart ();
	}

	private void LateUpdate(){
		body.ManualLateUpdate ();
		head.ManualLateUpdate ();
	}
}
