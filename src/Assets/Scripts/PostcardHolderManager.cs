/*
 * Keeps at most one PostcardHolder chosen. It listens to every child holder, toggles the choice on
 * each selection and raises OnPostcardHolderSelected for a new choice. Holder colliders start
 * disabled and are disabled again after every selection, so ActivatePostcardsHolderCollider must
 * be called before the player can pick.
 */
using UnityEngine;

public class PostcardHolderManager : MonoBehaviour {

	public delegate void PostcardHolderManagerHandler(PostcardHolder postcardHolder);
	public event PostcardHolderManagerHandler OnPostcardHolderSelected;

	public Transform showPostcardPoint;
	PostcardHolder[] postcardHolders;
	PostcardHolder postcardHolderSelected = null;

	DragRotation shelfRotation ;

	public static PostcardHolderManager postcardHolderManager
	{
		get;
		set;
	}
	
	void Awake()
	{
		if (postcardHolderManager == null)
		{
			postcardHolderManager = this;
		}
		else
		{
			Destroy(this);
		}
		// The shelf's drag rotation is stopped whenever a card is brought forward.
		shelfRotation = GetComponentInChildren<DragRotation>();
	}
	
	void OnDestroy()
	{
		if (postcardHolderManager == this)
		{
			postcardHolderManager = null;
		}
	}

	void Start () {
		postcardHolders = GetComponentsInChildren<PostcardHolder>();
		foreach(PostcardHolder tmpPostcardHolder in postcardHolders)
		{
			tmpPostcardHolder.OnPostcardSelected += PostcardHolderSelected;
		}

		DesactivatePostcardsHolderCollider();
	}

	void PostcardHolderSelected(PostcardHolder postcardHolder)
	{
		// Si ya hay uno seleccionado, lo dejamos
		if(postcardHolderSelected != null)
		{
			// Tapping the chosen holder again puts it back and leaves none chosen; tapping another
			// puts the old one back and chooses the new one.
			postcardHolderSelected.PutBack(true);

			if(postcardHolderSelected != postcardHolder)
			{
				postcardHolderSelected = postcardHolder;
			}
			else 
			{
				postcardHolderSelected = null;

			}
		}
		else
		{
			postcardHolderSelected = postcardHolder;
		}

		if(postcardHolderSelected != null)
		{
			postcardHolder.BringFront(showPostcardPoint);
			shelfRotation.StopRotationInertia();

			OnPostcardHolderSelected(postcardHolderSelected);
			DesactivatePostcardsHolderCollider();
			// After a selection every holder, including the chosen one, has its collider off.
			postcardHolderSelected.collider.enabled = false;
		}
		else
		{
			// With nothing chosen, the Next button is hidden and all holders become selectable.
			InGameUIPostoffice.inGameUIPostoffice.HideButton( UIButtonType.Next, true );
			ActivatePostcardsHolderCollider();
		}
	}

	public void DesactivatePostcardsHolderCollider()
	{
		foreach(PostcardHolder tmpPostcardHolder in postcardHolders)
		{
			tmpPostcardHolder.collider.enabled = false;
		}
	}

	public void ActivatePostcardsHolderCollider()
	{
		foreach(PostcardHolder tmpPostcardHolder in postcardHolders)
		{
			tmpPostcardHolder.collider.enabled = true;
		}
	}

	public PostcardHolder GetPostcardHolderSelected
	{
		get {
			return postcardHolderSelected;
		}
	}
	
	public void Reset()
	{
		if(postcardHolderSelected != null)
		{
			// Unlike a tap, Reset puts the card back without sound.
			postcardHolderSelected.PutBack(false);
			postcardHolderSelected = null;
		}
		
		DesactivatePostcardsHolderCollider();
	}
}
