using UnityEngine;

namespace Host.Scenes
{
	/// Leaving the post office for the map. In the post office: the last station, where the panda
	/// takes the mail from the scale (its take and carry states, its hand) and walks out through the door. On the map:
	/// the card branch of the panda's walk onto the bike (no box thrown), the scooter's basket (one floor a parcel,
	/// stacked up behind the panda) and a MailFactory whose postcards refill the bag (it makes parcels too).
	public static class LeaveScenes
	{
		public static void Postoffice(Panda panda, Toto toto, Door door, Renderer[] renderersToHide)
		{
			Animator animator = panda.GetComponent<Animator>();
			animator.AddState("HoldGiftWalk", 1f, true);
			animator.AddState("HoldGiftIdle", 2f, true);
			// Each take state fires OnDeliverableGrabbed at its midpoint (0.6 of 1.2 s, 0.5 of 1
			// s) and OnTakeFinished at its last moment; move both events if a length changes.
			animator.AddState("TakeGift", 1.2f).Event(0.6f, "OnDeliverableGrabbed").Event(1.2f, "OnTakeFinished");
			animator.AddState("TakePostcard", 1f).Event(0.5f, "OnDeliverableGrabbed").Event(1f, "OnTakeFinished");
			SceneKit.Set(panda, "handTransform", SceneKit.Object("PandaHand", panda.transform, new Vector3(0f, 0.1f, 0.4f)).transform);

			// Both paths use offsets of their ends: getGiftPath's inner points are (0.5, 0.8,
			// -0.4) and (-0.5, 0.8, -0.8); leavePostofficePath's are (-3.5, 0.8, 1.5) and (0, 0.8,
			// -0.4).
			Vector3 counter = new Vector3(-1f, 0.8f, -0.8f), scale = new Vector3(1f, 0.8f, -0.4f), outside = new Vector3(-4.5f, 0.8f, 2.5f);
			SceneKit.Add<LeavePostofficeScene>(SceneKit.Object("LeavePostoffice"),
				"sceneCamera", PostofficeScene.Station("LeaveCamera", new Vector3(-1f, 1.8f, -5.5f), new Vector3(-1f, 1.1f, 0f), 60f),
				"renderersToHide", renderersToHide, "panda", panda, "toto", toto, "door", door,
				"getGiftPath", PostofficeScene.Path("GetGiftPath", counter, scale + new Vector3(-0.5f, 0f, 0f), counter + new Vector3(0.5f, 0f, 0f), scale),
				"leavePostofficePath", PostofficeScene.Path("LeavePostofficePath", scale, outside + new Vector3(1f, 0f, -1f), scale + new Vector3(-1f, 0f, 0f), outside),
				"totoLookPandaTarget", panda.pandaHead);
		}

		public static void Map(GameObject panda)
		{
			Animator animator = panda.GetComponentInChildren<PandaAnimation>().GetComponent<Animator>();
			// Same 3 s length and 2.8 s OnPandaGotOnBike as LeavePostofficeInitial, but without
			// its 1.5 s OnThrowBoxOnBike.
			animator.AddState("LeavePostofficeWithCard", 3f, false, "on_bike", 5).Event(2.8f, "OnPandaGotOnBike");
			// While hasCard is true, LeavePostofficeInitial gives way to this state.
			animator.AddTransition("hasCard", "LeavePostofficeWithCard", true, "LeavePostofficeInitial");
			GameObject basket = SceneKit.Object("Basket", panda.transform, new Vector3(0f, 0.3f, -0.6f));
			// One floor per possible addressee, each 0.35 above the last (floor 2 at 0.7); all
			// start inactive.
			ParcelHolderOnBike[] floors = new ParcelHolderOnBike[PostmanManager.maxCountAdressee];
			for (int i = 0; i < floors.Length; i++)
			{
				floors[i] = SceneKit.Add<ParcelHolderOnBike>(SceneKit.Object("BasketFloor" + i, basket.transform, new Vector3(0f, 0.35f * i, 0f)), "floor", i);
				floors[i].gameObject.SetActive(false);
			}
			// The Basket is made only after every floor exists, so it gets the full array.
			SceneKit.Set(panda.GetComponent<ZenleTixPostman>(), "_basket", SceneKit.Add<Basket>(basket, "parcelsHolderOnBike", floors));

			// Placed 10 m below the map's ground level (y 0).
			CinematicScenes.Factory(new Vector3(0f, -10f, 0f));
		}
	}
}
