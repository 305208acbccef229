/*
 * Runs the cross-promotion overlay on a game's main screen. The static Initialize stores the
 * game's connector, sets up tracking, in-app purchase hooks and test mode, then loads the overlay
 * scene additively. That scene's component registers itself as the single instance in Awake. Show
 * and hide requests made before the instance exists are remembered and replayed in Start, and the
 * purchase screen's animation is deferred the same way until its interface appears. Start asks the
 * server caller for data; when that call finishes the splash image loads, and the image's load
 * event prepares the promo page.
 */
using LorleMex;
using LorleMex.Data;
using UnityEngine;



public class CsMainScreenOverlay : MonoBehaviour {
    public const string crossPromotionVersion = "1.3.3";
    /// <summary>
    /// Returns null until the overlay scene has loaded and Awake has run.
    /// </summary>
    public static CsMainScreenOverlay GetOverlay()
    {
        return instance;
    }

[SerializeField]
    private CsSplash splash;
    [SerializeField]
    private CsForParentsButton forParentsButton;
    [SerializeField]
    private CsRateMeButton rateMeButton;
    [SerializeField]
    private CsRateMePopUpScreen rateMePopUpScreen;
    [SerializeField]
    private CsMainScreenAnimator mainScreenAnimator;
    [SerializeField]
    private CsParentsLockScreen parentsLockScreen;
    private CsPromoPage promoPage;

    private static CsMainScreenOverlay instance;

    private enum OverlayStartState {
        OnStartDoNothing,
        OnStartAnimateIn,
        OnStartShowAnimatedIn,
    }

    /// <summary>
    /// Pending request recorded by the static show and hide methods while no instance exists. Only
    /// the latest call is kept, and Start applies it and then clears it. AnimateOutOverlay stores
    /// OnStartDoNothing, which cancels an earlier pending show.
    /// </summary>
    private static OverlayStartState overlayStartState;

    private static void SetOverlayStartState(OverlayStartState startState) {
        overlayStartState = startState;
    }

    private static bool AssertOverlayStartState(OverlayStartState startState) {
        bool stateEquals = (overlayStartState == startState);
        return stateEquals;
    }

private enum IAPStartState {
        OnStartDoNothing,
        OnStartAnimateIn,
        OnStartShowAnimatedIn,
        OnStartAnimateOut
    }

    /// <summary>
    /// Last purchase-screen request made while CsIAPMediator had no animation interface;
    /// OnIAPAnimationInterface replays it once an interface is set.
    /// </summary>
    private static IAPStartState iapStartState;

 private static ICsConnector connector = null;

    /// <summary>
    /// InitializeTracking and TryInitIAP read the stored connector, so it is assigned before them,
    /// and Awake in the loaded scene reads it as well. The scene load is asynchronous, so instance
    /// is still null when this returns.
    /// </summary>
    public static void Initialize(ICsConnector connector) {
        PreapreTestModeManager();
        CsMainScreenOverlay.connector = connector;
        InitializeTracking();
        TryInitIAP();
        CsUnityInputDetectorBehaviour.considerOnlyColliderWithScriptAttached = true;
        Application.LoadLevelAdditiveAsync("MainScreenOverlay");
    }

    /// <summary>
    /// Copies one tracking key per store platform from the connector into the config before
    /// tracking starts.
    /// </summary>
    private static void InitializeTracking() {
        CsTracking.Config trackingConfig = new CsTracking.Config();
        trackingConfig.amazonKey = connector.GetAmazonFlurryKey();
        trackingConfig.iosKey = connector.GetIOSFlurryKey();
        trackingConfig.samsungKey = connector.GetSamsungFlurryKey();
        trackingConfig.officeKey = connector.GetOfficeFlurryKey();
        trackingConfig.googleKey = connector.GetGooglePlayFlurryKey();

        CsTracking.Initialize(trackingConfig);
    }

    public static ICsConnector GetConnector() {
        return connector;
    }

    /// <summary>
    /// With no instance yet, the request is deferred to Start; otherwise the overlay animates in
    /// first and the purchase screen follows.
    /// </summary>
    public static void AnimateInOverlay() {
        if (instance == null) {
            SetOverlayStartState(OverlayStartState.OnStartAnimateIn);
        } else {
            instance.mainScreenAnimator.AnimateIn();
            TryAnimateIAP(IAPStartState.OnStartAnimateIn);
        }
    }

