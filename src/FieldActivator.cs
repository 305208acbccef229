using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// While the player is inside this trigger, the field runs spark particles at the bike point, a
/// shadow particle and an offset-swapping texture, and renders through a field camera.
/// </summary>
public class FieldActivator : ActivableObject 
{
	public float defaultHeightForParticles;
	public float minimumScooterSpeed;
	public float minimumSpeedToDelaySpawn;
	public float distanceDelayMultiply;
	public float beginingSpawnDecrease;
	public float maxZ;
	public float maxZSpeed;
	
	//variable for the fieldshader
	public Transform flowersTransform;
	public Vector2 offset;
	public ParticleSystem shadowParticleSystem;
	public float speed;
	public float minimumDistanceToDisableShadow;
	public GameObject fieldTexture1;
	public Camera fieldCamera;
	
	public MeshRenderer renderer;
	Quaternion defaultQuaternionForParticles;
	public List<GameObject> particlePrefabs = new List<GameObject>();
	List<ParticleSystem> particleSystems = new List<ParticleSystem>();
	List<Transform> particleTransforms = new List<Transform>();
	List<float> particleAmounts = new List<float>();
	List<FlowerRotation> flowersToRotate= new List<FlowerRotation>();
	Collider thisCollider;
	Transform thisTransform;
	
	bool isInvokingDistanceDelay;
	bool runDistanceDelay;
	bool isInvokingShadowDelay;
	Transform shadowParticleSystemParent; //this is a tranform used to get the shadow droped under the boy( also is used to make the shadow follow the boy )
	
	//variables to handle the shader
	Vector2 basicOffset;
	Vector3 defaultShadowScale;
	
	
	void Start () 
	{
		thisTransform = transform;
		// OnTriggerEnter and OnTriggerExit need this collider to stay enabled.
		thisCollider = collider;
		thisCollider.enabled = true;
		
		//access the offset of the mainTexture of the object
		basicOffset = fieldTexture1.renderer.material.GetTextureOffset("_MainTex");
		
		for (int i = 0; i < particlePrefabs.Count; i++)
		{
			// The three lists share one index: system, its transform, and its emission rate.
			particleSystems.Add((Instantiate(particlePrefabs[i]) as GameObject).GetComponent<ParticleSystem>());
			particleTransforms.Add(particleSystems[i].transform);
			particleSystems[i].transform.parent = thisTransform;
			particleSystems[i].Stop();
			// The rate is saved because MainSequence overwrites emissionRate, dividing or
			// restoring it.
			particleAmounts.Add(particleSystems[i].emissionRate);
		}
		
		//storing the variables to make the particles work. since they are set to SimulationSpace -> World
		defaultQuaternionForParticles = particleTransforms[0].rotation;
		
		//collecting the flowers so they can be shown and hidden
		if (flowersTransform != null) //to avoid having no correct set up
		{
			int flowerCount = flowersTransform.childCount;
			
			for (int i = 0; i < flowerCount; i++) 
			{
				flowersToRotate.Add(flowersTransform.GetChild(i).GetComponent<FlowerRotation>());
			}
		}
		
		//this thing will work untill the pandas somehow manages to escape the 
		//field defined by OnTriggerEnter and OnTriggerExit
		shadowParticleSystemParent = ZenleTixPostman.zenleTixPostman.fieldShadowParticlePoint;
		defaultShadowScale = shadowParticleSystem.transform.localScale;
		
		// The camera stays off until the player enters.
		fieldCamera.enabled = false;
	}
	
	public override void ActivateObject()
	{
		//to keep the field on it's place.
		collider.enabled = true;
		
		//causes the flowers to pop up
		for (int i = 0; i < flowersToRotate.Count; i++)
		{
			flowersToRotate[i].gameObject.SetActive(true);
		}
		
		renderer.enabled = true;
		base.ActivateObject();
	}
	
