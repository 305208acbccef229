/*
 * Plays the dog's delivery cinematic from the map. RideToTheDog puts mail in the bag, sets the
 * panda 10 m before the dog and holds a touch on the dog's screen point until a cinematic starts
 * or the panda passes z 99. Tests then wait on log lines with Until and check the order of
 * animation and sound lines. They also check where the gift or card ends up and that the panda's
 * state, the bag and the UI camera are restored. The last test opens the cinematic tester scene on
 * its own.
 */
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using Xunit;

/// The delivery cinematic on the "map", its additive scenes "cinematic" and "dogcinematic", and the
/// CinematicTester in "cinematictester".
public class CinematicTests
{
	static Transform Panda { get { return Player.Find("Panda").transform; } }

	static int Count(string line)
	{
		return Engine.Lines.Count(l => l.EndsWith(line));
	}

	/// Runs frames until the condition holds (at most `seconds`).
	static void Until(Player player, System.Func<bool> condition, float seconds = 30f)
	{
		// Runs up to seconds × 60 frames; the final assert turns a timeout into a failure instead
		// of letting the test go on.
		for (int i = 0; i < seconds * 60f && !condition(); i++) player.Frame();
		Assert.True(condition());
	}

	/// The map with `mail` for the dog in the bag (made by the mail factory), the panda
	/// set down 10 m before the dog; then it rides into the dog's mail zone.
	static Player RideToTheDog(System.Func<MailFactory, IDeliverable> mail)
	{
		Player player = new Player();
		player.Start("map");
		// One frame first, so the map has run before the bag is filled.
		player.Frame();
		Bag.bag.AddDeliverable(mail(MailFactory.mailFactory));
		Panda.position = MapScene.AnimalPlace(AnimalType.Dog) + new Vector3(0f, 0.5f, -10f);
		player.Wait(1f);
		Vector3 p = Camera.main.WorldToScreenPoint(MapScene.AnimalPlace(AnimalType.Dog));
		player.Press(new Vector2(p.x, p.y));
		// The z 99 bound ends the ride when no cinematic starts, as happens without mail for the
		// dog.
		Until(player, () => Cinematic.cinematic != null || Panda.position.z > 99f, 5f);
		player.Release();
		return player;
	}

	/// A parcel made as the post office makes it (a red box, a basketball), for the dog, in the bag and on the scooter's basket.
	static IDeliverable ParcelOnTheBike(MailFactory factory)
	{
		// The cast relies on GenerateMail returning a Parcel for MailType.Parcel; box and gift are
		// attached before the parcel goes into the basket.
		Parcel parcel = (Parcel)factory.GenerateMail(MailType.Parcel, AnimalType.Dog);
		parcel.AttachParcelBox(factory.GenerateBox(BoxType.Red));
		parcel.AttachGift(factory.GenerateGift(GiftType.Basketball));
		Bag.bag.AddDeliverable(parcel);
		parcel.PutInBasket(true);
		return parcel;
	}

