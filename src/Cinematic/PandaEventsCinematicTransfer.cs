/*
 * Forwards each panda animation event to the Cinematic assigned in targetCinematic under the same
 * method name. This lets events raised on the panda's animated object reach the sequence logic.
 * targetCinematic must be set before the first event fires.
 */
using UnityEngine;

public class PandaEventsCinematicTransfer : MonoBehaviour {

    public Cinematic targetCinematic;

	public void OnPandaWaveFinished()
    {
        targetCinematic.OnPandaWaveFinished();
    }

    public void OnPandaHoldOutBoxFinished()
    {
        targetCinematic.OnPandaHoldOutBoxFinished();
    }

    public void OnPandaReactionFinished()
    {
        targetCinematic.OnPandaReactionFinished();
    }

    public void OnPandaHoldOutCardFinished()
    {
        targetCinematic.OnPandaHoldOutCardFinished();
    }

    public void SpawnPostcardInPandaHand()
    {
        targetCinematic.SpawnPostcardInPandaHand();
    }
    public void PandaHandBackAfterCardTaken()
    {
        targetCinematic.PandaHandBackAfterCardTaken();
    }
    public void PandaInPoseAnimation()
    {
        targetCinematic.PandaInPoseAnimation();
    }

    public void PandaBackFromPose()
    {
        targetCinematic.PandaBackFromPose();
    }
}
