/*
 * Cross-fades this object's Animator to "standstill", waits three seconds, then raises
 * OnStateFinish with this state.
 */
using UnityEngine;
using System.Collections;

public class MonkeyStateTwo : AnimalState {
	private Animator activityAnimation;
	
	// Use this for initialization
	void Start () {
		activityAnimation = GetComponent<Animator> ();
		EnterState = StandStill;
	}
	
	private IEnumerator StandStill(){
		activityAnimation.CrossFade ("standstill", 0.2f);
		yield return new WaitForSeconds (3f);
		FinishState ();
	}
	
	private void FinishState(){
		if (OnStateFinish != null) {
			OnStateFinish (this);
		}
	}
}
