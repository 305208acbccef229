/*
 * Base component for each map animal: it records the animal's type and gift point, finds its
 * required AnimalStateMachine in Awake, and returns the transform of its mail interaction object.
 */
using UnityEngine;

[RequireComponent(typeof(AnimalStateMachine))]
public class PostmanAnimal : MonoBehaviour
{
	public AnimalType animalType;
	public Transform giftPosition;

	[SerializeField]
	private AnimalMailInteraction animalMailInteraction;

	public AnimalStateMachine animalStateMachine { get ; private set; }

	protected virtual void Awake()
	{
		animalStateMachine = GetComponent<AnimalStateMachine>();
	}
	protected virtual void Start()
	{
	}
	
	void Update()
	{
	}

	public Transform GetMailInteractionTransform()
	{
		return this.animalMailInteraction.transform;
	}
}
