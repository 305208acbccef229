using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The box shelf of the parcel game: one box of each kind on the shelf places, in random order. A tap on a place selects
/// its box (the others are unselected) and shows the ok button; ok puts a box of that kind into the parcel and goes on to
/// the filling table.
/// </summary>
public class ParcelSceneBox : IPostmanScene {

    public Camera sceneCamera;

    public Transform[] boxPlaces;

    public BoxPool boxPool;

    public OkButton okButton;

    private ParcelBox selectedBox;

    private bool started;

    void Start()
    {
        boxPool.GenerateBoxes();
        foreach (Transform place in boxPlaces)
        {
            // This copy gives each handler its own place. Capturing the loop variable could make
            // every handler see the last place.
            Transform touchedPlace = place;
            // The box is looked up at tap time, so a tap finds whichever box InitializeScene put
            // on that place.
            place.GetComponent<UnityInputDetectorBehaviour>().OnTouch += delegate(UnityInputDetectorTouch touch) { SelectBox(touchedPlace.GetComponentInChildren<ParcelBox>()); };
        }
        okButton.OnTouchedEvent += HandleOnOkTouched;
        okButton.Hide();
    }

    public override void InitializeScene()
    {
        // Earlier boxes are taken back first. GetBoxInRandomOrder must return at least
        // boxPlaces.Length boxes.
        boxPool.TakeBackBox();
        List<ParcelBox> boxes = boxPool.GetBoxInRandomOrder(boxPlaces.Length);
        for (int i = 0; i < boxPlaces.Length; i++)
        {
            boxes[i].PlaceOnShelf(boxPlaces[i]);
        }
    }

    public override void StartScene()
    {
        started = true;
    }

    public override void ResetScene()
    {
        base.ResetScene();
        started = false;
        okButton.Hide();
        if (selectedBox != null)
        {
            selectedBox.PlayUnselectBoxAnimation();
            selectedBox = null;
        }
    }

    private void SelectBox(ParcelBox box)
    {
        // Taps before StartScene, and taps on the box already selected, are ignored.
        if (!started || box == selectedBox)
            return;
        if (selectedBox != null)
            selectedBox.PlayUnselectBoxAnimation();
        selectedBox = box;
        box.PlaySelectBoxAnimation();
        okButton.Show();
    }

    private void HandleOnOkTouched()
    {
        if (!started || selectedBox == null)
            return;
        // This is cleared first so another ok tap during the transition does nothing.
        started = false;
        okButton.Hide();
        selectedBox.PlayOpenAnimation();
        // A new box of the selected type goes into the parcel. The shelf box stays on the shelf.
        MinigamesManager.minigamesManager.parcelInCreation.AttachParcelBox(MailFactory.mailFactory.GenerateBox(selectedBox.boxType));
        // This is cleared so ResetScene plays no unselect animation on it.
        selectedBox = null;
        SceneStepManager.sceneStepManager.GoToScene(SceneType.ParcelSceneFillBoxTest, TransitionType.Gradually, 1f);
    }

    public override SceneType GetSceneType()
    {
        return SceneType.ParcelSceneBox;
    }

    public override Camera GetCamera()
    {
        return sceneCamera;
    }
}
