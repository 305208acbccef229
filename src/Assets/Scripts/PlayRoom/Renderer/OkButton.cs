/*
 * Exposes a touchable button as a parameterless OnTouchedEvent, raised whenever its
 * UnityInputDetectorBehaviour reports a touch.
 */
using UnityEngine;

public class OkButton : MonoBehaviour {

    public delegate void OkButtonEvent();
    public event OkButtonEvent OnTouchedEvent;

	void Start () 
    {
        GetComponent<UnityInputDetectorBehaviour>().OnTouch += new UnityInputDetectorBehaviour.TouchHandler(OnButtonTouched);	
	}
    
    private void OnButtonTouched( UnityInputDetectorTouch touch )
    {
        if(OnTouchedEvent != null)
        {
            OnTouchedEvent();
        }
    }

    /// <summary>
    /// Disables the collider along with the renderer, so a hidden button is not left with an active
    /// collider.
    /// </summary>
    public void Hide()
    {
        renderer.enabled = false;
        collider.enabled = false;
    }

    public void Show()
    {
        renderer.enabled = true;
        collider.enabled = true;
    }
	
	// Update is called once per frame
	void Update () 
    {
	}
}
