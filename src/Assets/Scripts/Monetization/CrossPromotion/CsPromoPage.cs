using UnityEngine;

namespace LorleMex {

/// <summary>
/// The on-screen promotion page: opens over the main screen on a splash touch, closes with its close button
/// or the back button.
/// </summary>
public class CsPromoPage : MonoBehaviour, ICsScreenCoverable {

    [SerializeField]
    private GameObject page;
    [SerializeField]
    private CsUnityInputDetectorBehaviour closeButton;

    private bool prepared;

    private void Start() {
        closeButton.OnTouchRelease += touch => ClosePromoPage();
        closeButton.GetComponent<CsBackButtonListener>().OnBackButtonTouched += listener => ClosePromoPage();
        page.SetActive(false);
        CsMainScreenOverlay.GetOverlay().SetPromoPage(this);
    }

    public void PreparePromoPage() {
        prepared = true;
    }

    public void OpenPromoPage() {
        if (prepared && !page.activeSelf) {
            page.SetActive(true);
            CsTracking.LogEvent(CsTrackingEvents.CrossPromoEnter.ToString());
        }
    }

    private void ClosePromoPage() {
        if (page.activeSelf) {
            page.SetActive(false);
            CsTracking.LogEvent(CsTrackingEvents.CrossPromoExit.ToString());
        }
    }

    public bool IsScreenCovering() {
        return page.activeSelf;
    }
}

}
