using UnityEngine;

#pragma warning disable 414
/// <summary>
/// Carries no state or behaviour of its own; every method here is empty.
/// </summary>
public class BirdWalkPoint : MonoBehaviour {
    public BirdWalkPoint() : base() {

    }

	// Use this for initialization
	void Start () {	
	}
		
	// Update is called once per frame
	void Update () {
	}
}
#pragma warning restore 414
