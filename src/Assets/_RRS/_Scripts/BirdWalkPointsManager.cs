/*
 * Hands out random walk points taken from this object's descendant transforms. The list is built
 * lazily on the first request, so no setup call is needed, and it is passed to
 * RandomList<Transform>, whose GetAny supplies the pick.
 */
using UnityEngine;
using System.Collections.Generic;

public class BirdWalkPointsManager : MonoBehaviour {

    private List<Transform> walkPoints;
    private bool initialized;
    private RandomList<Transform> randomPointsList;

    public Transform GetRandomWalkPoint() {
        if(!initialized) {
            Initialize();
        }
        Transform point = randomPointsList.GetAny();
        return point;
    }

    private void Initialize() {
        walkPoints = GetWalkPoints();
        randomPointsList = new RandomList<Transform>(walkPoints);
        initialized = true;
    }

    private List<Transform> GetWalkPoints() {
        Transform[] foundPoints = GetComponentsInChildren<Transform>();
        List<Transform> points = new List<Transform>(foundPoints);
        // GetComponentsInChildren includes this object's own Transform, so it is removed to leave
        // only the descendants as points.
        points.Remove(transform);
        return points;
    }
}