	public override void DeactivateObject()
	{
		//to keep the field on it's place.
		collider.enabled = true;
		
		//hides the flowers
		for (int i = 0; i < flowersToRotate.Count; i++)
		{
			flowersToRotate[i].gameObject.SetActive(false);
		}
		
		renderer.enabled = false;
		base.DeactivateObject();
	}
	
	
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player")
		{
			// Stopping first prevents a second entry from running two MainSequences or
			// TextureChangers at once.
			StopAllCoroutines();
			StartCoroutine(MainSequence());
			
			//handling the shader
			StartCoroutine(TextureChanger());
			
			TurnOnFieldCamera();
			
			//restoring the shadow parent and its position
			shadowParticleSystem.transform.parent = shadowParticleSystemParent;
			shadowParticleSystem.transform.localPosition = Vector3.zero;
			shadowParticleSystem.transform.localScale = defaultShadowScale;
			
			//making the sound play for scooton
			ZenleTixPostman.zenleTixPostman.PlayInFieldSound();
		}
		else
		{
			// This collider and the other one no longer collide, and the pair stays ignored.
			Physics.IgnoreCollision(thisCollider, col);
		}
	}
	
	void TurnOnFieldCamera()
	{
		Transform camTransform = fieldCamera.transform;
		// At zero local offset, the field camera sees from the main camera's viewpoint while the
		// player is in the field.
		camTransform.parent = Camera.main.transform;
		camTransform.localPosition = Vector3.zero;
		camTransform.localRotation = Quaternion.identity;
		fieldCamera.enabled = true;
	}
	
	void TurnOffFieldCamera()
	{
		Transform camTransform = fieldCamera.transform;
		camTransform.parent = thisTransform;
		fieldCamera.enabled = false;
	}
	
	IEnumerator MainSequence()
	{
		#region INITIALIZATION
		//this IEnumerator becomes a little like state machine
		
		//assgining the particles to the bike point in ZenleTixPostman
		for (int i = 0; i < particleSystems.Count; i++) 
		{
			particleTransforms[i].AddParent(ZenleTixPostman.zenleTixPostman.bikeGroundParticlePoint, null, null, defaultQuaternionForParticles);
			// Height is set in world y after the particles follow the bike point.
			particleTransforms[i].position = new Vector3(particleTransforms[i].position.x,defaultHeightForParticles, particleTransforms[i].position.z);
		}
		#endregion
		
		while (true)
		{
			float currentSpeed = PandaPhysicManager.pandaPhysicManager.GetScooterSpeed();
			
			//if they don't make this decision, then even in the beginning it would have sparks trail which I'm not sure if it would look nice
			if (currentSpeed >= minimumScooterSpeed)
			{
				for (int i = 0; i < particleSystems.Count; i++) 
				{
					if (!particleSystems[i].isPlaying) 
					{
						particleSystems[i].Play();
						shadowParticleSystem.Play();
					}
					
					//if the scooter reach the minumimSpeedToDelaySpawn it will start adding some delayed sparks behind the normal
					//trail (better effect in game)
					if (currentSpeed > minimumSpeedToDelaySpawn)
					{
						//this is to make the particles spawn behind in the z direction
						//it calculates the distance in z decreasing.
							float delay = Mathf.Abs(currentSpeed - minimumSpeedToDelaySpawn) * -1f * Time.deltaTime;
							
							particleTransforms[i].localPosition = new Vector3(0f,defaultHeightForParticles,0f);
							particleTransforms[i].localPosition = new Vector3(0f,defaultHeightForParticles,delay * distanceDelayMultiply);
						particleSystems[i].emissionRate = particleAmounts[i];
					}
					else
					{
						//this is to make that the field have the sparks trail smaller every time the scooter goes faster
						particleSystems[i].emissionRate = particleAmounts[i] / beginingSpawnDecrease;
						particleTransforms[i].localPosition = new Vector3(0f,defaultHeightForParticles,0f);
					}
				}

				// At speed, the loop waits 0.1 s and then a frame. Below minimumScooterSpeed it
				// checks every frame.
				yield return new WaitForSeconds(0.1f);
			}
			else
			{
				for (int i = 0; i < particleSystems.Count; i++) 
				{
					particleSystems[i].Stop();
					shadowParticleSystem.Stop();
				}
			}
			
			yield return null;
		}
	}
	
	//a piece of code for the distance of the sparks particle
	IEnumerator DelayParticlePosChange()
	{
		isInvokingDistanceDelay = true;
		float tempZ = 0f;
		while (tempZ > maxZ && runDistanceDelay)
		{
			for (int i = 0; i < particleSystems.Count; i++) 
			{
				particleTransforms[i].localPosition = new Vector3(0f,defaultHeightForParticles,tempZ);
				tempZ -= maxZSpeed * Time.deltaTime;
				yield return new WaitForSeconds(0.1f);
			}
		}
		isInvokingDistanceDelay = false;
		yield break;
	}
	
	void OnTriggerExit(Collider col)
	{
		if (col.tag == "Player")
		{
			// This ends MainSequence and TextureChanger. The texture keeps whichever offset it had
			// last.
			StopAllCoroutines();
			runDistanceDelay = false;
			isInvokingDistanceDelay = false;
			
			for (int i = 0; i < particleSystems.Count; i++) 
			{
				particleSystems[i].Stop();
				shadowParticleSystem.Stop();
				// The particles go back under the field, so they stay here until the next entry.
				particleTransforms[i].AddParent(thisTransform);
			}
			
			TurnOffFieldCamera();
			
			//here is when the shadow needs to stay behind
			shadowParticleSystem.transform.parent = thisTransform;
			
			//stopping the sound for scooton
			ZenleTixPostman.zenleTixPostman.StopInFieldSound();
		}
	}
	
	IEnumerator TextureChanger()
	{
		bool changed = false;
		
		while (true)
		{
			if (!changed)
			{
				// The texture swaps between offset and basicOffset every speed seconds.
				fieldTexture1.renderer.material.SetTextureOffset("_MainTex", offset);
				changed = true;
			}
			else
			{
				changed = false;
				fieldTexture1.renderer.material.SetTextureOffset("_MainTex", basicOffset);
			}
			yield return new WaitForSeconds(speed);
		}
	}
}
