/*
 * Remounting state after the post office. Parcels already on the bike go straight back into the
 * basket, and the panda walks out carrying a box or a card. When the animation reports the panda
 * is on the bike, a one-shot handler shows the post office button and hands over to IdleState.
 */
using UnityEngine;
using System.Collections;

public class GetOnBikeState : PandaState 
{
    public GetOnBikeState()
    {
		EnterState = EnterGetOnBikeState;
    }


	private IEnumerator EnterGetOnBikeState()
    {
        pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.EmptyState);

        Parcel parcelToDeliver = null; 

        foreach( IDeliverable deliverable in Bag.bag.deliverableList){
            if (deliverable is Parcel){
                Parcel parcel = (Parcel) deliverable ;
                if (parcel.wasOnBike){
                    ZenleTixPostman.zenleTixPostman.basket.AddParcelDirectly(parcel);
                }
                else{
                    // With several new parcels, the last one in the list is the one carried.
                    parcelToDeliver = parcel;
                }
            }
        }

		yield return null;
		pandaAnimationManager.OnPandaOnBike += HandleOnPandaOnBike;
		if(parcelToDeliver == null)
		{
			pandaAnimationManager.GetOutOfPostofficeWithCard();
		}
		else
		{
		 	pandaAnimationManager.GetOutOfPostofficeWithBox(parcelToDeliver);
		}
    }


    private void HandleOnPandaOnBike()
    {
		pandaAnimationManager.OnPandaOnBike -= HandleOnPandaOnBike;
        InGameUIMap.inGameUIMap.ShowButton(UIButtonType.ToPostOffice);
        InGameUIMap.inGameUIMap.ListenToBackButton(UIButtonType.ToPostOffice);
        PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.IdleState);
    }
}
