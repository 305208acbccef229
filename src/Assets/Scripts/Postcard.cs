using UnityEngine;

/// <summary>
/// A postcard, picked on the rack and drawn on at the table. Its model (the card with its stamp) is a child
/// that may go on the scale and come back. (Drawing and cinematic parts come with the postcard game and the map.)
/// </summary>
public class Postcard : IDeliverable
{
    public PostcardType postcardType;

    public PostcardModel postcardModel { get; private set; }

    public void AttachPostcardModel(PostcardModel model)
    {
        postcardModel = model;
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
    }
}
