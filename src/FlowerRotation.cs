/*
 * Sways a flower back and forth about its local z axis. Because Transform.Rotate turns relative to
 * the current rotation, the accumulated angle is tracked in customVector. Motion starts after a
 * random delay, and after every flowerWiggleTime reversals the swing amplitude and speed are
 * re-randomized. A Player trigger raises the speed cap, which then decays back.
 */
using UnityEngine;
using System.Collections;

public class FlowerRotation : MonoBehaviour 
{
	public float defaultRotationSpeedMax;
	public float defaultRotationReduction;
	public float defaultHitSpeed;
	public byte maxAngle;
	public byte flowerWiggleTime;
	
	Transform myTransform;
	bool isRight;
	byte flowerWiggleCurrent;
	CustomVector3 customVector;
	float rotationSpeedMax;
	float currentRotationSpeed;
	Quaternion quaternion;
	bool canMove;
	float defaultAngle;
	
	void Start()
	{
		myTransform = transform;
		quaternion = myTransform.localRotation;
		customVector = new CustomVector3(0,0,0);
		
		rotationSpeedMax = defaultRotationSpeedMax;
		
		// The random 0.05 to 3.06 second delay keeps the flowers from swaying in step.
		Invoke("DelayStart",Random.Range(0.05f,3.06f));
		
		// The inspector value of maxAngle is kept as the upper bound for later random amplitudes.
		defaultAngle = maxAngle;
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			rotationSpeedMax = defaultHitSpeed;
		}
	}
	
	void DelayStart()
	{
		RandomizeMovement();
		canMove = true;
	}
	
	void Update()
	{
		if (canMove)
		{
			if (!isRight)
			{
				// After a Player hit, the cap falls by defaultRotationReduction per second until
				// it is no longer above defaultRotationSpeedMax.
				if (rotationSpeedMax > defaultRotationSpeedMax)
				{
					rotationSpeedMax -= defaultRotationReduction * Time.deltaTime;
				}
				
				// The speed slows toward the ends of the swing. With a cap of 30 and maxAngle 10,
				// z = 0 gives 31 degrees per second, z = 5 gives 16, and z = 10 or beyond gives 1.
				currentRotationSpeed = rotationSpeedMax + 1f - rotationSpeedMax * Mathf.Clamp01(Mathf.Abs(customVector.z)/maxAngle * 1.0f);
				
				myTransform.Rotate(Vector3.forward, currentRotationSpeed * Time.deltaTime);
				customVector.z += currentRotationSpeed * Time.deltaTime;
				// Reverses one degree short of maxAngle, and each reversal counts as one wiggle.
				if (customVector.z >= maxAngle - 1) 
				{
					isRight = true;
					flowerWiggleCurrent += 1;
				}
			}
			else
			{
				if (rotationSpeedMax > defaultRotationSpeedMax)
				{
					rotationSpeedMax -= defaultRotationReduction * Time.deltaTime;
				}
				
				currentRotationSpeed = rotationSpeedMax + 1f - rotationSpeedMax * Mathf.Clamp01(Mathf.Abs(customVector.z)/maxAngle * 1.0f);
				
				myTransform.Rotate(Vector3.back,currentRotationSpeed * Time.deltaTime);
				customVector.z -= currentRotationSpeed * Time.deltaTime;
				if (customVector.z <= -maxAngle + 1) 
				{
					isRight = false;
					flowerWiggleCurrent += 1;
				}
			}
			
			if (flowerWiggleCurrent == flowerWiggleTime)
			{
				RandomizeMovement();
				flowerWiggleCurrent = 0;
			}
		}
	}
	
	void RandomizeMovement()
	{
		// Random.Range gets a float bound here, so the amplitude is a float from 5 to defaultAngle
		// truncated to a byte. For example, a defaultAngle of 20 gives 5 to 20.
		maxAngle = (byte)Random.Range(5,defaultAngle);
		defaultRotationSpeedMax = Random.Range(15f,50f);
	}
	
	IEnumerator RotateObject()
	{
		currentRotationSpeed = defaultRotationSpeedMax;
		flowerWiggleCurrent = 0;
		// Each reversal lowers the speed by defaultRotationReduction. After flowerWiggleTime
		// reversals the loop ends and the angle is brought back to zero.
		while (flowerWiggleCurrent < flowerWiggleTime)
		{
			if (!isRight)
			{
				customVector.MoveTowards(customVector,new CustomVector3(0,0,maxAngle),currentRotationSpeed * Time.deltaTime);
				myTransform.localRotation = Quaternion.Euler(customVector.GetVector());
				if (customVector.z >= maxAngle) 
				{
					isRight = true;
					flowerWiggleCurrent += 1;
					currentRotationSpeed -= defaultRotationReduction;
				}
			}
			else
			{
				customVector.MoveTowards(customVector,new CustomVector3(0,0,-maxAngle),currentRotationSpeed * Time.deltaTime);
				myTransform.localRotation = Quaternion.Euler(customVector.GetVector());
				if (customVector.z <= -maxAngle) 
				{
					isRight = false;
					flowerWiggleCurrent += 1;
					currentRotationSpeed -= defaultRotationReduction;
				}
			}
			yield return null;
		}
		// These two loops ease the accumulated angle back to zero from whichever side it ended on,
		// pinning it to 0 if a step overshoots.
		while (customVector.z < 0)
		{
			customVector.MoveTowards(customVector,new CustomVector3(0,0,0),currentRotationSpeed * Time.deltaTime);
			myTransform.localRotation = Quaternion.Euler(customVector.GetVector());
			if (customVector.z > 0)
			{
				customVector.z = 0;
				myTransform.localRotation = Quaternion.Euler(customVector.GetVector());
			}
			yield return null;
		}
		while (customVector.z > 0)
		{
			customVector.MoveTowards(customVector,new CustomVector3(0,0,0),currentRotationSpeed * Time.deltaTime);
			myTransform.localRotation = Quaternion.Euler(customVector.GetVector());
			if (customVector.z < 0)
			{
				customVector.z = 0;
				myTransform.localRotation = Quaternion.Euler(customVector.GetVector());
			}
			yield return null;
		}
	}
}