    /// <summary>
    /// Hides the purchase screen before the overlay. Before the instance exists, this only cancels
    /// any pending show.
    /// </summary>
    public static void AnimateOutOverlay() {
        if (instance == null) {
            SetOverlayStartState(OverlayStartState.OnStartDoNothing);
        } else {
            TryAnimateIAP(IAPStartState.OnStartAnimateOut);
            instance.mainScreenAnimator.AnimateOut();
        }
    }

    /// <summary>
    /// Places the overlay on screen without easing, deferring like AnimateInOverlay when the scene
    /// has not loaded yet.
    /// </summary>
    public static void ImmediatelyShowOverlay() {
        if (instance == null) {
            SetOverlayStartState(OverlayStartState.OnStartShowAnimatedIn);
        } else {
            instance.mainScreenAnimator.ShowAnimatedIn();
            TryAnimateIAP(IAPStartState.OnStartShowAnimatedIn);
        }
    }

    // IAP

    private static void TryInitIAP() {
        // Hands CsIAPMediator the hooks it calls back: a tracking proxy, whether the parent allows
        // purchases, a check for overlay dialogs covering the screen, and a way to open the
        // parents lock.
        CsTrackingProxy trackingProxy = new CsTrackingProxy();
        CsIAPMediator.SetTrackingInterface(trackingProxy);
        CsIAPMediator.SetAllowedByParent(connector.GetInAppPurchaseEnabled());
        CsIAPMediator.SetCheckCsCoveringScreenFunction(DialogOpenCheckForIAP);
        CsIAPMediator.SetShowParentsLockFunction(ShowParentsLockForIAP);
    }

    /// <summary>
    /// If the mediator has no animation interface yet, the state is stored and
    /// OnIAPAnimationInterface is subscribed. Removing the handler first keeps at most one
    /// subscription however often this runs, and a later call overwrites the stored state.
    /// </summary>
    private static void TryAnimateIAP(IAPStartState state) {
        ICsIAPAnimation animationInterface = CsIAPMediator.GetIAPAnimationInterface();
        if (animationInterface != null) {
            ApplyIAPState(state);
        } else {
            iapStartState = state;
            CsIAPMediator.OnAnimationInterfaceSet -= OnIAPAnimationInterface;
            CsIAPMediator.OnAnimationInterfaceSet += OnIAPAnimationInterface;
        }
    }

    private static void OnIAPAnimationInterface() {
        ApplyIAPState(iapStartState);
    }

    private static void KeepParentsLockAlive() {
        instance.parentsLockScreen.DontDestroy();
    }

    /// <summary>
    /// OnStartDoNothing has no case, so only the parents-lock call runs for it.
    /// KeepParentsLockAlive reads instance, so this relies on the overlay having loaded.
    /// </summary>
    private static void ApplyIAPState(IAPStartState state) {
        ICsIAPAnimation animationInterface = CsIAPMediator.GetIAPAnimationInterface();

        switch (state) {
            case IAPStartState.OnStartShowAnimatedIn:
                animationInterface.ShowImmediately();
                break;
            case IAPStartState.OnStartAnimateIn:
                animationInterface.AnimateIn();
                break;
            case IAPStartState.OnStartAnimateOut:
                animationInterface.AnimateOut();
                break;
        }

        KeepParentsLockAlive();
    }

    /// <summary>
    /// If a dialog already covers the screen, the lock is not opened and neither callback is called
    /// here. Otherwise the proxy carries both callbacks into the lock screen, which then opens only
    /// through the lock.
    /// </summary>
    private static void ShowParentsLockForIAP(System.Action callback, System.Action failCallback) {
        bool scrennCovered = OverlayHasDialogsOpen();

        if (scrennCovered == false) {
            CsIAPParentsLockProxy parentsLockProxy = new CsIAPParentsLockProxy(callback, failCallback);
            CsParentsLockScreen.GetInstance().OpenUnlockableOnlyWithLock(parentsLockProxy);
        }
    }

