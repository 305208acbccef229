/*
 * Fetches cross-promotion data from the server through a single persistent component created by
 * GetCaller. Call starts a request only from Idle. The request coroutine watches download progress
 * and retries on a stall or an error, allowing longer timeouts each time; on success it hands the
 * text to CsDataXmlParser. The parser's OnXmlParsed event runs CompleteCall, which moves to
 * CallDone and raises the static OnCallDone, and any later Call in that state raises the event
 * again for new listeners.
 */
using UnityEngine;
using System.Collections;

using LorleMex.Data;

namespace LorleMex {

public class CsServerCaller : MonoBehaviour {

    public delegate void CsServerCallHandler(CsServerCaller serverCaller);
    public static event CsServerCallHandler OnCallDone;

    private enum CsServerCallerState {
        Idle,
        Calling,
        ReCalling,
        CompletingCall,
        CallDone,
    }

    private CsServerCallerState callerState;

    private static CsServerCaller callerInstance;

    private string pid = string.Empty;
    private string uuid = string.Empty;
    private static int gameId;
    /// <summary>
    /// Base stall timeout in seconds. Attempt n, counted from 0, allows (1 + n) × 5 s without
    /// progress, so the first request gets 5 s and the third gets 15 s.
    /// </summary>
    private float serverCallTimeout = 5.0f;
    private int serverCalls = 0;
    /// <summary>
    /// At most five recalls after the first request, six requests in total, before the caller
    /// returns to Idle.
    /// </summary>
    private int serverCallsLimit = 5;

    private void Initialize() {
        gameId = CsMainScreenOverlay.GetConnector().GetGameId();
        // Completion is driven by the parser, not by the download, so CompleteCall is subscribed
        // to the parser's event.
        CsDataXmlParser.OnXmlParsed += CompleteCall;

        ReadDeviceInformation();
    }

    private void SetState(CsServerCallerState callerState) {
        this.callerState = callerState;
    }

    private bool AssertState(CsServerCallerState callerState) {
        bool stateEquals = (this.callerState == callerState);
        return stateEquals;
    }

    /// <summary>
    /// Lazily creates the caller on a GameObject that survives scene loads, so the state and the
    /// retry count persist.
    /// </summary>
    public static CsServerCaller GetCaller() {
        if (callerInstance == null) {
            GameObject go = new GameObject("ServerCaller");
            DontDestroyOnLoad(go);
            callerInstance = go.AddComponent<CsServerCaller>();
            callerInstance.Initialize();
        }

        return callerInstance;
    }

    private void ReadDeviceInformation() {
        pid = GetPid();
        CsLogger.Log("CrossPromotion -> pid: " + pid);
        uuid = GetUuid();
        CsLogger.Log("CrossPromotion -> uuid: " + uuid);
    }

    /// <summary>
    /// In Calling, ReCalling or CompletingCall this does nothing.
    /// </summary>
    public void Call() {
        bool isInitial = AssertState(CsServerCallerState.Idle);
        if (isInitial) {
            SetState(CsServerCallerState.Calling);
            CallServer();
        } else {
            bool isCallDone = AssertState(CsServerCallerState.CallDone);
            if (isCallDone) {
                CompleteCall();
            }
        }
    }
    
    /// <summary>
    /// Skips the request while XML is still being parsed or the data is already complete.
    /// </summary>
    private void CallServer() {
        bool xmlParsing = CsDataXmlParser.IsXmlParsing();
        bool callDone = AssertState(CsServerCallerState.CallDone);
        if (!(xmlParsing || callDone)) {
            string callUrl = GetCallUrl();
            CsLogger.Log("CrossPromotion -> Calling server url used: " + callUrl);
            StartCoroutine(DoCallServer(callUrl));
        }
    }

    /// <summary>
    /// serverCalls is not reset here. Once the limit sends the state to Idle, a later Call makes
    /// one request, and if that fails the caller returns straight to Idle.
    /// </summary>
    private void ReCallServer() {
        if (serverCalls < serverCallsLimit) {
            ++serverCalls;
            CsLogger.Log("CrossPromotion -> Recalling server for the " + serverCalls + ". time.");
            SetState(CsServerCallerState.ReCalling);
            CallServer();
        } else {
            SetState(CsServerCallerState.Idle);
            CsLogger.Log("CrossPromotion -> Server call limit of " + serverCalls + ". reached.");
        }
    }

