/*
 * A pen or eraser button for postcard drawing that slides into view and then reacts to being
 * picked and put back. Start records the hidden local position and, for the eraser, its scale.
 * SlideInScreen tweens the button in, and OnSlideInScreenDone marks it on screen and records that
 * resting spot. ChosenEffect and PutBackEffect use isChosen so each takes effect once per pick:
 * they move pens out and back, or scale the eraser up and down. SlideOutScreen and Reset return
 * the button to the hidden position.
 */
using UnityEngine;

public class DrawPostcardButton : ButtonBase {
    public Texture2D pattern;

    public bool isEraser;

    private bool isOnScreen;

    private Vector3 originLocalPos;

    private Vector3 eraserOriginScale;

    private Vector3 hidePosition;

    private bool isChosen;

    protected void Start()
    {
        if (isEraser)
            eraserOriginScale = transform.localScale;

        // The local position at Start is the off-screen spot that SlideOutScreen and Reset return
        // to.
        hidePosition = transform.localPosition;
    }

    public void SlideInScreen()
    {
        if (!isEraser)
        {
            LeanTweenParams tweenParams = new LeanTweenParams();
            tweenParams.onCompleteTarget = gameObject;
            tweenParams.onComplete = "OnSlideInScreenDone";
            tweenParams.easeType = LeanTweenType.easeInQuad;

            // The offset is relative to the current local position, so the end point depends on
            // where the button sits when this is called.
            LeanTween.moveLocal(gameObject, new Vector3(transform.localPosition.x + 0.35f, transform.localPosition.y - 0.12f, transform.localPosition.z), 0.5f, tweenParams.ToHash());
        }
        else
        {
            LeanTweenParams tweenParams = new LeanTweenParams();
            tweenParams.onCompleteTarget = gameObject;
            tweenParams.onComplete = "OnSlideInScreenDone";
            tweenParams.easeType = LeanTweenType.easeInQuad;

            // The eraser moves 0.75 down in world space instead of using a local offset.
            LeanTween.move(gameObject, new Vector3(transform.position.x, transform.position.y - 0.75f, transform.position.z), 0.5f, tweenParams.ToHash());
        }
    }

    public void SlideOutScreen()
    {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = hidePosition;
        tweenParams.isLocal = true;
        tweenParams.time = 0.3f;
        tweenParams.easeType = iTween.EaseType.easeOutQuad;

        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }

    private void OnSlideInScreenDone()
    {
        // Any Rigidbody is removed once the button is in place, so physics no longer moves it away
        // from the spot recorded next.
        if (rigidbody != null)
            Destroy(rigidbody);

        isOnScreen = true;

        // This resting spot is the base for ChooseSlideOut's offset and the target of
        // ChooseSlideIn.
        originLocalPos = transform.localPosition;
    }

    public void ChosenEffect()
    {
        // Does nothing until the slide-in has finished, or while the button is already chosen, so
        // repeated taps do not stack tweens or sounds.
        if (isOnScreen && !isChosen)
        {
            if (isEraser)
            {
                Amplify();
                SoundManager.PlayWithInspectorVolume("Eraser");
            }
            else
            {
                ChooseSlideOut();
                SoundManager.PlayOneShot("SelectPen", "", 0.3f);
            }

            isChosen = true;
        }
    }

    public void PutBackEffect()
    {
        if (isChosen)
        {
            // The eraser shrinks back even when it is not on screen, while a pen slides back only
            // when it is on screen.
            if (isEraser)
                Shrink();
            else if (isOnScreen)
                ChooseSlideIn();

            isChosen = false;
        }
    }

    private void ChooseSlideIn()
    {
        if (isOnScreen)
        {
            iTweenParams moveParams = new iTweenParams();
            moveParams.position = originLocalPos;
            moveParams.isLocal = true;
            moveParams.time = 0.4f;
            moveParams.easeType = iTween.EaseType.easeOutQuad;

            iTween.MoveTo(gameObject, moveParams.ToHash());
        }
    }

    private void ChooseSlideOut()
    {
        iTweenParams moveParams = new iTweenParams();
        // Example: a resting spot of (0, 0, 0) gives a target of (0.1, -0.045, 0).
        moveParams.position = new Vector3(originLocalPos.x + 0.1f, originLocalPos.y - 0.045f, originLocalPos.z);
        moveParams.isLocal = true;
        moveParams.time = 0.4f;
        moveParams.easeType = iTween.EaseType.easeOutQuad;

        iTween.MoveTo(gameObject, moveParams.ToHash());
    }

    private void Amplify()
    {
        LeanTweenParams tweenParams = new LeanTweenParams();
        // Scales to a fixed 1.35 on every axis rather than relative to eraserOriginScale; Shrink
        // later restores eraserOriginScale.
        LeanTween.scale(gameObject, new Vector3(1.35f, 1.35f, 1.35f), 0.2f, tweenParams.ToHash());

        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }
        else
        {
            Debug.LogError("Eraser miss animation!");
        }
            
    }

    private void Shrink()
    {
        LeanTweenParams tweenParams = new LeanTweenParams();
        LeanTween.scale(gameObject, eraserOriginScale, 0.2f, tweenParams.ToHash());
    }

    public void TriggerCollider(bool trigger)
    {
        // Toggles only the first Collider found on this object or its children.
        GetComponentInChildren<Collider>().enabled = trigger;
    }

    public void Reset()
    {
        // Clearing isOnScreen blocks ChosenEffect until the next slide-in completes; isChosen is
        // left unchanged.
        isOnScreen = false;

        transform.localPosition = hidePosition;

        if (isEraser && rigidbody != null)
            Destroy(rigidbody);
    }
}
