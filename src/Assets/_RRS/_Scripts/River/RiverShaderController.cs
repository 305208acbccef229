/*
 * Animates a distortion value on the renderer's first two shared materials from level time. Their
 * original value is restored on destroy, because changes to shared materials are not undone
 * automatically.
 */
using UnityEngine;

public class RiverShaderController : MonoBehaviour {

    private Material riverDry;
    private Material riverMeetsRoad;
    private float initialDistortionDelta;

    public float distortionSpeed = 12.9f;

    void Start () {
        riverDry = this.renderer.sharedMaterials[0];
        riverMeetsRoad = this.renderer.sharedMaterials[1];

        initialDistortionDelta = riverDry.GetFloat ("_DistortionDelta");
    }

    // Update is called once per frame
    void Update () {
        float distortionPosition = distortionSpeed * Time.timeSinceLevelLoad;
        // Only the fractional part is kept once the value is above 1, e.g. 12.9 × 2.5 s = 32.25
        // becomes 0.25.
        if(distortionPosition > 1) {
            distortionPosition -= Mathf.Floor(distortionPosition);
        }
        riverDry.SetFloat ("_DistortionDelta", distortionPosition);
        riverMeetsRoad.SetFloat ("_DistortionDelta", distortionPosition);
	}

    void OnDestroy () {
        riverDry.SetFloat ("_DistortionDelta", initialDistortionDelta);
        riverMeetsRoad.SetFloat ("_DistortionDelta", initialDistortionDelta);
    }
}
