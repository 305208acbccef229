/*
 * Ties a BerryBushInteraction component's enabled state to activation: activating enables it and
 * deactivating disables it. Init runs lazily from either call, fetching the component and calling
 * its Init once.
 */
using UnityEngine;

public class BerryBushActivator : ActivableObject {

    BerryBushInteraction berryBushInteraction;

    bool initialized;

	void Init () {
        if(!initialized) {
            berryBushInteraction = GetComponent<BerryBushInteraction> ();
            berryBushInteraction.Init ();
            initialized = true;
        }
	}

    public override void ActivateObject ()
    {
        Init ();
        base.ActivateObject ();
        berryBushInteraction.enabled = true;
    }

    public override void DeactivateObject ()
    {
        Init ();
        base.DeactivateObject ();
        berryBushInteraction.enabled = false;
    }
}
