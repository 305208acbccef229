using UnityEngine;
using LorleMex.Data;

namespace LorleMex {

/// <summary>
/// The promotion page, showing the promotion the server sent. Loaded with the overlay it is the on-screen page:
/// it opens over the main screen on a splash touch and closes with its close button or the back button. Loaded
/// as a level (connector.OpenPromoPage, after the parents lock) it is the whole screen, and closing it goes back
/// through connector.ClosePromoPage.
/// </summary>
public class CsPromoPage : MonoBehaviour, ICsScreenCoverable {

    [SerializeField]
    private GameObject page;
    [SerializeField]
    private TextMesh promoText;
    [SerializeField]
    private CsUnityInputDetectorBehaviour closeButton;

    private bool prepared;
    private bool loadedAsLevel;

    private void Start() {
        closeButton.OnTouchRelease += touch => ClosePromoPage();
        closeButton.GetComponent<CsBackButtonListener>().OnBackButtonTouched += listener => ClosePromoPage();
        CsMainScreenOverlay overlay = CsMainScreenOverlay.GetOverlay();
        if (overlay != null) {
            page.SetActive(false);
            overlay.SetPromoPage(this);
        } else {
            loadedAsLevel = true;
            ShowPromotion();
            page.SetActive(true);
        }
    }

    public void PreparePromoPage() {
        prepared = true;
    }

    public void OpenPromoPage() {
        if (prepared && !page.activeSelf) {
            ShowPromotion();
            page.SetActive(true);
            CsTracking.LogEvent(CsTrackingEvents.CrossPromoEnter.ToString());
        }
    }

    private void ShowPromotion() {
        CsDataManager dataManager = CsDataManager.GetDataManager();
        if (dataManager.HasTrailerData()) {
            promoText.text = dataManager.GetTrailerData().splashtext;
        } else {
            CsDataCustomString moreAppData = dataManager.GetCustomStringData("moreapps");
            if (moreAppData != null) {
                promoText.text = moreAppData.value;
            }
        }
    }

    private void ClosePromoPage() {
        if (page.activeSelf) {
            page.SetActive(false);
            CsTracking.LogEvent(CsTrackingEvents.CrossPromoExit.ToString());
            ICsConnector connector = CsMainScreenOverlay.GetConnector();
            if (loadedAsLevel && connector != null) {
                connector.ClosePromoPage();
            }
        }
    }

    public bool IsScreenCovering() {
        return page.activeSelf;
    }
}

}
