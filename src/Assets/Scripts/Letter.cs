/*
 * A plain deliverable whose game object is kept across scene loads once it starts.
 */
using UnityEngine;

public class Letter : IDeliverable
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {

    }
}
