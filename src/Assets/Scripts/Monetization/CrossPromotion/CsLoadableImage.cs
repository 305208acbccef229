/*
 * Downloads an image with a WWW request in a coroutine started by LoadImage and puts the texture
 * on this object's renderer material, then marks it loaded and raises OnImageLoaded. A failed
 * download changes nothing but the log.
 */
using UnityEngine;
using System.Collections;

namespace LorleMex {

/// <summary>
/// An image downloaded from a URL onto this object's renderer.
/// </summary>
public class CsLoadableImage : MonoBehaviour {

    public delegate void CsLoadableImageHandler(CsLoadableImage loadableImage);
    public event CsLoadableImageHandler OnImageLoaded;

    private bool imageLoaded;

    public void LoadImage(string url) {
        StartCoroutine(DownloadImage(url));
    }

    private IEnumerator DownloadImage(string url) {
        WWW imageWww = new WWW(url);
        yield return imageWww;

        if (!string.IsNullOrEmpty(imageWww.error)) {
            CsLogger.Log("CrossPromotion -> Image download failed: " + imageWww.error);
        } else {
            renderer.material.mainTexture = imageWww.texture;
            imageLoaded = true;
            if (OnImageLoaded != null) {
                OnImageLoaded(this);
            }
        }
        // The request is disposed on both the failure and the success path.
        imageWww.Dispose();
    }

    public bool IsImageLoaded() {
        return imageLoaded;
    }
}

}
