/*
 * Moves a thrown object along a ballistic arc by hand each frame instead of through physics. A
 * StartThrow overload picks an initial velocity that reaches the target, either in a fixed flight
 * time or along a given start direction. LateUpdate then integrates gravity until the object falls
 * back to the target's height and raises OnThrowingFinished. Pause and Resume freeze and restart
 * the flight.
 */
using UnityEngine;

public class BallThrower : MonoBehaviour {

	public delegate void ThrowingAbilityHandler();
	public event ThrowingAbilityHandler OnThrowingFinished;

	public bool IsRunning()
	{
		return start;
	}

	public Vector3 GetCurrentVelocity()
	{
		return velocity;
	}

    bool start = false;
    bool paused = false;
    /// <summary>
    /// Flight time in seconds used by the two-argument StartThrow; it must be above zero.
    /// </summary>
    public float time = 1;


    Vector3 velocity;
    Vector3 lastPosition;
    Vector3 curGravity = new Vector3(0, -9.8f, 0);
    float speedOnXZ = 1;

    [SerializeField]
	float minY = -10;
	public bool rotate = true;

    public void StartThrow(Vector3 target, Vector3 gravity)
    {
        start = true;
        // Must run before CalculateVelocity, which reads speedOnXZ. Example: target 4 m away
        // horizontally and 1 m higher, time 1, gravity -9.8: speedOnXZ = 4 and vertical speed =
        // 1/1 + 4.9 = 5.9, and after 1 s the height gain is 5.9 - 4.9 = 1.
        SetSpeedBasedOnTime(target);
        curGravity = gravity;
        velocity = CalculateVelocity(target, gravity);
        // The flight ends once the object drops to the target's height while falling.
        minY = target.y;
        lastPosition = transform.position;
    } 

	public void StartThrow(Vector3 startDir, Vector3 target, Vector3 gravity)
	{
		start = true;
		curGravity = gravity;
		velocity = CalculateVeclocityByStartDirection(startDir, target, gravity);
		minY = target.y;
		lastPosition = transform.position;
	}

    void LateUpdate()
    {
        if (start )
        {
            Move();
        }
    }
        
    void SetSpeedBasedOnTime(Vector3 target)
    {
        Vector3 fromTargetToThrower = transform.position - target;
        float dis = Vector3Helper.ModifyY(fromTargetToThrower, 0).magnitude;
        speedOnXZ = dis / time;
    }

    Vector3 CalculateVelocity(Vector3 target, Vector3 gravity)
    {
        Vector3 finalTarget = target;
        finalTarget.y = transform.position.y;

        float dis = Vector3.Distance(transform.position, finalTarget);
        float costTime = dis / speedOnXZ;
        float disOnY = target.y - transform.position.y;
        // Solves dy = vy*t + 0.5*g*t² for vy, with t being the horizontal distance divided by
        // speedOnXZ.
        float velocityY = disOnY / costTime - 0.5f * gravity.y * costTime;
        return Vector3.up * velocityY + (finalTarget - transform.position).normalized * speedOnXZ;
    }

	Vector3 CalculateVeclocityByStartDirection(Vector3 startDir, Vector3 target, Vector3 gravity)
	{
		Vector3 finalTarget = target;
		finalTarget.y = transform.position.y;
		
		float dis = Vector3.Distance(transform.position, finalTarget);
		float disOnY = target.y - transform.position.y;
		// Vector3.Angle is unsigned, so this is treated as elevation above the horizontal, in
		// radians.
		float degree = Vector3.Angle(startDir, (finalTarget - transform.position).normalized) / 180 * Mathf.PI;
		// Comes from y = x*tanθ + g*x²/(2v²) at the target, which needs dy below dis*tanθ to keep
		// the root argument positive. Example: dis 4, dy 0, 45°, g -9.8 gives v = 4/sqrt(0.816) ≈
		// 4.43, and a launch speed of 4.43/cos45° ≈ 6.26.
		float velocityOnXZ = dis / Mathf.Sqrt((disOnY - dis * Mathf.Tan(degree)) / gravity.y * 2);
		return velocityOnXZ / Mathf.Cos(degree) * startDir.normalized;
	}

    void Move()
    {
        // Restoring the last integrated position means moves made to the transform elsewhere
        // between frames don't bend the arc.
        transform.position = lastPosition;
        // Velocity is updated before the position step.
        velocity += curGravity * Time.deltaTime;
        Vector3 offset = velocity * Time.deltaTime;
        transform.position += offset;

        if (rotate)
        {
            transform.forward = velocity.normalized;
        }

        lastPosition = transform.position;
		// The velocity.y < 0 test stops a throw that starts at or below the target height from
		// ending on the way up.
		if (transform.position.y <= minY && velocity.y < 0)
		{
			start = false;
			if (OnThrowingFinished != null)
			{
				OnThrowingFinished();
			}
		}
		
    }

    public void Pause()
    {
        if (start)
        {
            start = false;
            paused = true;
        }
    }

    /// <summary>
    /// Only restarts a flight stopped by Pause, never one that already finished.
    /// </summary>
    public void Resume()
    {
        if (paused)
        {
            start = true;
            paused = false;
        }
    }
}
