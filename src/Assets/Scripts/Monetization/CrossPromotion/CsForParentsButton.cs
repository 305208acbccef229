/*
 * Raises OnForParentsButtonTouched with itself when a touch on its input detector is released. It
 * is later called back through OnParentsLockLocked or OnParentsLockUnlocked from a
 * CsParentsLockScreen's events, and only an unlock logs ParentsEnter and opens the parents page
 * through the main screen connector.
 */
using UnityEngine;

namespace LorleMex {

/// <summary>
/// The for-parents button of the main screen: a touch asks to open the parents page, behind the parents lock.
/// </summary>
public class CsForParentsButton : MonoBehaviour, ICsParentsLockUnlockable {

    public delegate void CsForParentsButtonHandler(ICsParentsLockUnlockable unlockable);
    public event CsForParentsButtonHandler OnForParentsButtonTouched;

    private void Start() {
        GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
    }

    private void OnTouchRelease(CsUnityInputDetectorTouch touch) {
        if (OnForParentsButtonTouched != null) {
            OnForParentsButtonTouched(this);
        }
    }

    public void OnOpen() {
        CsTracking.LogEvent(CsTrackingEvents.ParentsEnter.ToString());
        (CsMainScreenOverlay.GetConnector()).OpenParentsPage();
    }

    public void OnTryingToOpen() {
        CsTracking.LogEvent(CsTrackingEvents.ParentsClick.ToString());
    }

    public void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen) {
        // Both handlers are unhooked in either outcome, so a later use of the same lock screen
        // does not reach this button unless it is subscribed again.
        parentsLockScreen.OnLocked -= OnParentsLockLocked;
        parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
    }

    public void OnParentsLockUnlocked(CsParentsLockScreen parentsLockScreen) {
        parentsLockScreen.OnLocked -= OnParentsLockLocked;
        parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
        OnOpen();
    }
}

}
