/*
 * Each frame, checks keys bound in the inspector. An animation command cross-fades this object's
 * Animator to a named state. A path command restarts a LeanTween path movement on a chosen object.
 */
using UnityEngine;

public class AnimatorHelper : MonoBehaviour {
	[System.Serializable]
	public class AnimationCommand {
		public string stateName = string.Empty;
		public KeyCode keyCodeToUse = KeyCode.P;
		public float transitionTime = 0.1f;
	}

	[System.Serializable]
	public class PathCommand {
		public GameObject movingObject = null;
		public float speed;
		public LeanTweenPath path = null;
		public KeyCode keyCodeToUse = KeyCode.P;
	}


	public AnimationCommand[] animationCommandList = null;
	public PathCommand[] pathCommandList = null;
	
	void Update () 
	{
		// Both arrays are read every frame, so neither may be null. Entries that share a key all
		// fire in the same frame.
		for( int i = 0; i < animationCommandList.Length; i++ ) {			
			if( Input.GetKeyDown( animationCommandList[i].keyCodeToUse ) ) {
				GetComponent<Animator>().CrossFade( animationCommandList[i].stateName, 
				            						animationCommandList[i].transitionTime );
			}
		}
		for( int i = 0; i < pathCommandList.Length; i++ ) {			
			if( Input.GetKeyDown( pathCommandList[i].keyCodeToUse ) ) {
				// Cancelling first keeps an earlier tween from acting on the object while the new
				// path movement runs.
				LeanTween.cancel( pathCommandList[i].movingObject );
				if( pathCommandList[i].movingObject.GetComponent<CustomLeanTweenPath>() != null ) {
					// Any CustomLeanTweenPath component left from an earlier press is removed
					// before a new move starts.
					Destroy( pathCommandList[i].movingObject.GetComponent<CustomLeanTweenPath>() );
				}
				CustomLeanTweenPath.move( pathCommandList[i].movingObject, 
				             			 pathCommandList[i].path, pathCommandList[i].speed,
				             			 0.1f, 0.1f, string.Empty );
				Debug.Log( "play leen tween" );
			}
		}
	}
}
