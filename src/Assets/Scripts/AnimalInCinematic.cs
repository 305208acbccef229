using UnityEngine;

/// <summary>
/// The animal of the delivery cinematic, as IDeliverable names it, until the map's cinematic is in the build:
/// the real class (Assets/Scripts/Cinematic/AnimalInCinematic.cs) needs the map's Cinematic. Delete this file
/// when that one leaves the Compile Remove list.
/// </summary>
public class AnimalInCinematic : MonoBehaviour {
}
