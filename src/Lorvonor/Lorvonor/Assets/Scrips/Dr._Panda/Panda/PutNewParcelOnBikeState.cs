/*
 * Loads newly collected parcels onto the bike: each parcel not yet on it is put in the basket half
 * a second apart, then a two-second pause follows before IdleState. Three new parcels take 1.5 + 2
 * = 3.5 seconds; with none, it goes to idle straight away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PutNewParcelOnBikeState : PandaState 
{
	public PutNewParcelOnBikeState()
    {
		EnterState = EnterPutParcelOnBike;
    }

	private IEnumerator EnterPutParcelOnBike()
    {
		PandaAnimationManager.pandaAnimationManager.PlayIdle();
        pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.EmptyState);
		bool atLeastOneParcel = false;

        foreach( IDeliverable deliverable in Bag.bag.deliverableList){
			if (deliverable is Parcel) {
				Parcel parcel = (Parcel)deliverable;
				if (!parcel.wasOnBike) {
					atLeastOneParcel = true;
					parcel.PutInBasket (false);
					yield return new WaitForSeconds (0.5f);
				}
			}
        }
		if (atLeastOneParcel) {
			yield return new WaitForSeconds (2);
		}
        PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.IdleState);
    }

}
