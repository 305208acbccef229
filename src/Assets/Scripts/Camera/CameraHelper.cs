/*
 * Makes one camera match another camera's position, rotation and field of view, either at once or
 * with eased LeanTween tweens over a set time. All state is static. currentCamera doubles as a
 * busy flag, so MoveTo refuses new requests until a move finishes or StopCameraMove clears it.
 * After the changes start, a counter task waits out the transition time. It then cancels any
 * tweens left on the moving camera, clears currentCamera and raises OnCameraReady. Direct moves
 * run the same counter with zero time, so both paths finish through the same steps.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Tool allowing to move multiple cameras to target cameras positions and rotations
/// </summary>
public class CameraHelper {

	public delegate void CameraManagerDelegate();
	public static event CameraManagerDelegate OnCameraReady;
	
	static Camera currentCamera;
	static Camera targetCamera;
	static float transitionTime = 1f;
	
	/// <summary>
	/// This delegate is passed to LeanTween.value, which writes each tweened value to the moving
	/// camera's field of view.
	/// </summary>
	static System.Action<float> updateCameraFovAction = new System.Action<float>(UpdateCameraFov);
	/// <summary>
	/// Kept so that StopCameraMove can stop a counter that is still running.
	/// </summary>
	static Task transitionCounterTask;

    public static void MoveTo(Camera cameraToMove, Camera cameraTarget, TransitionType transitionType, float aTransitionTime = 1f) {
		// A request made while a move is running is dropped with a warning, not queued.
		if( currentCamera == null ) {
			currentCamera = cameraToMove;
			targetCamera = cameraTarget;
			transitionTime = aTransitionTime;

            switch (transitionType)
            {
                case TransitionType.None:
                    DirectlySetCamera();
                    break;
                case TransitionType.Gradually:
                    GraduallySetCamera();
                    break;
                default:
                    break;
            }
		}
		else
		{
			Debug.LogWarning( "SceneStepManager is already processing a camera" );
		}
    }

	public static void StopCameraMove()
	{
		// Tweens are cancelled before currentCamera is cleared, because StopEveryTweening needs
		// currentCamera to find them. OnCameraReady is not raised on this path.
		StopEveryTweening();
		if( transitionCounterTask != null ) {
			transitionCounterTask.Stop();
		}

		currentCamera = null;
	}

	private static void DirectlySetCamera()
    {
		DirectlyMoveCameraTo(targetCamera);
        DirectlyRotateCameraToAngles(targetCamera);
        DirectlyChangeCameraFieldofView(targetCamera);

		CameraTransitionCounter(0f);
    }

    private static void GraduallySetCamera()
    {
		GraduallyMoveCameraTo(targetCamera);
        GraduallyRotateCameraToAngles(targetCamera);
        GraduallyChangeCameraFieldofView(targetCamera);
		
		CameraTransitionCounter(transitionTime);
    }

	static void DirectlyMoveCameraTo(Camera targetCameraPosition) {
		currentCamera.transform.position = targetCameraPosition.transform.position;
	}

	static void DirectlyRotateCameraToAngles(Camera targetCameraRotation) {
		currentCamera.transform.rotation = targetCameraRotation.transform.rotation;
	}

	static void DirectlyChangeCameraFieldofView(Camera targetCameraFov) {
		currentCamera.fieldOfView = targetCameraFov.fieldOfView;
	}

	static void GraduallyMoveCameraTo(Camera targetCameraPosition) {
		Hashtable easeTypeForMoveTween = new Hashtable();
		easeTypeForMoveTween.Add("ease", LeanTweenType.easeInOutQuad);
		LeanTween.move( currentCamera.gameObject, targetCameraPosition.transform.position, 
		               transitionTime,  easeTypeForMoveTween );
	}

	static void GraduallyRotateCameraToAngles(Camera targetCameraRotation) {
		Hashtable easeTypeForRotationTween = new Hashtable();
		easeTypeForRotationTween.Add("ease", LeanTweenType.easeInOutQuad);
		// Rotation is tweened through Euler angles taken from the target's transform.
		LeanTween.rotate( currentCamera.gameObject, targetCameraRotation.transform.eulerAngles, 
                 		transitionTime, easeTypeForRotationTween );
	}

	static void GraduallyChangeCameraFieldofView(Camera targetCameraFov) {
		LeanTweenParams easeTypeForFovTween = new LeanTweenParams();
		easeTypeForFovTween.easeType = LeanTweenType.easeInOutQuad;
		// Tweens from the current field of view to the target's, for example 60 to 40 over 1
		// second, passing each step's value to UpdateCameraFov.
		LeanTween.value( currentCamera.gameObject, updateCameraFovAction, 
		                currentCamera.fieldOfView, targetCameraFov.fieldOfView, 
		                transitionTime, easeTypeForFovTween.ToHash() );
	}

	public static void UpdateCameraFov( float newFov ) {
		// Writes to currentCamera, so this only has a camera to change while a move is in
		// progress.
		currentCamera.fieldOfView = newFov;
	}

	static void CameraTransitionCounter( float time ) {
		transitionCounterTask = new Task( CameraTransitionCounterCorountine( time ) );
	}

	static IEnumerator CameraTransitionCounterCorountine( float time ) {
		float timeElapsed = 0;
		// Adds up frame times until the transition time is reached, about 60 frames for 1 second
		// at 60 fps. A time of 0 skips the loop.
		while( timeElapsed < time ) {
			timeElapsed += Time.deltaTime;
			yield return null;
		}

		StopEveryTweening();
		// currentCamera is cleared before the event is raised, so a handler can start a new MoveTo
		// at once.
		currentCamera = null;
		if( OnCameraReady != null ) {
			OnCameraReady();
		}
	}

	static void StopEveryTweening() {
		if( currentCamera != null ) {
			LeanTween.cancel( currentCamera.gameObject );
		}
	}
}
