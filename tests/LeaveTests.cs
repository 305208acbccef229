/*
 * Tests build a post office or map scene through Player and fill Bag.bag by playing ParcelGame, by
 * adding mail directly, or leave it as it is. They then follow each parcel box by its transform
 * parent: the panda's hand, BoxTransform, and the BasketFloor0, 1 and 2 stack. The bag's contents
 * carry from the post office to the map. Mail added before the script is therefore still there
 * when the map checks the basket and the refill.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// Leaving the post office for the map and the scooter's basket: the "postoffice" builder's last
/// station, the level loader's join and the "map" builder's basket, driven by the input commands.
public class LeaveTests
{
	/// A parcel for the pig, from the counter through the minigame to the stamp licked by Toto (the README's script).
	static readonly string[] ParcelGame =
	{
		"tap ParcelPile", "wait 1.2", "tap StampPig", "wait 2.5", "tap GiftHolder3", "tap Next", "wait 1.5", "tap BoxPlace1",
		"tap OkButton", "wait 6", "press Lever", "move 700 500", "wait 3", "release", "wait 2", "drag FillableLid 0 200 1",
		"wait 4", "press StampToStick", "move 400 445", "wait 1", "release", "wait 4"
	};

	static Transform Find(string name)
	{
		return Player.Find(name).transform;
	}

	/// The post office with mail of an earlier round in the bag: a parcel for the cat that was on the bike.
	static Player PostofficeWithAnOldParcel()
	{
		Player player = new Player();
		player.Start("postoffice");
		player.Wait(6f);
		// The cat parcel is marked as already on the bike, so on the map it sits on BasketFloor0
		// before the new pig parcel is thrown.
		Parcel old = (Parcel)MailFactory.mailFactory.GenerateMail(MailType.ParcelWithGift, AnimalType.Cat);
		old.wasOnBike = true;
		Bag.bag.AddDeliverable(old);
		return player;
	}

	static Parcel BagParcel(AnimalType animal)
	{
		return (Parcel)Bag.bag.GetDeliverableFor(animal);
	}

	[Fact]
	public void WithTheBagFullThePandaTakesTheBoxFromTheScaleAndWalksOutThenTheMapLoads()
	{
		Player player = PostofficeWithAnOldParcel();
		// With this dog postcard added, the leave scene is current right after the script, with no
		// ToMap tap.
		Bag.bag.AddDeliverable(MailFactory.mailFactory.GenerateMail(MailType.Postcard, AnimalType.Dog));
		player.RunScript(ParcelGame);
		Assert.IsType<LeavePostofficeScene>(SceneStepManager.sceneStepManager.currentScene);
		Transform box = MinigamesManager.minigamesManager.deliverableOnScale;

		// At 3.5 s the box from the scale is in PandaHand and the map has not loaded; it loads
		// within the next 2.5 s.
		player.Wait(3.5f);
		Assert.Same(Find("PandaHand"), box.parent);
		Assert.Equal("HoldGiftWalk", Player.Find("Panda").GetComponent<Animator>().CurrentStateName());
		Assert.DoesNotContain(Engine.Lines, l => l.EndsWith("scene: map"));
		player.Wait(2.5f);

		Assert.Equal("map", Engine.LoadedLevelName);
		Assert.Same(Find("BoxTransform"), BagParcel(AnimalType.Pig).parcelBox.transform.parent);
	}

	[Fact]
	public void OnTheMapTheBoxIsThrownOntoTheNextFloorThePandaGetsOnTheBikeTheBagIsRefilledAndTheBoxesStayForTheNextTrip()
	{
		Player player = PostofficeWithAnOldParcel();
		player.RunScript(ParcelGame);
		player.Run("tap ToMap");
		player.Wait(0.5f);
		// The panda enters the map at FromPostofficePoint, not at the BackPostofficePoint used
		// when the map is loaded from the intro.
		Assert.Equal(Find("FromPostofficePoint").position, Find("Panda").position);
		Assert.Same(Find("BoxTransform"), BagParcel(AnimalType.Pig).parcelBox.transform.parent);
		Assert.Same(Find("BasketFloor0"), BagParcel(AnimalType.Cat).parcelBox.transform.parent);

		player.Wait(3f);
		// Three seconds later the pig box sits on BasketFloor1, above the cat box, and its parcel
		// is marked as on the bike.
		Assert.Same(Find("BasketFloor1"), BagParcel(AnimalType.Pig).parcelBox.transform.parent);
		Assert.True(BagParcel(AnimalType.Pig).wasOnBike);
		Assert.True(Player.Find("ToPostOffice").GetComponent<ButtonBase>().isShown);
		Assert.IsType<IdleState>(PandaStateMachine.pandaStateMachine.currentState);
		Assert.Single(Engine.Lines, l => l.EndsWith("anim: PandaModel LeavePostofficeInitial"));
		// The refill brings the bag to maxCountAdressee. The last item is a postcard for neither
		// the cat nor the pig, and that animal's head is shown.
		IDeliverable card = Bag.bag.deliverableList.Last();
		Assert.Equal(PostmanManager.maxCountAdressee, Bag.bag.deliverableList.Count);
		Assert.IsType<Postcard>(card);
		Assert.DoesNotContain(card.addressee, new[] { AnimalType.Cat, AnimalType.Pig });
		Assert.True(Player.Find(card.addressee + "Head").activeSelf);

		player.Run("tap ToPostOffice");
		player.Wait(7f);
		player.Run("tap ToMap");
		player.Wait(1f);
		// Unity's == treats a destroyed box as null, so this checks that the cat box survived the
		// trip to the post office and back.
		Assert.True(BagParcel(AnimalType.Cat).parcelBox != null);
		Assert.Same(Find("BasketFloor0"), BagParcel(AnimalType.Cat).parcelBox.transform.parent);
		Assert.Same(Find("BasketFloor1"), BagParcel(AnimalType.Pig).parcelBox.transform.parent);
	}

	[Fact]
	public void WithoutANewParcelThePandaComesOutWithTheCardAndThrowsNothing()
	{
		Player player = new Player();
		player.Start("postoffice");
		player.Wait(6f);
		player.Run("tap ToMap");
		player.Wait(3.5f);

		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: PandaModel LeavePostofficeWithCard"));
		// GetComponentsInChildren with true includes inactive holders, so every basket floor is
		// checked to be hidden.
		Assert.All(Player.Find("Basket").GetComponentsInChildren<ParcelHolderOnBike>(true), f => Assert.False(f.gameObject.activeSelf));
		Assert.True(Player.Find("ToPostOffice").GetComponent<ButtonBase>().isShown);
		Assert.All(Bag.bag.deliverableList, m => Assert.IsType<Postcard>(m));
	}

	static Parcel NewParcel(int i)
	{
		// Parcel and box are built as separate objects and joined by AttachParcelBox, without the
		// mail factory.
		Parcel parcel = new GameObject("Parcel" + i).AddComponent<Parcel>();
		parcel.AttachParcelBox(new GameObject("Box" + i).AddComponent<ParcelBox>());
		return parcel;
	}

	[Fact]
	public void ParcelsStackOnTheBasketFloorsAndShiftDownWhenOneIsTaken()
	{
		Player player = new Player();
		player.Start("intro");
		// Loading the map from the intro puts the panda at BackPostofficePoint.
		PostmanLoader.LoadLevel(PostmanLoader.LevelType.MapLevel);
		player.Wait(0.5f);
		Assert.Equal(Find("BackPostofficePoint").position, Find("Panda").position);
		Parcel[] parcels = Enumerable.Range(0, 3).Select(NewParcel).ToArray();
		// Boxes take the floors in the order they are put in: 0, then 1, then 2.
		foreach (Parcel parcel in parcels) parcel.PutInBasket(true);
		for (int i = 0; i < 3; i++) Assert.Same(Find("BasketFloor" + i), parcels[i].parcelBox.transform.parent);

		// Taking the bottom box returns it under its own parcel at scale one, and within 2 s the
		// two others move down one floor each.
		parcels[0].RemoveFromBasket(true);
		player.Wait(2f);

		Assert.Same(parcels[0].transform, parcels[0].parcelBox.transform.parent);
		Assert.Equal(Vector3.one, parcels[0].parcelBox.transform.localScale);
		Assert.Same(Find("BasketFloor0"), parcels[1].parcelBox.transform.parent);
		Assert.Same(Find("BasketFloor1"), parcels[2].parcelBox.transform.parent);
		Assert.Equal(Vector3.one, parcels[2].parcelBox.transform.localScale);
		// With false, the parcel goes onto the top free floor, now BasketFloor2.
		parcels[0].PutInBasket(false);
		Assert.Same(Find("BasketFloor2"), parcels[0].parcelBox.transform.parent);
	}
}
