/*
 * Shows and hides a parcel's shadow, either instantly or by scale tweens. shadowDisplayed makes
 * repeated Hide or Show calls do nothing.
 */
using UnityEngine;

public class ParcelShadow : MonoBehaviour {

    public bool shadowDisplayed { get; private set; }

    Renderer shadowRenderer;

    Vector3 originalScale = Vector3.zero;

    void Awake()
    {
        shadowRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        Initialize();

        originalScale = transform.localScale;
    }

    private void Initialize()
    {
        // The flag is forced true so the Hide guard passes and the renderer is actually disabled
        // at startup.
        shadowDisplayed = true;
        Hide(true);
    }

    public void Hide( bool instantly = true )
    {
        if (shadowDisplayed)
        {
            if (instantly)
            {
                shadowRenderer.enabled = false;
            }
            else
            {
                // The animated hide only tweens the scale to zero and leaves the renderer enabled;
                // Show re-enables it either way.
                LeanTween.scale(gameObject, Vector3.zero, 0.5f);
            }

            shadowDisplayed = false;
        }
    }

    public void Show( bool instantly = true )
    {
        if (!shadowDisplayed)
        {
            shadowRenderer.enabled = true;

            if (instantly)
            {
                transform.localScale = originalScale;
            }
            else
            {
                // Starting from zero scale lets the tween grow the shadow even after an instant
                // hide that left the scale at its original size.
                transform.localScale = Vector3.zero;
                LeanTween.scale(gameObject, originalScale, 0.3f);
            }

            shadowDisplayed = true;
        }
    }
}
