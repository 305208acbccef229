/*
 * Shows the cross-promotion splash. It loads an image from a URL taken from the downloaded data,
 * sets its text once the image arrives, and reports loads and touches through events. As a
 * parents-lock unlockable it logs a click when an open is attempted, and once unlocked it asks the
 * game's connector to open the promo page.
 */
using UnityEngine;
using LorleMex.Data;

namespace LorleMex {
public class CsSplash : MonoBehaviour, ICsParentsLockUnlockable {

    public delegate void CsSplashHandler(CsSplash splash);
    public event CsSplashHandler OnSplashLoaded;
    public event CsSplashHandler OnSplashTouched;

    [SerializeField]
    private CsLoadableImage loadableImage;
    [SerializeField]
    private TextMesh splashText;

    private void Start() {
        loadableImage.OnImageLoaded += OnSplashImageLoaded;
        // Needs a CsUnityInputDetectorBehaviour on the same GameObject.
        GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
    }

    private void ShowSplashText() {
        string splashTextString = GetSplashTextString();
        splashText.text = splashTextString;
    }

    /// <summary>
    /// Trailer text takes priority; otherwise the "moreapps" custom string is used; otherwise the
    /// text already on the mesh is kept.
    /// </summary>
    private string GetSplashTextString() {
        string splashTextString = splashText.text;
        CsDataManager dataManager = CsDataManager.GetDataManager();
        bool isTrailer = (dataManager.HasTrailerData());
        if (isTrailer) {
            CsDataTrailer trailerData = dataManager.GetTrailerData();
            splashTextString = trailerData.splashtext;
        } else {
            CsDataCustomString moreAppData = dataManager.GetCustomStringData("moreapps");
            splashTextString = (moreAppData != null) ? (moreAppData.value) : (splashTextString);
        }

        return splashTextString;
    }

    private void OnTouchRelease(CsUnityInputDetectorTouch touch) {
        if (OnSplashTouched != null) {
            OnSplashTouched(this);
        }
    }

    public void LoadSplashImage() {
        string imageUrl = GetSplashImageUrl();
        loadableImage.LoadImage(imageUrl);
    }

    private void OnSplashImageLoaded(CsLoadableImage loadableImage) {
        // The text is set before OnSplashLoaded is raised, so listeners see the final text.
        ShowSplashText();
        if (OnSplashLoaded != null) {
            OnSplashLoaded(this);
        }
    }

    private string GetSplashImageUrl() {
        string urlString = string.Empty;

        CsDataManager dataManager = CsDataManager.GetDataManager();
        // Trailer data chooses the image when present; otherwise the regular splash entry does.
        if (dataManager.HasTrailerData()) {
            CsLogger.Log("CrossPromotion -> Setting splash image for trailer.");
            CsDataTrailer data = dataManager.GetTrailerData();
            urlString = data.splashimage;
        } else {
            CsLogger.Log("CrossPromotion -> Setting a normal splash image.");
            CsDataSplash data = dataManager.GetSplashData();
            urlString = data.image;
        }

        return urlString;
    }

    public bool IsSplashImageLoaded() {
        bool isLoaded = loadableImage.IsImageLoaded();
        return isLoaded;
    }

    public void OnOpen() {
        CsLogger.Log("CrossPromotion -> Opening promo page.");
        CsTracking.LogEvent(CsTrackingEvents.CrossPromoEnter.ToString());
        (CsMainScreenOverlay.GetConnector()).OpenPromoPage();
    }

    public void OnTryingToOpen() {
        CsTracking.LogEvent(CsTrackingEvents.CrossPromoClickSplash.ToString());
    }

    /// <summary>
    /// Both handlers are removed on either outcome, so each lock session triggers at most one
    /// response. Only the unlocked outcome opens the promo page.
    /// </summary>
    public void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen) {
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