    // test mode

    private static void PreapreTestModeManager() {
        // Unsubscribing before subscribing keeps a single handler when Initialize runs more than
        // once.
        CsTestModeManager testModeManager = CsTestModeManager.GetInstance();
        testModeManager.OnTestModeAllow -= OnTestModeAllow;
        testModeManager.OnTestModeAllow += OnTestModeAllow;
    }

    /// <summary>
    /// When test mode is enabled, the connector, the purchase mediator and the logger all switch to
    /// test behaviour; otherwise only logging is turned off.
    /// </summary>
    private static void OnTestModeAllow() {
        bool testModeAllowed = (CsTestModeManager.GetInstance()).IsTestModeEnabled();

        if (testModeAllowed) {
            CsMainScreenOverlay.connector.EnableTestMode();
            CsIAPMediator.EnableTestMode();
            CsLogger.Enable();
        } else {
            CsLogger.Disable();
        }
    }

    /// <summary>
    /// Registers this component as the static instance before the Prepare steps subscribe to splash
    /// and button events.
    /// </summary>
    private void Awake() {
        instance = this;
        LoadOnScreenPromoPage();
        PrepareSplash();
        PrepareForParentsButton();
        PrepareRateMeButton();
    }

    /// <summary>
    /// If data arrived earlier, CsServerCaller.Call raises OnCallDone again for the handler
    /// subscribed here, so the splash still loads.
    /// </summary>
    private void Start() {
        PreapreServerCaller();

        ApplyOverlayStartState();
    }

    private void ApplyOverlayStartState() {

        switch (overlayStartState) {
            case OverlayStartState.OnStartAnimateIn:
                AnimateInOverlay();
                break;
            case OverlayStartState.OnStartShowAnimatedIn:
                ImmediatelyShowOverlay();
                break;
        }

        // Reset so the stored request is applied only once.
        SetOverlayStartState(OverlayStartState.OnStartDoNothing);

    }

    /// <summary>
    /// Loaded additively and asynchronously, and only when the connector asks for an on-screen
    /// promo page.
    /// </summary>
    private void LoadOnScreenPromoPage() {
        if (connector.IsOnScreenPromoPage()) {
            Application.LoadLevelAdditiveAsync("PromoPage");
        }
    }

    private void PrepareSplash() {
        splash.OnSplashTouched += OnSplashTouched;
        splash.OnSplashLoaded += OnSplashLoaded;
    }

    private void PrepareForParentsButton() {
        forParentsButton.OnForParentsButtonTouched += OpenUnlockableOnlyWithLockIfScreenEmpty;
    }

    private void PrepareRateMeButton() {
        rateMeButton.OnRateMeButtonTouched += OpenUnlockableIfScreenEmpty;
    }

    private void PreapreServerCaller() {
        CsServerCaller.OnCallDone += OnServerCallDone;
        CsServerCaller caller = CsServerCaller.GetCaller();
        caller.Call();
    }


    /// <summary>
    /// The page and the splash image can arrive in either order. If the image is already loaded,
    /// the page is prepared here; otherwise OnSplashLoaded prepares it later.
    /// </summary>
    public void SetPromoPage(CsPromoPage promoPage) {
        this.promoPage = promoPage;
        if (splash.IsSplashImageLoaded()) {
            this.promoPage.PreparePromoPage();
        }
    }

    /// <summary>
    /// False whenever the overlay, the connector or the page is missing, or when the connector is
    /// not in on-screen promo mode.
    /// </summary>
    public static bool IsOnScreenPromoPageOpen() {
        bool open = false;
        if (instance != null && connector != null && connector.IsOnScreenPromoPage()) {
            open = (instance.promoPage != null) ? (instance.promoPage.IsScreenCovering()) : (false);
        }

        return open;
    }

    public bool IsParentsLockScreenCovering() {
        if (instance == null) {
            return false;
        }

        return parentsLockScreen.IsScreenCovering();
    }

