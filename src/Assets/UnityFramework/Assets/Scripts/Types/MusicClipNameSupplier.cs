/// <summary>
/// Maps a scene name to the name of a music clip.
/// </summary>
public delegate string MusicClipNameSupplier(string sceneName);
