/*
 * The minigame tests reach their step through a chain of helpers, each starting from the one
 * before: the gift shelves, the box shelf, the filling table, the filled box and the stamped
 * parcel. Steps are driven by Run commands and waits. Results are read from MinigamesManager,
 * SceneStepManager's current scene, the printed lines and Bag.bag. Counter instead starts the post
 * office bare and makes mail straight from MailFactory for the bag tests.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The parcel minigame and the mail it makes, in the host's "postoffice" scene, driven by
/// its input commands from the counter.
public class ParcelTests
{
	static T Get<T>(string name) where T : Component
	{
		return Player.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Both properties read the live managers, so they show the state of the newest started scene.
	/// </summary>
	static Parcel ParcelInCreation { get { return MinigamesManager.minigamesManager.parcelInCreation; } }

	static IPostmanScene CurrentScene { get { return SceneStepManager.sceneStepManager.currentScene; } }

	/// From the counter to the gift shelves, for the pig.
	static Player AtTheGiftShelves()
	{
		Player player = new Player();
		player.Start("postoffice");
		player.Wait(6f);
		player.Run("tap ParcelPile");
		player.Wait(1.2f);
		// Tapping StampPig makes the pig the addressee checked later.
		player.Run("tap StampPig");
		player.Wait(2.5f);
		return player;
	}

	static Player AtTheBoxShelf()
	{
		Player player = AtTheGiftShelves();
		player.Run("tap GiftHolder3");
		player.Run("tap Next");
		player.Wait(1.5f);
		return player;
	}

	/// The box on the filling table, the machine down and waiting for the lever.
	static Player AtTheFillingTable()
	{
		Player player = AtTheBoxShelf();
		player.Run("tap BoxPlace1");
		player.Run("tap OkButton");
		player.Wait(6f);
		return player;
	}

	static Player BoxFilled()
	{
		Player player = AtTheFillingTable();
		player.Run("press Lever");
		player.Run("move 700 500");
		player.Wait(3f);
		player.Run("release");
		player.Wait(2f);
		return player;
	}

	/// The parcel made for the pig from the counter up to the stamp licked and the camera back at the counter: what
	/// then lies on the scale.
	internal static Player StampedParcel()
	{
		Player player = BoxFilled();
		player.Run("drag FillableLid 0 200 1");
		player.Wait(4f);
		// TotoMouth's screen point is read before the stamp is pressed; the stamp is then moved
		// there and released.
		Vector2 mouth = Player.ScreenPointOf("TotoMouth");
		player.Run("press StampToStick");
		player.Move(mouth);
		player.Wait(1f);
		player.Run("release");
		player.Wait(4f);
		return player;
	}

	[Fact]
	public void APickedToyPlaysAndNextPutsItIntoTheParcel()
	{
		Player player = AtTheGiftShelves();
		GiftType toy = Get<GiftHolder>("GiftHolder3").giftType;
		Vector3 shelfPlace = Player.Find("GiftHolder3").transform.position;

		player.Run("tap GiftHolder3");
		player.Wait(0.6f);
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: " + toy + "(Clone) ToyAnim"));
		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: play " + toy + " " + toy));
		// The picked holder moves 0.2 to the left of its shelf place, checked to three decimals.
		Assert.Equal(shelfPlace.x - 0.2f, Player.Find("GiftHolder3").transform.position.x, 3);
		Assert.True(Player.Find("Next").activeSelf);

		// Picking holder 0 after holder 3 replaces the choice: the parcel gets holder 0's gift and
		// has a single ParcelGift child.
		player.Run("tap GiftHolder0");
		player.Run("tap Next");
		Assert.Equal(Get<GiftHolder>("GiftHolder0").giftType, ParcelInCreation.parcelGift.giftType);
		Assert.Equal(AnimalType.Pig, ParcelInCreation.addressee);
		Assert.Single(ParcelInCreation.GetComponentsInChildren<ParcelGift>());
		player.Wait(1.1f);
		Assert.IsType<ParcelSceneBox>(CurrentScene);
	}

	[Fact]
	public void ABoxPickedOnTheShelfAndConfirmedGoesIntoTheParcel()
	{
		Player player = AtTheBoxShelf();
		// OkButton's renderer stays off until a box is picked.
		Assert.False(Get<Renderer>("OkButton").enabled);
		ParcelBox picked = Player.Find("BoxPlace1").GetComponentInChildren<ParcelBox>();

		player.Run("tap BoxPlace1");
		Assert.Equal("BoxSelected", picked.animator.CurrentStateName());
		Assert.True(Get<Renderer>("OkButton").enabled);
		player.Run("tap OkButton");

		// The chosen box type passes into the parcel, and the shelf box goes from BoxSelected to
		// BoxOpen.
		Assert.Equal(picked.boxType, ParcelInCreation.parcelBox.boxType);
		Assert.Equal("BoxOpen", picked.animator.CurrentStateName());
		player.Wait(1.1f);
		Assert.IsType<ParcelSceneFillBox>(CurrentScene);
	}

	[Fact]
	public void TheLeverPoursFoamUntilTheBoxIsFullThenTheLidClosesIt()
	{
		Player player = AtTheFillingTable();
		FillableBox box = MinigamesManager.minigamesManager.currentFillableBox;
		// The fillable box on the table matches the chosen box type and stands at
		// FillableBoxPlace.
		Assert.Equal(ParcelInCreation.parcelBox.boxType, box.boxType);
		Assert.Equal(Player.Find("FillableBoxPlace").transform.position, box.transform.position);
		// The machine head waits down at y 2.2 and is back up at 3.5 two seconds after the box is
		// full.
		Assert.Equal(2.2f, Player.Find("MachineHead").transform.localPosition.y, 3);

		player.Run("press Lever");
		player.Run("move 700 500");
		player.Wait(3f);
		player.Run("release");
		ParcelSceneBoxContent content = box.GetComponentInChildren<ParcelSceneBoxContent>();
		// A full box has every model piece active and its bucket flagged as full.
		Assert.All(content.modelPieces, piece => Assert.True(piece.activeSelf));
		Assert.True(content.filboxSceneManager.isBucketFull);
		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: play FoamFall FoamFall"));
		player.Wait(2f);
		Assert.Equal(3.5f, Player.Find("MachineHead").transform.localPosition.y, 3);

		player.Run("drag FillableLid 0 200 1");
		player.Wait(1.2f);
		// Dragging the lid 200 up seats it at local y 0.25 with the LidOnBox sound, and the stamp
		// step follows within 2 s.
		Assert.Equal(0.25f, box.lidManager.transform.localPosition.y, 3);
		Assert.Contains(Engine.Lines, l => l.EndsWith("sound: oneshot LidOnBox LidOnBox"));
		player.Wait(2f);
		Assert.IsType<ParcelSceneStickStamp>(CurrentScene);
	}

	[Fact]
	public void TwoTouchesLetGoBesideTheIdleLeverWiggleItOnceAndItStillPours()
	{
		Player player = AtTheFillingTable();
		// The two taps land on screen points away from the lever.
		player.Run("tap 100 100");
		player.Run("tap 100 120");
		player.Wait(1f);
		// One second later the lever is back at its rest rotation to three decimals, and it still
		// pours when pressed.
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, Player.Find("Lever").transform.localRotation), 3);

		player.Run("press Lever");
		player.Run("move 700 500");
		player.Wait(3f);
		player.Run("release");
		Assert.True(MinigamesManager.minigamesManager.currentFillableBox.GetComponentInChildren<ParcelSceneBoxContent>().filboxSceneManager.isBucketFull);
	}

	[Fact]
	public void TheLidDroppedBeforeTheTopGoesBack()
	{
		Player player = BoxFilled();
		Vector3 spawn = Player.Find("LidSpawn").transform.position;
		// A 60-unit drag over half a second moves the lid but does not bring it to the top.
		player.Run("drag FillableLid 0 60 0.5");
		Assert.NotEqual(spawn, Player.Find("FillableLid").transform.position);
		player.Wait(1f);

		// Within a second the lid is back at LidSpawn, to within 0.001, and the filling step stays
		// current.
		Assert.InRange(Vector3.Distance(spawn, Player.Find("FillableLid").transform.position), 0f, 0.001f);
		Assert.IsType<ParcelSceneFillBox>(CurrentScene);
	}

	[Fact]
	public void TotoLicksTheStampItShowsTheAnimalAndTheParcelGoesIntoTheBag()
	{
		StampedParcel();
		Parcel parcel = (Parcel)Bag.bag.GetDeliverableFor(AnimalType.Pig);

		Assert.NotNull(parcel);
		// The new parcel is a child of the bag, while a box lies on ScaleTop.
		Assert.Same(Bag.bag.transform, parcel.transform.parent);
		ParcelBox onScale = MinigamesManager.minigamesManager.deliverableOnScale.GetComponent<ParcelBox>();
		Assert.Same(Player.Find("ScaleTop").transform, onScale.transform.parent);
		// The bag parcel's box and the box on the scale must both show the pig sprite with their
		// renderers on.
		foreach (ParcelBox box in new[] { parcel.parcelBox, onScale })
		{
			tk2dSprite sprite = box.boxStamp.GetComponentInChildren<tk2dSprite>();
			Assert.Equal(sprite.GetSpriteIdByName("pig"), sprite.spriteId);
			Assert.True(sprite.renderer.enabled);
		}
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: Toto LickStamp"));
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: Toto HappyStamp"));
		// global:: resolves PostofficeScene from the global namespace, so a type of that name
		// under an imported namespace cannot be picked instead.
		Assert.IsType<global::PostofficeScene>(CurrentScene);
		// The camera ends at PostofficeCamera's position, back at the counter.
		Assert.Equal(Player.Find("PostofficeCamera").transform.position, Camera.main.transform.position);
	}

	/// The post office with the mail factory and the bag, and the animals the map would have.
	static Player Counter()
	{
		Player player = new Player();
		player.Start("postoffice");
		player.Frame();
		// The static list is replaced with every AnimalType value, so no animals carry over from
		// an earlier map.
		AnimalMapScenes.animalsOnMapTypeList = new List<AnimalType>((AnimalType[])System.Enum.GetValues(typeof(AnimalType)));
		return player;
	}

	static IDeliverable Mail(MailType type, AnimalType animal)
	{
		return MailFactory.mailFactory.GenerateMail(type, animal);
	}

	[Fact]
	public void TheMailFactoryMakesParcelsGiftsBoxesAndPostcards()
	{
		Counter();
		Parcel parcel = (Parcel)Mail(MailType.ParcelWithGift, AnimalType.Cat);
		Postcard postcard = (Postcard)Mail(MailType.Postcard, AnimalType.Dog);

		Assert.Equal(AnimalType.Cat, parcel.addressee);
		Assert.Same(parcel.transform, parcel.parcelGift.transform.parent);
		Assert.Same(parcel.transform, parcel.parcelBox.transform.parent);
		Assert.Equal(AnimalType.Dog, postcard.addressee);
		// The postcard's object is named after its postcardType plus Unity's "(Clone)" suffix for
		// instantiated copies.
		Assert.Equal(postcard.postcardType.ToString() + "(Clone)", postcard.name);
		// A plain Parcel, unlike ParcelWithGift, gets no box.
		Assert.Null(((Parcel)Mail(MailType.Parcel, AnimalType.Cow)).parcelBox);
		Assert.Equal(GiftType.Kite, MailFactory.mailFactory.GenerateGift(GiftType.Kite).giftType);
		Assert.Equal(BoxType.Blue, MailFactory.mailFactory.GenerateBox(BoxType.Blue).boxType);
	}

	[Fact]
	public void TheBagKeepsItsMailAcrossLevels()
	{
		Player player = StampedParcel();
		// The map loads after stamping, when the pig parcel is already in the bag.
		player.Run("load map");

		Assert.NotNull(Bag.bag);
		Assert.True(Bag.bag.ContainDeliverableFor(AnimalType.Pig));
		Assert.NotNull(((Parcel)Bag.bag.GetDeliverableFor(AnimalType.Pig)).parcelBox);
	}

	[Fact]
	public void TheBagHoldsOneMailPerAnimalTheNewOneReplacingTheOld()
	{
		Counter();
		IDeliverable first = Mail(MailType.ParcelWithGift, AnimalType.Pig);
		IDeliverable second = Mail(MailType.Postcard, AnimalType.Pig);
		Bag.bag.AddDeliverable(first);
		Bag.bag.AddDeliverable(second);

		// A second mail for the pig replaces the first: the list holds one item, the second, and
		// the first is taken off the bag's transform.
		Assert.Single(Bag.bag.deliverableList);
		Assert.Same(second, Bag.bag.GetDeliverableFor(AnimalType.Pig));
		Assert.Null(first.transform.parent);
	}

	[Fact]
	public void TheBagDropsItsOldestMailPastTheMaximum()
	{
		Counter();
		AnimalType[] animals = { AnimalType.Bear, AnimalType.Cat, AnimalType.Cow, AnimalType.Dog };
		// Bear is added first and Dog last. The checks expect the count to stay at
		// maxCountAdressee, with Bear dropped.
		foreach (AnimalType animal in animals) Bag.bag.AddDeliverable(Mail(MailType.ParcelWithGift, animal));

		Assert.Equal(PostmanManager.maxCountAdressee, Bag.bag.deliverableList.Count);
		Assert.False(Bag.bag.ContainDeliverableFor(AnimalType.Bear));
		Assert.True(Bag.bag.ContainDeliverableFor(AnimalType.Dog));
	}

	[Fact]
	public void TheBagIsRefilledWithPostcardsForTheOtherAnimals()
	{
		Counter();
		Bag.bag.AddDeliverable(Mail(MailType.ParcelWithGift, AnimalType.Pig));
		Bag.bag.FillBag();

		List<IDeliverable> mail = Bag.bag.deliverableList;
		Assert.Equal(PostmanManager.maxCountAdressee, mail.Count);
		// The number of distinct addressees equals the count, so no animal gets two items. The pig
		// parcel stays first and the rest are postcards.
		Assert.Equal(mail.Count, mail.Select(m => m.addressee).Distinct().Count());
		Assert.All(mail.Skip(1), m => Assert.IsType<Postcard>(m));
		Assert.All(mail, m => Assert.Same(Bag.bag.transform, m.transform.parent));
	}
}
