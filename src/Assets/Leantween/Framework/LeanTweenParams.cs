using System.Collections;
using UnityEngine;

/// <summary>
/// Options of a LeanTween call, turned into LeanTween's Hashtable by ToHash().
/// Only what is set goes in the table (orientToPath only when true: LeanTween orients when the key is there).
/// </summary>
public class LeanTweenParams {
	public float delay;
	public LeanTweenType easeType = LeanTweenType.linear;
	public string onComplete;
	public GameObject onCompleteTarget;
	public bool orientToPath;

	public Hashtable ToHash() {
		Hashtable hash = new Hashtable();
		hash.Add("ease", easeType);
		if( delay > 0f ) {
			hash.Add("delay", delay);
		}
		if( !string.IsNullOrEmpty(onComplete) ) {
			hash.Add("onComplete", onComplete);
		}
		if( onCompleteTarget != null ) {
			hash.Add("onCompleteTarget", onCompleteTarget);
		}
		if( orientToPath ) {
			hash.Add("orientToPath", true);
		}
		return hash;
	}
}
