/*
 * Replaces this object's renderer material with the serialized map material, only when both exist.
 */
using UnityEngine;

public class ChangeMaterialForMap : MonoBehaviour
{
    [SerializeField]
    private Material materialForMap;

    public void ChangeMaterial()
    {
        if (renderer != null && materialForMap != null)
        {
            renderer.material = materialForMap;
        }
    }
}
