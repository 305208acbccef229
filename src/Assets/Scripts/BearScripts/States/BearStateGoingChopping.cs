/*
 * An empty state subclass with no behaviour of its own beyond AnimalState.
 */
using UnityEngine;

public class BearStateGoingChopping : AnimalState {
	
	void Start () {
	}
	
	void Update () {
	}
}
