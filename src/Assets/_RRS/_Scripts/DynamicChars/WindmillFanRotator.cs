/*
 * Spins the object about its local down axis while active, and plays or stops an AudioSource found
 * under its parent. Activation is toggled through the ActivableObject overrides.
 */
using UnityEngine;

public class WindmillFanRotator : ActivableObject {

    public float speed;
    private Transform myTransform;
    private bool isActive;

    private AudioSource windmillAudioSource;

    // Use this for initialization
    void Start () {
        myTransform = transform;
        // This searches the parent's children, so the source may sit on a sibling. A missing
        // source leaves the field null, which the play and stop helpers check for.
        windmillAudioSource = transform.parent.GetComponentInChildren<AudioSource> ();
        base.Start ();
    }

    // Update is called once per frame
    void Update () {
        if(isActive) {
            myTransform.Rotate(Vector3.down, speed * Time.deltaTime, Space.Self);
        }
    }

    #region ActivableObject Methods
    public override void ActivateObject ()
    {
        isActive = true;
        PlayRotatingSound ();
        base.ActivateObject ();
    }

    public override void DeactivateObject ()
    {
        isActive = false;
        StopPlayingSound ();
        base.DeactivateObject ();
    }
    #endregion

    void PlayRotatingSound() {
        if (windmillAudioSource != null) {
            windmillAudioSource.Play ();
        }
    }

    void StopPlayingSound() {
        if (windmillAudioSource != null) {
            windmillAudioSource.Stop ();
        }
    }
}
