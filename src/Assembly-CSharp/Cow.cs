using UnityEngine;

/// <summary>
/// Adds nothing to PostmanAnimal; both handlers are empty.
/// </summary>
public class Cow : PostmanAnimal {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
