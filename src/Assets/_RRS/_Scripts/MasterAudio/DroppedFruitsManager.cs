/*
 * Keeps a single scene-wide record of dropped fruits, newest first, and caps it at MaxFruits by
 * shrinking away the oldest whenever a new one pushes the count over.
 */
using UnityEngine;
using System.Collections.Generic;

public class DroppedFruitsManager : MonoBehaviour {

    const int MaxFruits = 50;

    List<DroppedFruit> fruits;

    // Singleton
    public static DroppedFruitsManager droppedFruitsManager { get; private set; }

    void Awake () {
        if (droppedFruitsManager == null) {
            droppedFruitsManager = this;
        } else {
            // Destroys only this component, not its GameObject, so a second manager leaves the
            // first one as the singleton.
            Destroy (this);
        }
    }

    void OnDestroy () {
        if (droppedFruitsManager == this) {
            fruits.Clear ();
            droppedFruitsManager = null;
        }
    }

    void Start () {
        if (fruits == null) {
            fruits = new List<DroppedFruit> ();
        }
    }

    void Update () {
    }

    public void AddFruit (DroppedFruit fruit) {
        fruits.Insert (0, fruit);
        if (fruits.Count > MaxFruits) {
            DroppedFruit fruitToDestroy = fruits [fruits.Count - 1];
            fruits.RemoveAt (fruits.Count - 1);
            fruitToDestroy.DestroyFruit ();
        }
    }
}
