/*
 * Runs the scene in which a gift is chosen for the parcel being built. Start subscribes to every
 * GiftHolder, fills the GiftPool and deals gifts onto the shelves. InitializeScene deals again and
 * creates a new Parcel for the selected animal. Selecting a gift shows the Next button; pressing
 * it attaches a fresh gift of the selected type to the parcel and moves to the box scene. The Next
 * subscription is added on selection and removed on Next and in ResetScene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParcelSceneGift : IPostmanScene {

    public Camera sceneCamera;

    public List<GiftType> includedOnTop;
    public List<GiftType> includedOnMiddleAndBottom;

    public GiftHolder[] TopGiftHolderList;
    public GiftHolder[] MiddleAndBottomGiftHolderList;

    public GiftPool giftPool;

    private string lastGiftSound;

	// Use this for initialization
    void Start()
    {
        ListenToGiftsHolder();
        giftPool.GenerateGifts();
        RandomizeGifts();
    }

    private void ListenToGiftsHolder()
    {
        foreach(GiftHolder gift in TopGiftHolderList)
        {
            gift.OnGiftSelected += OnGiftSelectedHandler;
        }
        
        foreach(GiftHolder gift in MiddleAndBottomGiftHolderList)
        {
            gift.OnGiftSelected += OnGiftSelectedHandler;
        }
    }

    public override void InitializeScene()
    {
        RandomizeGifts();
        CreateAParcel();
    }

    public override void ResetScene()
    {
        base.ResetScene();

        ReinitializeGiftsHolder();
        // Hiding Next and unsubscribing here keeps the handler from acting after the scene is
        // reset.
        InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.Next, true);
        InGameUIPostoffice.inGameUIPostoffice.OnButtonTouched -= HandleOnButtonTouched;
    }

    private void CreateAParcel()
    {
        // The new parcel is stored on MinigamesManager, where GenerateGiftForParcel later attaches
        // the chosen gift.
        MinigamesManager.minigamesManager.parcelInCreation = (Parcel)MailFactory.mailFactory.GenerateMail(MailType.Parcel, MinigamesManager.minigamesManager.animalSelected);
    }

    public override void StartScene()
    {
    }

    private void RandomizeGifts()
    {
        // Gifts are pulled back into the pool first, so every slot is refilled from the full set.
        giftPool.TakeBackGift();

        // One gift is drawn for each middle and bottom holder, so the returned list's indexes line
        // up with the holder array.
        List<ParcelGift> bottomAndMiddleGifts = giftPool.GetRandomRangeGift(includedOnMiddleAndBottom, MiddleAndBottomGiftHolderList.Length);

        for (int i = 0; i < MiddleAndBottomGiftHolderList.Length; i++)
        {
            MiddleAndBottomGiftHolderList[i].AttachGift(bottomAndMiddleGifts[i]);
        }

        List<GiftType> listOfMiddleBottomGifts = new List<GiftType>();

        foreach(ParcelGift parcelGift in bottomAndMiddleGifts)
        {
            listOfMiddleBottomGifts.Add(parcelGift.giftType);
        }

        // Types already dealt to the middle and bottom shelves are excluded from the top draw, so
        // none of them appears again on top. includedOnTop therefore needs types outside that set.
        List<ParcelGift> topGifts = giftPool.GetRandomRangeGift(includedOnTop, TopGiftHolderList.Length, listOfMiddleBottomGifts);

        for (int i = 0; i < TopGiftHolderList.Length; i++)
        {
            TopGiftHolderList[i].AttachGift(topGifts[i]);
        }
    }

    private void OnGiftSelectedHandler()
    {
        ForceAllGiftHoldersToStopPlayingSound();
        InGameUIPostoffice.inGameUIPostoffice.ShowButton(UIButtonType.Next);
        InGameUIPostoffice.inGameUIPostoffice.ShowNextButtonHint();
        // Removing before adding leaves exactly one subscription, however many times a gift is
        // selected.
        InGameUIPostoffice.inGameUIPostoffice.OnButtonTouched -= HandleOnButtonTouched;
        InGameUIPostoffice.inGameUIPostoffice.OnButtonTouched += HandleOnButtonTouched;
    }

    private void ForceAllGiftHoldersToStopPlayingSound()
    {
        for (int i = 0; i < MiddleAndBottomGiftHolderList.Length; i++)
        {
            MiddleAndBottomGiftHolderList[i].StopPlayingSelectionSound();
        }

        for (int i = 0; i < TopGiftHolderList.Length; i++)
        {
            TopGiftHolderList[i].StopPlayingSelectionSound();
        }
    }

    private void HandleOnButtonTouched(ButtonBase button)
    {
        if(button.buttonType == UIButtonType.Next)
        {
            ForceAllGiftHoldersToStopPlayingSound();
            InGameUIPostoffice.inGameUIPostoffice.HideButton( UIButtonType.Next, true );
            InGameUIPostoffice.inGameUIPostoffice.OnButtonTouched -= HandleOnButtonTouched;
            // Holders are reset before the gift is generated. This still works because
            // ReinitializeGiftsHolder leaves GiftHolder.selectedGift set, and
            // GenerateGiftForParcel reads it.
            ReinitializeGiftsHolder();
            GenerateGiftForParcel();
            SceneStepManager.sceneStepManager.GoToScene(SceneType.ParcelSceneBox, TransitionType.Gradually, 1f);
        }
    }

    private void ReinitializeGiftsHolder()
    {
        foreach (GiftHolder giftHolder in TopGiftHolderList)
        {
            giftHolder.Initialize();
            giftHolder.parcelGift.GiftUnselected();
        }

        foreach (GiftHolder giftHolder in MiddleAndBottomGiftHolderList)
        {
            giftHolder.Initialize();
            giftHolder.parcelGift.GiftUnselected();
        }
    }

    private void GenerateGiftForParcel()
    {
        // A new gift of the selected type is generated instead of using the shelf instance, so the
        // pooled gift stays available for later deals. This requires a current selection.
        ParcelGift giftForParcel = MailFactory.mailFactory.GenerateGift( GiftHolder.selectedGift.parcelGift.giftType );
        MinigamesManager.minigamesManager.parcelInCreation.AttachGift(giftForParcel);
    }

    public override SceneType GetSceneType()
    {
        return SceneType.ParcelSceneGift;
    }

    public override Camera GetCamera()
    {
        return sceneCamera;
    }

    /// <summary>
    /// Picks a random value of enum T. Random.Range with ints excludes its upper bound, so the
    /// index runs from 0 to Length - 1.
    /// </summary>
    private T GetRandomEnum<T>()
    {
        System.Array values = System.Enum.GetValues(typeof(T));
        return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }
}
