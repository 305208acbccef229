/*
 * A marker with no code; StampToStick's raycast checks for this component to detect Toto's mouth.
 */
using UnityEngine;

public class TotoMouth : MonoBehaviour 
{
}
