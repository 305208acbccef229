using UnityEngine;

/*! \brief  The guide mediator and dispatcher.
 *
 *      This is the guide mediator; it connects guide and other game 
 * objects. It will dispatch action when collecting touching signal and
 * they decide if the guide should be called to find the other animal.
 */

public class GuideControl : MonoBehaviour {

    InGameUIMap inGameUIMap;
    GuideManager guideManager;
    AnimalMapScenes animalsOnMap;

    /*! \brief Connect to all dispatch functions.
     *
     *      This is a GuideControl's connector. It will collect all the 
     * functions that should be fired in game: the guide manager's leave
     * event and button onTouch events.
     */
    void Start ()
    {
		// GuideManager must be on the same GameObject.
		guideManager = GetComponent<GuideManager>();
		guideManager.OnLeaveScreenFinish += OnLeaveScreenFinish;
        // InGameUIMap.inGameUIMap must be set before this Start runs.
        inGameUIMap = InGameUIMap.inGameUIMap;
        inGameUIMap.OnButtonTouched += OnAnimalButtonPressed;
    }

	void OnLeaveScreenFinish ()
	{
		inGameUIMap.ShowSquirrel();
	}

    /*! \brief Dispatch handler for animal buttons.
     *
     *      This is a dispatch for all animal button inside the inGameMap.
     * It will setup the guide manager and make it perform target dispatch.
     */
    void OnAnimalButtonPressed (ButtonBase button)
    {
        if (button.buttonType == UIButtonType.HeadButton) {
            // The cast throws InvalidCastException if a HeadButton is not an AnimalHeadButton.
            AnimalHeadButton headButton = (AnimalHeadButton)button;
            if (headButton.selected == true) {
                AnimalType animalType = headButton.GetAnimalType();
                Transform targetAnimal = AnimalMapScenes.GetGuideTargetPositionFromType(animalType);
                // Setup runs before the target is assigned.
                guideManager.Setup();
				guideManager.SetGuideTarget(targetAnimal, animalType);
            } else {
                guideManager.Leave();   // call the guide to leave because animal is not in use
            }
        } else if (button.buttonType == UIButtonType.ToPostOffice) {
            guideManager.Leave();   // call the guide to leave when going to the post office
        }
    }
}
