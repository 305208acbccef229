/*
 * Cross-fades this object's Animator to "wayone" or "waytwo" at random. OnWayOneFinish or
 * OnWayTwoFinish then raises OnStateFinish.
 */
using UnityEngine;
using System.Collections;

public class MonkeyStateOne : AnimalState {

	private Animator activityAnimation;

	// Use this for initialization
	void Start () {
		activityAnimation = GetComponent<Animator> ();
		// EnterState is assigned in Start, not Awake.
		EnterState = StartEnter;
	}

	private IEnumerator StartEnter(){
		StartCoroutine (ChooseWay ());
		yield return null;
	}

	private IEnumerator ChooseWay(){
		// Int Random.Range(0, 2) yields 0 or 1. A result of 1 selects way one.
		int wayID = Random.Range (0, 2);
		if (wayID == 1) {
			StartCoroutine (SkateWayOne ());
		} else {
			StartCoroutine (SkateWayTwo ());
		}

		yield return null;
	}

	private void OnWayOneFinish(){
		Debug.Log ("Wayone Finish !!");
		FinishState ();
	}

	private void OnWayTwoFinish(){
		Debug.Log ("Way two Finish!!");
		FinishState ();
	}

	private void FinishState(){
		if (OnStateFinish != null) {
			OnStateFinish (this);
		}
	}

	private IEnumerator SkateWayOne(){
		activityAnimation.CrossFade ("wayone", 0.2f);
		yield return null;
	}

	private IEnumerator SkateWayTwo(){
		activityAnimation.CrossFade ("waytwo", 0.2f);
		yield return null;
	}


}