    private IEnumerator DoCallServer(string callUrl) {
        WWW callWww = new WWW(callUrl);
        // Starting at -1 makes the first frame count as progress, because a download's progress is
        // never negative.
        float callProgress = -1.0f;
        float callStuckTime = 0.0f;
        float callTimeout = (1 + serverCalls) * serverCallTimeout;
        while (!callWww.isDone) {
            // Stall time grows only while progress is unchanged and any change resets it, so a
            // slow but moving download never times out.
            bool callNotProgressing = Mathf.Approximately(callProgress, callWww.progress);
            if (callNotProgressing) {
                callStuckTime += Time.deltaTime;
                if (callStuckTime >= callTimeout) {
                    CsLogger.Log("CrossPromotion -> A server call timedout after " + callTimeout + " seconds.");
                    // The timed-out request is disposed through CsThreadManager.RunAsync, and then
                    // a retry starts.
                    CsThreadManager.RunAsync(delegate {
                        callWww.Dispose();
                    });
                    ReCallServer();
                    yield break;
                }
            } else {
                callStuckTime = 0.0f;
                callProgress = callWww.progress;
            }

            yield return null;
        }
        
        OnServerCallDone(callWww);
        callWww.Dispose();
    }

    private void OnServerCallDone(WWW callWww) {
        SetState(CsServerCallerState.CompletingCall);
        string error = callWww.error;
        // A null or empty error counts as success.
        bool fail = !string.IsNullOrEmpty(error);
        if (fail) {
            CsLogger.Log("CrossPromotion -> Server call failed: " + error);
            ReCallServer();
        } else {
            string xmlString = callWww.text;
            CsLogger.Log("CrossPromotion -> Server call successful. XML data: " + xmlString);
            CsDataXmlParser.ParseXmlAndStoreAsData(xmlString);
        }
    }

    private void CompleteCall() {
        SetState(CsServerCallerState.CallDone);
        if (OnCallDone != null) {
            OnCallDone(this);
        }
    }

    /// <summary>
    /// Returns the lowercased platform enum name, except that one platform is replaced by a short
    /// fixed code.
    /// </summary>
    private string GetPlatform() {
        DeploymentPlatform platform = PlatformChecker.GetPlatform();
        string platformString = platform.ToString().ToLower();
        if (platform == DeploymentPlatform.ToysRUs) {
            platformString = "tru";
        }
        return platformString;
    }

    private string GetPid() {
        string pidString = string.Empty;

        // Spaces are removed, so a device model containing a space produces a pid with the words
        // joined.
        pidString = GetPlatform() + "_" + SystemInfo.deviceModel;
        pidString = pidString.Replace(" ", string.Empty);
        return pidString;
    }

    private string GetUuid() {
        string uuidString = string.Empty;
        uuidString = SystemInfo.deviceUniqueIdentifier;
        return uuidString;
    }

    /// <summary>
    /// Query order is gid, pid, lang and xpromoversion, then uuid only if it is non-empty and retry
    /// only on a recall, such as "&amp;retry=2" on the second recall. The whole string is then
    /// URI-escaped.
    /// </summary>
    private string GetCallUrl() {
        string urlString = string.Empty;

        const string urlProduction = "https://promo-server.example:8080/xpromotionxml";
        string gameIdString = "?gid=" + gameId;
        string pidString = "&pid=" + pid;
        string uuidString = "&uuid=" + uuid;
        string languageString = "&lang=" + CsLanguageHelper.GetSystemLanguageString();
        string versionString = "&xpromoversion=" + CsMainScreenOverlay.crossPromotionVersion;
        urlString = urlProduction + gameIdString + pidString + languageString + versionString;
        if (!string.IsNullOrEmpty(uuid)) {
            urlString += uuidString;
        }
        bool recall = (serverCalls > 0);
        if (recall) {
            string recallRetryString = "&retry=" + serverCalls;
            urlString += recallRetryString;
        }
        urlString = System.Uri.EscapeUriString(urlString);
        return urlString;
    }
}

}
