/*
 * Keeps one bag that outlives scene loads, holding the deliverables the player carries: at most
 * PostmanManager.maxCountAdressee of them and one per addressee animal. notAdresseeAnimals is a
 * random pool whose source gathers the animal types seen in AnimalMapScenes.animalsOnMapTypeList
 * and whose remaining list is kept to animals without a deliverable. Adding a deliverable takes
 * its addressee out of that list, and removing one puts it back. FillBag tops the bag up with
 * postcards for animals drawn from that pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bag : MonoBehaviour
{
    public static Bag bag { get; private set; }

    [System.NonSerialized]
    public List<IDeliverable> deliverableList = new List<IDeliverable>();

    public CustomRandomList<AnimalType> notAdresseeAnimals { get; private set; }

    void Awake()
    {
        // The first Bag to wake becomes the shared instance and survives scene loads; any later
        // copy destroys its own game object.
        if (bag == null)
        {
            bag = this;
            DontDestroyOnLoad(bag.gameObject);
            this.notAdresseeAnimals = new CustomRandomList<AnimalType>(new List<AnimalType>());
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnDestroy()
    {
        if (bag == this)
        {
            bag = null;
        }
    }

    public IDeliverable GetDeliverableFor(AnimalType animalType)
    {
        return this.deliverableList.Find(o => o.addressee == animalType);
    }

    public bool ContainDeliverableFor(AnimalType animalType)
    {
        IDeliverable letter = this.deliverableList.Find(o => o.addressee == animalType);
        // Unity's object test is false when Find returned null, meaning no deliverable addresses
        // this animal.
        if (letter)
        {
            return true;
        }

        return false;
    }

    public bool ContainDeliverable(IDeliverable deliverable)
    {
        return this.deliverableList.Contains(deliverable);
    }

    public AnimalType GetRandomNonAdressee()
    {
        UpdateNotAddresseeAnimal();
        AnimalType result = this.notAdresseeAnimals.GetAny();
        // No deliverable is made for this pick, so the animal goes back into the remaining list
        // and stays available.
        this.notAdresseeAnimals.GetRemaining().Add(result);
        return result;
    }

    public void AddDeliverable(IDeliverable aDeliverable)
    {
        // Adding an object already in the list does nothing. A different deliverable for the same
        // addressee replaces the old one, whose game object is destroyed, so each animal keeps at
        // most one.
        if (!ContainDeliverable(aDeliverable))
        {
            if (this.ContainDeliverableFor(aDeliverable.addressee))
            {
                this.RemoveDeliverable(aDeliverable.addressee, true);
            }

            this.notAdresseeAnimals.RemoveFromRemaining(aDeliverable.addressee);
            this.deliverableList.Add(aDeliverable);
            aDeliverable.transform.parent = transform;
            aDeliverable.transform.localPosition = Vector3.zero;

            // Over capacity, the oldest entry is evicted but not destroyed. Example with a limit
            // of 3: the bag holds A, B and C, and D is added for a new animal; the count reaches
            // 4, so A is removed and its addressee returns to the pool.
            if (deliverableList.Count > PostmanManager.maxCountAdressee)
            {
                RemoveDeliverable(deliverableList[0]);
            }
        }
    }

    public void RemoveDeliverable(AnimalType animalType, bool deleteGameObject = false)
    {
        IDeliverable letter = this.deliverableList.Find(o => o.addressee == animalType);
        if (letter)
        {
            this.RemoveDeliverable(letter, deleteGameObject);
        }
    }

    public void RemoveDeliverable(IDeliverable aDeliverable, bool deleteGameObject = false)
    {
        aDeliverable.transform.parent = null;
        this.notAdresseeAnimals.AddToRemaining(aDeliverable.addressee);
        this.deliverableList.Remove(aDeliverable);
        if (deleteGameObject)
        {
            Destroy(aDeliverable.gameObject);
        }
    }

    /// <summary>
    /// Fill the missing letter in delivery activity
    /// </summary>
    public void FillBag()
    {
        // Runs once per slot that is empty at the start. Example: a limit of 3 with one
        // deliverable gives two iterations, each making a postcard for an animal from the freshly
        // refreshed pool; an empty source adds nothing.
        for (int i = deliverableList.Count; i < PostmanManager.maxCountAdressee; i++)
        {
            UpdateNotAddresseeAnimal();
            if (this.notAdresseeAnimals.GetSource().Count > 0)
            {
                AnimalType notAnimalType = this.notAdresseeAnimals.GetAny();
                IDeliverable newDeliverable = MailFactory.mailFactory.GenerateMail(MailType.Postcard, notAnimalType);
                newDeliverable.transform.parent = transform;
                AddDeliverable(newDeliverable);
            }
        }
    }

    public void PutDeliverableBackInBag()
    {
        foreach (IDeliverable d in deliverableList)
        {
            if (d is Parcel)
            {
                Parcel parcel = (Parcel)d;
                parcel.RemoveFromBasket(false);
                parcel.AttachParcelBox(parcel.parcelBox);
            }
            d.transform.parent = this.transform;
            d.transform.position = this.transform.position;
        }
    }

    /// <summary>
    /// Compute list of missing animal and put it in the variable notAddresseeAnimals
    /// </summary>
    private void UpdateNotAddresseeAnimal()
    {
        if (notAdresseeAnimals == null)
        {
            this.notAdresseeAnimals = new CustomRandomList<AnimalType>(new List<AnimalType>());
        }

        // Order matters: new map animals are added first, then every current addressee is taken
        // out, so the remaining list ends up without animals already in the bag.
        this.UpdateMissingAnimalInTheList();

        foreach (IDeliverable letter in this.deliverableList)
        {
            this.notAdresseeAnimals.RemoveFromRemaining(letter.addressee);
        }
    }

    /// <summary>
    /// Add missing animal at the end of the remaining animal list
    /// </summary>
    private void UpdateMissingAnimalInTheList()
    {
        if (AnimalMapScenes.animalsOnMapTypeList != null)
        {
            foreach (AnimalType animal in AnimalMapScenes.animalsOnMapTypeList)
            {
                // The source records each animal once, so an animal joins the remaining list only
                // the first time it appears on the map.
                if (!notAdresseeAnimals.GetSource().Contains(animal))
                {
                    this.notAdresseeAnimals.GetSource().Add(animal);
                    this.notAdresseeAnimals.AddToRemaining(animal);
                }
            }
        }
    }
}
