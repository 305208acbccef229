/*
 * Plays the scene where the panda walks to the scale, takes the deliverable and leaves the post
 * office, then loads the map level. InitializeScene hides the back button, the listed renderers
 * and the panda's click handling. StartScene has the panda wave, then after one second sends it
 * along the path to the scale. The path-end event picks up a parcel box or postcard. The
 * deliverable-taken event starts the leaving walk and timed door, Toto and level-load steps.
 */
using UnityEngine;

public class LeavePostofficeScene : IPostmanScene
{
    public Camera sceneCamera;
    public Renderer[] renderersToHide;
    public Panda panda;
    public Toto toto;
    public LeanTweenPath getGiftPath, leavePostofficePath;
    public Door door;
    public Transform totoLookPandaTarget;

    /// <summary>
    /// Set when the deliverable is reached: HoldGiftWalk for a parcel box, Walk for a postcard.
    /// </summary>
    private Panda.WalkingAnimations leavingPOWalkingAnimation;

    /// <summary>
    /// Kept between the two callbacks so the taken handler knows whether a postcard was picked up.
    /// </summary>
    private PostcardModel postcardModel;

    public override void InitializeScene()
    {
        InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.BackPOMainScene, true);
        HideRenderers();
        panda.DeactivateClickable();
    }

    public override void StartScene()
    {
        panda.StopPlayIdle();
        panda.StopLookAtTarget(3f);
        panda.StartLookAtTarget(Camera.main.transform);
        panda.Wave(true, false);

        // Invoke calls by name, so the string must match the method name.
        Invoke("ReachDeliverable", 1f);
    }

    private void ReachDeliverable()
    {
        // Subscribed before FollowPath starts so the path end is not missed.
        panda.OnPathEnded += OnDeliverableReached;
        toto.LookAtTarget(totoLookPandaTarget, 12, 6);
        panda.StopLookAtTarget(8f);
        panda.StopPlayIdle();
        panda.FollowPath(getGiftPath, 1.3f, Panda.WalkingAnimations.Walk);
    }

    private void OnDeliverableReached()
    {
        // Unsubscribing first keeps the later leaving path from re-running this handler.
        panda.OnPathEnded -= OnDeliverableReached;
        panda.OnDeliverableTaken += HandleOnDeliverableTaken;

        // Assumes MinigamesManager has a deliverable recorded on the scale.
        ParcelBox parcelBox = MinigamesManager.minigamesManager.deliverableOnScale.GetComponent<ParcelBox>();
        postcardModel = MinigamesManager.minigamesManager.deliverableOnScale.GetComponent<PostcardModel>();
         
        if (parcelBox != null)
        {
            leavingPOWalkingAnimation = Panda.WalkingAnimations.HoldGiftWalk;
            panda.GetGift(parcelBox);
        }
        else if(postcardModel != null)
        {
            leavingPOWalkingAnimation = Panda.WalkingAnimations.Walk;
            panda.GetPostcard(postcardModel);
        }
        else
        {
            Debug.LogWarning("No Postcard Neither Box has been found on Scale");
        }
    }

    private void HandleOnDeliverableTaken()
    {
        if(postcardModel != null)
        {
            // The taken postcard model is bound to the postcard being created.
            MinigamesManager.minigamesManager.postcardInCreation.AttachPostcardModel(postcardModel);
        }

        panda.OnDeliverableTaken -= HandleOnDeliverableTaken;
        panda.FollowPath(leavePostofficePath, 1.3f, leavingPOWalkingAnimation);

        // Delays count from the moment the deliverable is taken: door at 0.5 s, Toto at 1.5 s,
        // level load at 2.5 s, while the panda walks.
        Invoke("OpenDoor", .5f);
        Invoke("TotoLookBack", 1.5f);
        Invoke("LeavePostoffice", 2.5f);
    }

    private void OpenDoor()
    {
        door.OpenDoor();
    }

    private void TotoLookBack()
    {
        toto.LookAtTarget(Camera.main.transform, 12f, 6f);
    }

    private void HideRenderers()
    {
        foreach(Renderer renderer in renderersToHide)
        {
            renderer.enabled = false;
        }
    }

    private void LeavePostoffice()
    {
        // Triggered by timer, not by the end of the leaving path.
        PostmanLoader.LoadLevel(PostmanLoader.LevelType.MapLevel);
    }

    public override SceneType GetSceneType()
    {
        return SceneType.LeavePostofficeScene;
    }

    public override Camera GetCamera()
    {
        return sceneCamera;
    }
}
