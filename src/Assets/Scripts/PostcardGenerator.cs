/*
 * Builds postcards by cloning the first prefab in postcardPrefabs whose postcardType matches the
 * request.
 */
using UnityEngine;

public class PostcardGenerator : MonoBehaviour {

	public Postcard[] postcardPrefabs;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public Postcard GeneratePostcard(PostcardType postcardType)
	{
		// GetPostcardByType returns null when no prefab has the requested type.
		Postcard p = (Postcard) GameObject.Instantiate(GetPostcardByType(postcardType));
		p.postcardType = postcardType;
		return p;
	}

	public Postcard GenerateRandomPostcard()
	{
		Postcard p = null;
		// Returns null for an empty prefab list; otherwise it passes 0 and Length-1 as the index
		// bounds and clones by that prefab's type.
		if(postcardPrefabs.Length > 0)
		{
			int randomPostcardIndex = Mathf2.BetterRandomInt(0, postcardPrefabs.Length-1);
			p = GeneratePostcard(postcardPrefabs[randomPostcardIndex].postcardType);
		}
		return p;
	}
	
	Postcard GetPostcardByType(PostcardType postcardType)
	{
		foreach(Postcard item in postcardPrefabs)
		{
			if(postcardType == item.postcardType)
				return item;
		}
		
		return null;
	}
}
