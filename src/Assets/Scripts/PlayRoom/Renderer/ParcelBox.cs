/*
 * Controls one parcel box: placing it on a shelf, driving its Animator states, moving the lid,
 * showing a stamp, holding a gift for a cinematic and toggling its ParcelShadow. Awake caches the
 * child TransformOnShelf, which supplies the shelf scale. It also caches the lid's starting local
 * pose, which PutLidToBasicPos later restores.
 */
using UnityEngine;

public class ParcelBox : MonoBehaviour {

    public BoxType boxType;

    public Transform targetPosForLid;
    public Transform lidTransform;

    public Transform cinematicGiftTransform;

    public Stamp boxStamp;

    public Animator animator;

    public TransformOnShelf transformOnShelf { get; private set; }

    private Vector3 defaultPosForLid;
    private Quaternion defaultRotForLid;

    public ParcelShadow shadow;

    void Awake()
    {
        transformOnShelf = GetComponentInChildren<TransformOnShelf>();

        if(lidTransform != null)
        {
            defaultPosForLid = lidTransform.localPosition;
            defaultRotForLid = lidTransform.localRotation;
        }
    }

    public void PlaceOnShelf( Transform shelfPosition )
    {
        transform.parent = shelfPosition;
        transform.position = shelfPosition.transform.position;
        transform.rotation = shelfPosition.transform.rotation;
        // The shelf scale comes from the child TransformOnShelf, so that child must exist.
        transform.localScale = transformOnShelf.transform.localScale;
    }

    public void PlaySelectBoxAnimation()
    {
        if(animator != null)
        {
            animator.CrossFade("BoxSelected", 0.1f);
            // Selecting tweens the shadow out, and ShowBackShadow tweens it back 0.6 s later.
            // CancelShowShadowAfterAnimation drops that pending call.
            HideShadow(false);
            Invoke("ShowBackShadow", 0.6f);
        }
    }

    public void CancelShowShadowAfterAnimation()
    {
        CancelInvoke("ShowBackShadow");
    }

    private void ShowBackShadow()
    {
        ShowShadow(false);
    }

    public void PlayUnselectBoxAnimation()
    {
        if(animator != null)
        {
            animator.CrossFade("EmptyState", 0.1f);
            // CancelInvoke with no name drops every pending Invoke on this box, including
            // ShowBackShadow.
            CancelInvoke();
            ShowShadow(false);
        }
    }

    public void PlayOpenAnimation()
    {
        if(animator != null)
        {
            animator.CrossFade("BoxOpen", 0.1f);
        }
    }

    public void DisplayStamp(AnimalType animalType)
    {
        boxStamp.SetAnimalType(animalType);
        boxStamp.DisplayStamp();
    }

    public void ChangeLidPosToClosed()
    {
        // The animator is disabled first so it cannot overwrite the lid pose set below. This
        // method needs animator and targetPosForLid assigned.
        animator.enabled = false;

        lidTransform.position = targetPosForLid.position;
        lidTransform.rotation = Quaternion.identity;
    }

    public void PutLidToBasicPos()
    {
        lidTransform.localPosition = defaultPosForLid;
        lidTransform.localRotation = defaultRotForLid;
    }

    public void TurnOffLid()
    {
        lidTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reparents the gift to the cinematic anchor at its origin with unit local scale, replacing
    /// the gift's shelf scale.
    /// </summary>
    public void AttachGiftForCinematic(Transform giftTransform)
    {
        giftTransform.parent = cinematicGiftTransform;
        giftTransform.localPosition = Vector3.zero;
        giftTransform.localScale = Vector3.one;
    }

    public void HideShadow( bool instantly = true )
    {
        shadow.Hide(instantly);
    }

    public void ShowShadow( bool instantly = true )
    {
        shadow.Show(instantly);
    }
}
