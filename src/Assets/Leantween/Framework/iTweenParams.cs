using System.Collections;
using UnityEngine;

/// <summary>
/// Options of an iTween MoveTo / RotateTo call, turned into iTween's Hashtable by ToHash().
/// Defaults are iTween's own (1 second, easeOutExpo, world space).
/// </summary>
public class iTweenParams {
	public iTween.EaseType easeType = iTween.EaseType.easeOutExpo;
	public bool isLocal;
	public string onComplete;
	public GameObject onCompleteTarget;
	public Vector3 position;
	public Vector3 rotation;
	public float time = 1f;

	public Hashtable ToHash() {
		Hashtable hash = iTween.Hash("position", position, "rotation", rotation, "time", time,
		                             "islocal", isLocal, "easetype", easeType);
		if( !string.IsNullOrEmpty(onComplete) ) {
			hash.Add("oncomplete", onComplete);
		}
		if( onCompleteTarget != null ) {
			hash.Add("oncompletetarget", onCompleteTarget);
		}
		return hash;
	}
}
