/*
 * Removes a fruit by tweening its scale to zero over half a second, then destroys the GameObject
 * from the tween's completion callback.
 */
using UnityEngine;

public class DroppedFruit : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}

    public void DestroyFruit () {
        LeanTweenParams t = new LeanTweenParams ();
        t.onCompleteTarget = gameObject;
        t.onComplete = "OnTweenComplete";
        LeanTween.scale (gameObject, Vector3.zero, 0.5f, t.ToHash ());
    }

    void OnTweenComplete () {
        GameObject.Destroy (gameObject);
    }
}
