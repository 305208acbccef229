/*
 * Shows an animal stamp as a tk2d sprite chosen by name: the animal type, lowercased, is the
 * sprite name. The sprite starts hidden until DisplayStamp is called. Each public method runs
 * Initialize first, so the methods work even when called before Start.
 */
using UnityEngine;

public class Stamp : MonoBehaviour 
{
	tk2dSprite 	stampSprite;
	
	public AnimalType animalType { get; set; }
	
	void Start () 
	{
		Initialize();
	}
	
	void Initialize ()
	{
		if(stampSprite == null)
		{
			stampSprite 				= GetComponentInChildren<tk2dSprite>();
			stampSprite.renderer.enabled 	= false;
		}
	}
	
	public void SetAnimalType (AnimalType anAnimalType)
	{
		if(stampSprite == null)
		{
			Initialize();
		}
		
		animalType			= anAnimalType;
		stampSprite.spriteId 	= stampSprite.GetSpriteIdByName(animalType.ToString().ToLower());
	}
	
	public void DisplayStamp ()
	{
		if(stampSprite == null)
		{
			Initialize();
		}
		
		stampSprite.renderer.enabled = true;	
	}
	
	public void HideStamp ()
	{
		if(stampSprite == null)
		{
			Initialize();
		}
		
		stampSprite.renderer.enabled = false;
	}
}
