/*
 * Component with empty Start and Update and no behaviour.
 */
using UnityEngine;

public class PositionInCinematic : MonoBehaviour {
    
	void Start ()
    {
	    
	}
	
	void Update ()
    {
	    
	}
}
