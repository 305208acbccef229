using UnityEngine;

/// <summary>
/// A postcard, picked on the rack and drawn on at the table. Its model (the card with its stamp) is a child
/// that may go on the scale and come back; the painting component goes on the model, whose texture is drawn on.
/// </summary>
public class Postcard : IDeliverable
{
    public PostcardType postcardType;

    public bool hasDraw;

    public PostcardModel postcardModel { get; private set; }

    private PostcardCanvas canvas;
    private Vector3 offTablePosition;

    void Awake()
    {
        // The model may already be a child. If not, AttachPostcardModel sets it later.
        postcardModel = GetComponentInChildren<PostcardModel>();
        if (postcardModel != null)
        {
            postcardModel.postcard = this;
        }
    }

    public void AttachPostcardModel(PostcardModel model)
    {
        postcardModel = model;
        model.postcard = this;
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
    }

    public override void DisplayStamp(AnimalType animalType)
    {
        postcardModel.DisplayStamp(animalType);
    }

    /// <summary>
    /// Slides the card from where it lies to the middle of its place on the table.
    /// </summary>
    public void SlideOnTable()
    {
        // SlideOutTable returns here. Without an earlier SlideOnTable, the card goes to local
        // zero.
        offTablePosition = transform.localPosition;
        // Local zero is the middle of the card's place, its parent.
        Slide(Vector3.zero);
        SoundManager.PlayWithInspectorVolume("PapercardIn");
    }

    /// <summary>
    /// Slides the card back off the table, the way it came.
    /// </summary>
    public void SlideOutTable()
    {
        Slide(offTablePosition);
        SoundManager.PlayWithInspectorVolume("PapercardOut");
    }

    private void Slide(Vector3 localPosition)
    {
        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.easeType = LeanTweenType.easeOutQuad;
        LeanTween.moveLocal(gameObject, localPosition, 0.5f, tweenParams.ToHash());
    }

    /// <summary>
    /// The card can be painted on: a PostcardCanvas on the model.
    /// </summary>
    public PostcardCanvas AddPaintingComponent()
    {
        // Each call adds another PostcardCanvas. Only the last one is kept for
        // DestroyPaintingComponent.
        canvas = postcardModel.gameObject.AddComponent<PostcardCanvas>();
        return canvas;
    }

    /// <summary>
    /// Painting ends; the drawing stays on the card's texture.
    /// </summary>
    public void DestroyPaintingComponent()
    {
        // A second call does nothing.
        if (canvas != null)
        {
            canvas.Dispose();
            canvas = null;
        }
    }
}
