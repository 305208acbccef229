/// <summary>
/// Version file fields, with VersionFileVersion pinned to 0, so BundleVersionCode is 7.
/// </summary>
public enum VersionFileParams {
    VersionFileVersion = 0,
    SVNVersion,
    UnityVersion,
    BundleVersion,
    Platform,
    IAPEnabled,
    BundleIdentifier,
    BundleVersionCode
}
