using UnityEngine;

/// <summary>
/// A tree: bumped, it shakes and drops its item (a fruit) onto the panda's head.
/// </summary>
public class TreeInteraction : ShakableObstacleInteraction
{
	public GameObject itemToDrop;
	public float dropHeight = 3f;

	public override void ProcessInteractable(IInteractable interactable)
	{
		interactable.InteractTree(this);
	}

	public void DropItemToPandaHead()
	{
		if (itemToDrop != null) {
			Vector3 head = ZenleTixPostman.zenleTixPostman.pandaHeadPoint.position;
			GameObject item = (GameObject)Instantiate(itemToDrop, head + Vector3.up * dropHeight, Quaternion.identity);
			item.SetActive(true);
		}
	}
}
