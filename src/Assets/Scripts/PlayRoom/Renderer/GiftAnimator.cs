/*
 * Plays a gift's toy animation while its ParcelGift is selected, driven by the gift's two
 * selection events. With waitForEndOfAnimation off, selection cross-fades to ToyAnim, and
 * finishing the selection switches to EmptyState 0.1 s later. With it on, the Play coroutine loops
 * ToyAnim by hand until PlayEmptyState sets waitingForEnd. It then lets the current cycle end
 * before fading to EmptyState.
 */
using UnityEngine;
using System.Collections;

public class GiftAnimator : MonoBehaviour {

	public bool waitForEndOfAnimation = false;
    public Animator myAnimator;
    public float speedOfAnimation = 1f;
    bool waitingForEnd = false;

	public void Start()
    {
        GetComponent<ParcelGift>().OnSelectedEvent += new ParcelGift.OnSelected(PlayOpenAnim);
        GetComponent<ParcelGift>().OnSelectedEventFinished += new ParcelGift.OnSelected(PlayEmptyState);
	}

    public void OnDestroy()
    {
        GetComponent<ParcelGift>().OnSelectedEvent -= PlayOpenAnim;
        GetComponent<ParcelGift>().OnSelectedEventFinished -= PlayEmptyState;
    }

    public void PlayOpenAnim()
    {
        // Clearing the flag means a reselected gift loops again instead of stopping after its
        // current cycle.
        waitingForEnd = false;
        
        if(waitForEndOfAnimation == false)
        {
            myAnimator.CrossFade("ToyAnim", 0.2f);
        }
        else
        {
            StartCoroutine(Play());
        }

        // Cancels a pending 0.1 s switch to EmptyState, so a gift reselected right after being
        // finished keeps its toy animation.
        if(IsInvoking("PlayEmptyStateInvoke"))
            CancelInvoke("PlayEmptyStateInvoke");
    }

	public void PlayEmptyState()
    {
        if(!waitForEndOfAnimation)
        {
            Invoke("PlayEmptyStateInvoke", 0.1f);
        }
        else
        {
            waitingForEnd = true;
        }
	}

    void PlayEmptyStateInvoke() { myAnimator.CrossFade("EmptyState", 0.2f); }

    /// <summary>
    /// Drives ToyAnim through normalized time: each frame adds deltaTime times speedOfAnimation, so
    /// at speed 2 one cycle takes 0.5 s. At the end of a cycle it restarts from 0, unless
    /// waitingForEnd is set; then it fades to EmptyState and ends.
    /// </summary>
    IEnumerator Play()
    {
        float time = 0f;
        while (true)
        {
            myAnimator.Play("ToyAnim", 0, time);
            time += Time.deltaTime * speedOfAnimation;
            if (time >= 1f)
            {
                if(!waitingForEnd)
                {
                    time = 0f;
                }
                else
                {
                    myAnimator.CrossFade("EmptyState", 0.2f);
                    yield break;
                }
            }
            yield return null;
        }
    }

    public void DisableAnimator()
    {
        myAnimator.enabled = false;
    }

    public void EnableAnimator()
    {
        myAnimator.enabled = true;
    }

}
