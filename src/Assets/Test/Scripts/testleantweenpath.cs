/*
 * Moves this object along the assigned path on start and logs when the path finishes.
 */
using UnityEngine;

public class testleantweenpath : MonoBehaviour {

	public LeanTweenPath leenTweenPath;

	void Start () {
		CustomLeanTweenPath.move(gameObject, leenTweenPath, 1f, 0.1f, 0.9f, "PathOver", gameObject);
	}

	void PathOver() {
		Debug.Log("Path over");
	}

	void Update () {
	
	}
}
