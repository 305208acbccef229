/*
 * Draws a trail that follows its parent. DetachParentAfter unparents it so the trail stays in
 * place, then FadeOut waits, lowers the alpha and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Skidmark : MonoBehaviour {
	private TrailRenderer trail;
	private bool fadeout = false;
	private float lifeTime = 8f;

	private void Start() {
		trail = GetComponent<TrailRenderer>();
		trail.autodestruct = false;
	}
	
	public IEnumerator DetachParentAfter(float time) {
		yield return CoroutineHelper.Wait(time);
		transform.parent = null;
		
		StartCoroutine(FadeOut(lifeTime));
		
		yield return null;
	}
	
	public IEnumerator FadeOut(float delay) {
		yield return CoroutineHelper.Wait(delay);
		// Alpha drops by 0.01 every 0.05 s, so a fully opaque mark fades out in about 5 s after
		// the 8 s delay.
		while(this.renderer.material.color.a > 0) {
			Color newColor = renderer.material.color;
			newColor.a -= 0.01f;
			renderer.material.color = newColor;
			yield return new WaitForSeconds(0.05f);
		}
		
		Destroy(this.gameObject);
	}
}
