/*
 * Instantiates the prefab whose giftType matches at the generator's position and rotation, or that
 * of a randomly picked prefab; a type with no prefab logs a warning and gives null.
 */
using UnityEngine;

/// <summary>
/// Makes the gifts of the MailFactory from its prefabs, one prefab per GiftType.
/// </summary>
public class GiftGenerator : MonoBehaviour {

	public ParcelGift[] giftPrefabs;

	public ParcelGift GenerateGift(GiftType giftType)
	{
		ParcelGift prefab = GetGiftByType(giftType);
		if(prefab == null)
		{
			Debug.LogWarning("GiftGenerator : no gift prefab for " + giftType);
			return null;
		}
		ParcelGift gift = (ParcelGift) Instantiate(prefab, transform.position, transform.rotation);
		gift.giftType = giftType;
		return gift;
	}

	public ParcelGift GenerateRandomGift()
	{
		ParcelGift gift = null;
		// With no prefabs, null is returned without drawing a number.
		if(giftPrefabs.Length > 0)
		{
			int randomGiftIndex = Mathf2.BetterRandomInt(0, giftPrefabs.Length - 1);
			gift = GenerateGift(giftPrefabs[randomGiftIndex].giftType);
		}
		return gift;
	}

	ParcelGift GetGiftByType(GiftType giftType)
	{
		foreach(ParcelGift item in giftPrefabs)
		{
			// The first prefab of a type wins; later prefabs with the same type are never found by
			// type.
			if(giftType == item.giftType)
				return item;
		}
		return null;
	}
}
