using UnityEngine;

/// <summary>
/// Caches the Animator on the same GameObject at Start.
/// </summary>
public class CatMouse : MonoBehaviour
{
    Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
