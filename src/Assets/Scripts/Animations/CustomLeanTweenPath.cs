using UnityEngine;

/// <summary>
/// Moves a GameObject along a LeanTweenPath (LeanTween's bezier path) at a speed: it speeds up from rest over the
/// first part of the path (accelerationPart, a fraction of the path's length), goes at speed, slows down to rest over
/// the last part (decelerationPart), then sends onComplete to onCompleteTarget (else the moved object) and goes away.
/// </summary>
public class CustomLeanTweenPath : MonoBehaviour {
	private LTBezierPath bezierPath;
	private float speed;
	private float accelerationLength;
	private float decelerationLength;
	private float accelerationTime;
	private float cruiseTime;
	private float decelerationTime;
	private float elapsed;
	private string onComplete;
	private GameObject onCompleteTarget;

	public static void move(GameObject go, LeanTweenPath path, float speed, float accelerationPart, float decelerationPart,
	                        string onComplete, GameObject onCompleteTarget = null) {
		CustomLeanTweenPath mover = go.AddComponent<CustomLeanTweenPath>();
		mover.bezierPath = new LTBezierPath(path.vec3);
		mover.speed = speed;
		mover.onComplete = onComplete;
		mover.onCompleteTarget = onCompleteTarget != null ? onCompleteTarget : go;

		accelerationPart = Mathf.Clamp01(accelerationPart);
		decelerationPart = Mathf.Clamp01(decelerationPart);
		if( accelerationPart + decelerationPart > 1f ) {
			float sum = accelerationPart + decelerationPart;
			accelerationPart /= sum;
			decelerationPart /= sum;
		}
		float length = mover.bezierPath.length;
		mover.accelerationLength = accelerationPart * length;
		mover.decelerationLength = decelerationPart * length;
		if( speed > 0f ) {
			// from rest to speed (and back) at an even rate: twice the time the same length takes at speed
			mover.accelerationTime = 2f * mover.accelerationLength / speed;
			mover.cruiseTime = (length - mover.accelerationLength - mover.decelerationLength) / speed;
			mover.decelerationTime = 2f * mover.decelerationLength / speed;
		}
	}

	void Update() {
		elapsed += Time.deltaTime;
		float length = bezierPath.length;
		float distance = DistanceAt(elapsed);
		transform.position = bezierPath.point(length > 0f ? distance / length : 1f);

		if( elapsed >= accelerationTime + cruiseTime + decelerationTime ) {
			enabled = false;
			Destroy(this);
			if( !string.IsNullOrEmpty(onComplete) && onCompleteTarget != null ) {
				onCompleteTarget.SendMessage(onComplete);
			}
		}
	}

	/// <summary>
	/// The distance travelled along the path after a time.
	/// </summary>
	float DistanceAt(float time) {
		if( time < accelerationTime ) {
			return 0.5f * speed / accelerationTime * time * time;
		}
		time -= accelerationTime;
		if( time < cruiseTime ) {
			return accelerationLength + speed * time;
		}
		time -= cruiseTime;
		float cruiseEnd = bezierPath.length - decelerationLength;
		if( time < decelerationTime ) {
			return cruiseEnd + speed * time - 0.5f * speed / decelerationTime * time * time;
		}
		return bezierPath.length;
	}
}