    /// <summary>
    /// The screen counts as covered if the parents lock, the rate-me pop-up or the on-screen promo
    /// page is showing. Before the overlay loads, nothing counts as covering.
    /// </summary>
    private static bool OverlayHasDialogsOpen() {
        if (instance == null) {
            return false;
        }

        bool allowMoreAppsOpen = instance.parentsLockScreen.IsScreenCovering();
        bool rateMePopUpOpen = instance.rateMePopUpScreen.IsScreenCovering();
        bool onScreenPromoPageOpen = IsOnScreenPromoPageOpen();
        bool covered = allowMoreAppsOpen || onScreenPromoPageOpen || rateMePopUpOpen;
        return covered;
    }

    /// <summary>
    /// Adds the purchase screen to the overlay dialogs checked by OverlayHasDialogsOpen.
    /// </summary>
    public static bool IsScreenCovering() {
        bool overlayCovered = OverlayHasDialogsOpen();
        bool iapCovering = CsIAPMediator.IsIAPCoveringScreen();
        return overlayCovered || iapCovering;
    }

    /// <summary>
    /// Used as the purchase mediator's covering check. Before the overlay scene exists, it falls
    /// back to the parents-lock singleton.
    /// </summary>
    private static bool DialogOpenCheckForIAP() {
        if (instance != null) {
            return OverlayHasDialogsOpen();
        }
        return CsParentsLockScreen.GetInstance().IsScreenCovering();
    }

    public static bool IsOverlayOnScreen() {
        if (instance == null) {
            return false;
        }

        bool isOnScreen = instance.mainScreenAnimator.IsOnScreen();
        return isOnScreen;
    }

    public void OpenUnlockableOnlyWithLockIfScreenEmpty(ICsParentsLockUnlockable unloackable) {
        if (!IsScreenCovering()) {
            OpenUnlockable(unloackable, true);
        }
    }

    public void OpenUnlockableIfScreenEmpty(ICsParentsLockUnlockable unloackable) {
        if (!IsScreenCovering()) {
            OpenUnlockable(unloackable);
        }
    }

    public void OpenUnlockable(ICsParentsLockUnlockable unloackable) {
        OpenUnlockable(unloackable, false);
    }

    /// <summary>
    /// Nothing happens while the overlay is off screen. The unlockable's OnTryingToOpen runs before
    /// the lock opens. lockRequired selects the lock-only variant, which the for-parents button
    /// uses, instead of the plain one, which the rate-me button uses.
    /// </summary>
    private void OpenUnlockable(ICsParentsLockUnlockable unloackable, bool lockRequired) {
        if (IsOverlayOnScreen()) {
            unloackable.OnTryingToOpen();
            if (lockRequired) {
                parentsLockScreen.OpenUnlockableOnlyWithLock(unloackable);
            } else {
                parentsLockScreen.OpenUnlockable(unloackable);
            }
        }
    }

    /// <summary>
    /// With nothing covering and a promo page present, a touch on the on-screen overlay logs a
    /// click and opens the page directly. Otherwise the splash goes through the parents lock, which
    /// stays shut while something covers the screen. With no promo page, unlocking runs
    /// CsSplash.OnOpen, which asks the connector to open its promo page.
    /// </summary>
    private void OnSplashTouched(CsSplash splash) {
        if (!IsScreenCovering() && promoPage != null) {
            if (IsOverlayOnScreen()) {
                CsTracking.LogEvent(CsTrackingEvents.CrossPromoClickSplash.ToString());
                promoPage.OpenPromoPage();
            }
        } else {
            OpenUnlockableIfScreenEmpty(splash);
        }
    }

    /// <summary>
    /// Prepares the page only in on-screen mode, and only if SetPromoPage has already supplied it.
    /// </summary>
    private void OnSplashLoaded(CsSplash splash) {
        if (connector.IsOnScreenPromoPage()) {
            if (promoPage != null) {
                promoPage.PreparePromoPage();
            }
        }
    }

    /// <summary>
    /// Server data is ready at this point, so the splash image URL can be read from it.
    /// </summary>
    private void OnServerCallDone(CsServerCaller serverCaller) {
        splash.LoadSplashImage();
    }

    /// <summary>
    /// OnCallDone is static and the caller survives scene loads, so the handler must be removed
    /// along with this component.
    /// </summary>
    private void OnDestroy() {
        CsServerCaller.OnCallDone -= OnServerCallDone;
    }

}