	[Fact]
	public void AParcelForTheDogPlaysTheCinematicAndLeavesTheGiftByTheDogOnTheMap()
	{
		Player player = RideToTheDog(ParcelOnTheBike);
		Parcel parcel = (Parcel)Cinematic.deliverableForAnimal;
		Assert.IsType<EmptyState>(PandaStateMachine.pandaStateMachine.currentState);
		// The cinematic has taken the parcel out of the first basket slot on the scooter.
		Assert.Null(ZenleTixPostman.zenleTixPostman.basket.parcelsHolderOnBike[0].parcel);
		Until(player, () => Engine.Lines.Any(l => l.EndsWith("anim: DogInCinematicModel takeGift")), 20f);
		Assert.Equal(Player.Find("PandaHand").transform, parcel.parcelBox.transform.parent);
		player.Wait(2f);
		Assert.Equal(Player.Find("DogHand").transform, parcel.parcelGift.transform.parent);
		Assert.Null(parcel.parcelBox.lidTransform.parent);
		Assert.False(Bag.bag.ContainDeliverableFor(AnimalType.Dog));

		Until(player, () => Cinematic.cinematic == null, 25f);
		string[] order = { "anim: FadeScreen Fade", "sound: play helloPanda helloPanda", "anim: DogInCinematicModel waveGoodbye",
			"anim: PandaInCinematicModel holdoutbox", "anim: DogInCinematicModel takeGift", "sound: play happy happy", "anim: DogInCinematicModel happyGift",
			"sound: play byePanda byePanda", "anim: DogInCinematicModel waveGoodbyeGift", "sound: play bye bye", "anim: FadeScreen Fade",
			"sound: play giftStar giftStar", "anim: ToPostOffice Hint" };
		// Takes each expected line's first index, except entry 10, the second FadeScreen Fade,
		// which takes the last index because the fade plays at both ends. The assert then needs
		// every line found and in ascending order, and prints the indices if not.
		int[] at = order.Select(o => Engine.Lines.ToList().FindIndex(l => l.EndsWith(o))).ToArray();
		at[10] = Engine.Lines.ToList().FindLastIndex(l => l.EndsWith(order[10]));
		Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), string.Join(",", at));
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: PandaInCinematicModel laughGift") || l.EndsWith("anim: PandaInCinematicModel surprisedGift"));
		Transform giftPosition = AnimalMapScenes.GetAnimalFromType(AnimalType.Dog).giftPosition;
		Assert.Equal(giftPosition, parcel.parcelGift.transform.parent);
		Assert.Equal(Vector3.one, parcel.parcelGift.transform.localScale);
		Assert.NotNull(giftPosition.GetComponentInChildren<ParticleDestroyer>());
		// Unity's overloaded == makes a destroyed object equal null, so this checks that the
		// parcel and the cinematic animal were destroyed.
		Assert.True(parcel == null && AnimalInCinematic.animalInCinematic == null);
		player.Wait(2f);
		// Two seconds later the particles under the gift position are gone.
		Assert.Null(giftPosition.GetComponentInChildren<ParticleDestroyer>());
		Assert.IsType<IdleState>(PandaStateMachine.pandaStateMachine.currentState);
		Assert.True(InGameUIMap.inGameUIMap.uiCamera.enabled);
	}

	[Fact]
	public void APostcardForTheDogPlaysTheCinematicWhosePoseWaitsForATap()
	{
		Player player = RideToTheDog(f => f.GenerateMail(MailType.Postcard, AnimalType.Dog));
		Assert.IsType<EmptyState>(PandaStateMachine.pandaStateMachine.currentState);
		Assert.False(InGameUIMap.inGameUIMap.uiCamera.enabled);
		// The pose holds until a tap: three seconds after it starts, the animator is still on
		// cardPoseIdle.
		Until(player, () => Engine.Lines.Any(l => l.EndsWith("PandaInCinematicModel cardPoseIdle")), 20f);
		player.Wait(3f);
		Assert.Equal("cardPoseIdle", AnimalInCinematic.animalInCinematic.animalAnimator.CurrentStateName());
		Assert.False(Bag.bag.ContainDeliverableFor(AnimalType.Dog));
		Transform card = Player.Find("CardPosePosition").transform.GetChild(0);
		Assert.NotNull(card.GetComponent<Postcard>());

		player.Run("tap 512 384");
		Until(player, () => Cinematic.cinematic == null, 15f);
		string[] order = { "sound: play helloPanda helloPanda", "anim: PandaInCinematicModel takeOutCard", "anim: DogInCinematicModel takeCard",
			"anim: DogInCinematicModel lookAtCardIdleAndpresentCard", "sound: play showCard showCard", "input: tap 512 384",
			"anim: DogInCinematicModel cardPoseToIdle", "sound: play byePanda byePanda", "anim: DogInCinematicModel waveGoodbyeCard", "anim: FadeScreen Fade" };
		// Last indices here, so each step is matched by its final occurrence, the tap's input line
		// included.
		int[] at = order.Select(o => Engine.Lines.ToList().FindLastIndex(l => l.EndsWith(o))).ToArray();
		Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), string.Join(",", at));
		Assert.Null(AnimalInCinematic.animalInCinematic);
		// Uses Unity's destroyed-object equality: the card shown in the pose has been destroyed.
		Assert.True(card == null);
		player.Wait(0.2f);
		Assert.IsType<IdleState>(PandaStateMachine.pandaStateMachine.currentState);
		Assert.True(InGameUIMap.inGameUIMap.uiCamera.enabled);
	}

	[Fact]
	public void WithoutMailForTheDogNothingStarts()
	{
		Player player = RideToTheDog(f => f.GenerateMail(MailType.Postcard, AnimalType.Cat));
		// The ride ended by passing z 99, not by a cinematic.
		Assert.True(Panda.position.z > 99f);
		player.Wait(2f);
		Assert.Null(Cinematic.cinematic);
		// No logged line contains "cinematic", so no cinematic scene was loaded.
		Assert.DoesNotContain(Engine.Lines, l => l.Contains("cinematic"));
		Assert.True(Bag.bag.ContainDeliverableFor(AnimalType.Cat));
		Assert.IsNotType<EmptyState>(PandaStateMachine.pandaStateMachine.currentState);
	}

	[Fact]
	public void TheCinematicTesterOpenedOnItsOwnPlaysAParcelCinematicAndStopsWhenThePandaHasLeft()
	{
		Player player = new Player();
		player.Start("cinematictester");
		// After 20 s the tester has loaded each additive scene once, played one happy reaction to
		// a basketball and moved the panda out of view with its animator off. The cinematic object
		// still exists.
		player.Wait(20f);
		Assert.Equal(1, Count("scene: dogcinematic (additive)"));
		Assert.Equal(1, Count("scene: cinematic (additive)"));
		Transform hand = Player.Find("DogHand").transform;
		Assert.Equal(GiftType.Basketball, hand.GetComponentInChildren<ParcelGift>().giftType);
		Assert.Equal(1, Count("anim: DogInCinematicModel happyGift"));
		Assert.Equal(1, Count("sound: play happy happy"));
		Assert.Equal(Player.Find("PandaPositionOutScreen").transform.position, Player.Find("PandaInCinematic").transform.position);
		Assert.False(Cinematic.cinematic.pandaAnimator.enabled);
		Assert.Equal(1, Count("anim: FadeScreen Fade"));
		Assert.NotNull(Cinematic.cinematic);
	}
}
