/*
 * Base component for any mail item: it carries the addressee animal and raises three events when
 * the item reaches the panda's hand, reaches the animal's hand, or is discovered. Subclasses
 * override the virtual cinematic hooks and signal through the protected Send methods. By default
 * the animal-hand and discover hooks only raise their events, while the panda-hand hook does
 * nothing.
 */
using UnityEngine;

public class IDeliverable : MonoBehaviour
{
    public delegate void IDeliverableEvent();
    public event IDeliverableEvent OnDeliverableInAnimalHand;
    public event IDeliverableEvent OnDeliverableDiscovered;
    public event IDeliverableEvent OnDeliverableInPandaHand;

    private AnimalType _addressee;

    public AnimalType addressee
    {
        get { return _addressee; }
        set { _addressee = value; }
    }

    public virtual void DisplayStamp(AnimalType animalType) { }
    public virtual void RemoveLightProbe() { }
    public virtual void SetInCinematicPandaHand(PandaInCinematic pandaInCinematic, bool WithAnimation = false)
    {
    }

    protected void SendOnDeliverableInPandaHand()
    {
        // An event with no subscribers is null, hence the check in each Send method.
        if (OnDeliverableInPandaHand != null)
        {
            OnDeliverableInPandaHand();
        }
    }

    public virtual void SetInCinematicAnimalHand(AnimalInCinematic animalInCinematic, bool WithAnimation = true)
    {
        SendOnDeliverableInAnimalHand();
    }

    protected void SendOnDeliverableInAnimalHand()
    {
        if (OnDeliverableInAnimalHand != null)
        {
            OnDeliverableInAnimalHand();
        }
    }

    public virtual void DiscoverDeliverable(AnimalInCinematic animalInCinematic, PandaInCinematic pandaInCinematic)
    {
        SendOnDeliverableDiscovered();
    }

    protected void SendOnDeliverableDiscovered()
    {
        if (OnDeliverableDiscovered != null)
        {
            OnDeliverableDiscovered();
        }
    }
}
