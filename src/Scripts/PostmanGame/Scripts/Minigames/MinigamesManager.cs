/*
 * Holds the shared state of the current minigame (selected type, animal, parcel, box, postcard and
 * the deliverable on the scale) behind a static instance that other scripts read. The first
 * instance to wake registers itself, and any later one destroys its own GameObject. The scale is
 * cleared either by destroying a parcel box or by handing a postcard model back to its postcard.
 */
using UnityEngine;

/// <summary>
/// The MinigameManager is a singleton managing the current minigame (type, animal...)
/// </summary>
public class MinigamesManager : MonoBehaviour
{
    public static MinigamesManager minigamesManager;

    [SerializeField]
    private MinigameType minigameTypeForTesting;

    public MinigameType minigameSelected { get; set; }
    public AnimalType animalSelected { get; set; }
    public Parcel parcelInCreation { get; set; }
    public FillableBox currentFillableBox { get; set; }
    public Transform deliverableOnScale { get; set; }
    public PostcardType postcardType { get; set; }
    public Postcard postcardInCreation { get; set; }

    /// <summary>
    /// Computed only from deliverableOnScale, so it is true exactly while a deliverable is
    /// recorded.
    /// </summary>
    public bool isDeliverableOnScale
    {
        get
        {
            return deliverableOnScale != null;
        }
        private set { }
    }

    private void Awake()
    {
        if (minigamesManager == null)
        {
            minigamesManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the reference, so a duplicate destroyed in Awake
        // leaves the live one in place.
        if (minigamesManager == this)
        {
            minigamesManager = null;
        }
    }

    private void Start()
    {
        // Runs after Awake, so the serialized value overrides any selection made before Start.
        minigameSelected = minigameTypeForTesting;
    }

    public void RemovePreviousDeliverableFromScale()
    {
        if(deliverableOnScale != null)
        {
            // Parcel boxes are destroyed; anything else is expected to carry a PostcardModel,
            // which is given back to its postcard.
            if(deliverableOnScale.GetComponent<ParcelBox>() != null)
            {
                Destroy(deliverableOnScale.gameObject);
            }
            else
            {
                PostcardModel postcardModel = deliverableOnScale.GetComponent<PostcardModel>();
                postcardModel.postcard.AttachPostcardModel(postcardModel);
            }
            deliverableOnScale = null;
        }
    }

    /// <summary>
    /// Unlike RemovePreviousDeliverableFromScale, this leaves deliverableOnScale assigned.
    /// </summary>
    public void DeleteDeliverableFromScale()
    {
        if(deliverableOnScale != null)
        {
            Destroy(deliverableOnScale.gameObject);
        }
    }
}
