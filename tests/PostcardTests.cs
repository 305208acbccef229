/*
 * Drives the postcard minigame through scripted input commands: spinning the rack and picking a
 * card, drawing on it with a crayon, the eraser and a signet, and finally sticking the stamp and
 * putting the card in the bag. AtRack walks into the post office, taps the rack and picks the
 * bear's stamp; AtTable builds on it by taking the first card to the drawing table. Drawing
 * results are read back as texels of the card's texture. The checks therefore rely on the card
 * being 64 by 48 texels, with the stroke starting at its centre, texel 32 of row 24.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The postcard minigame, built by the host's "postoffice" builder and driven by its input commands.
public class PostcardTests
{
	/// At the postcard rack, the bear chosen as the addressee.
	static Player AtRack()
	{
		Player player = new Player();
		player.Start("postoffice");
		// The waits cover the walk in, the camera's travel to the stamp board and the move on to
		// the rack. A tap sent while a move is still running may be dropped.
		player.Wait(6f);
		player.Run("tap PostcardRack");
		player.Wait(1.2f);
		player.Run("tap StampBear");
		player.Wait(2.5f);
		return player;
	}

	/// The holder nearest the camera (the card in front).
	static string FrontHolder()
	{
		// Measures each of the eight holders, PostcardHolder1 to PostcardHolder8, against the main
		// camera and takes the nearest. This name changes as the rack turns, so it only means
		// something once the rack has stopped.
		return Enumerable.Range(1, 8).Select(i => Player.Find("PostcardHolder" + i))
			.OrderBy(g => Vector3.Distance(g.transform.position, Camera.main.transform.position)).First().name;
	}

	/// At the drawing table with the first card of the rack, the tools in view.
	static Player AtTable()
	{
		Player player = AtRack();
		player.Run("tap PostcardHolder1");
		player.Wait(4.5f);
		return player;
	}

	static readonly Color32 Paper = new Color32(250, 240, 220, 255);
	static readonly Color32 Red = new Color32(220, 30, 30, 255);

	/// A pixel of the card's texture (64 x 48 texels over the card).
	static Color32 Pixel(int x, int y)
	{
		// GetPixel gives a Color. It is converted to Color32 so the checks compare exact byte
		// values such as Paper and Red.
		return ((Texture2D)Player.Find("PostcardModel").GetComponent<Renderer>().material.mainTexture).GetPixel(x, y);
	}

	/// A red stroke from the middle of the card, 100 pixels to the right (texels 32 to about 55 of row 24).
	static void RedStroke(Player player)
	{
		player.Run("tap Crayon0");
		player.Run("drag PostcardModel 100 0 0.5");
	}

	static PostcardHolder Selected()
	{
		return PostcardHolderManager.postcardHolderManager.GetPostcardHolderSelected;
	}

	[Fact]
	public void TheRackSpinsWhenDraggedATappedCardComesToTheFrontAndTheScreenFadesToTheTable()
	{
		Player player = AtRack();
		Assert.IsType<PostcardScene>(SceneStepManager.sceneStepManager.currentScene);
		Transform shelf = Player.Find("PostcardShelf").transform;
		player.Run("drag PostcardRackBack 200 0 0.5");
		// Takes the angle right after the drag ends, to compare with one second later. A further
		// turn of more than 5 degrees shows that the rack keeps spinning on its own.
		float turned = Quaternion.Angle(Quaternion.identity, shelf.rotation);
		player.Wait(1f);
		Assert.True(Quaternion.Angle(Quaternion.identity, shelf.rotation) > turned + 5f);

		// Nine more seconds let the spin die out before the front card is looked up.
		player.Wait(9f);
		string front = FrontHolder();
		player.Run("tap " + front);
		player.Wait(0.5f);
		PostcardHolder holder = Player.Find(front).GetComponent<PostcardHolder>();
		Assert.Equal(Player.Find("ShowPostcardPoint").transform.position, holder.transform.position);
		Assert.Equal(holder.postcardType, MinigamesManager.minigamesManager.postcardType);
		Assert.Equal(AnimalType.Bear, holder.postcard.addressee);

		player.Wait(2f);
		Assert.Contains(Engine.Lines, l => l.EndsWith("anim: FadeScreen Fade"));
		Assert.IsType<DrawPostcardScene>(SceneStepManager.sceneStepManager.currentScene);
		Assert.Equal(Player.Find("DrawTableCamera").transform.position, Camera.main.transform.position);
		// The chosen holder has moved to the show point, but it is still parented to the shelf.
		Assert.Equal(holder.transform.parent, shelf);
	}

	[Fact]
	public void OnTheRackADragTurnsItWithoutPickingACardAndATapPicksOneWithoutTurning()
	{
		Player player = AtRack();
		Transform shelf = Player.Find("PostcardShelf").transform;
		// A drag that starts on a holder must turn the shelf by more than a degree and leave no
		// card selected.
		player.Run("drag PostcardHolder1 150 0 0.4");
		Assert.True(Quaternion.Angle(Quaternion.identity, shelf.rotation) > 1f);
		Assert.Null(Selected());

		player.Wait(10f);
		Quaternion still = shelf.rotation;
		string front = FrontHolder();
		player.Run("tap " + front);
		Assert.Equal(front, Selected().name);
		// Compared to two decimal places: tapping must not turn the rack at all.
		Assert.Equal(0f, Quaternion.Angle(still, shelf.rotation), 2);
	}

	[Fact]
	public void LeavingTheLevelAtTheRackLeavesNoDragDetectorListeningToTouches()
	{
		Player player = AtRack();
		player.Run("load intro");
		player.Wait(1f);
		player.Run("tap 100 100");
		// Any line containing OnDragEnd after the level change would mean a detector from the rack
		// still receives touches.
		Assert.DoesNotContain(Engine.Lines, l => l.Contains("OnDragEnd"));
	}

	[Fact]
	public void ACrayonDrawsOnTheCardAndNextTakesThePostcardToTheScale()
	{
		Player player = AtTable();
		// Next appears only after something has been drawn.
		Assert.False(Player.Find("Next").activeSelf);
		RedStroke(player);
		Assert.Equal(Red, Pixel(45, 24));
		Assert.True(Player.Find("Next").activeSelf);

		Postcard postcard = Player.Find("PostcardModel").GetComponent<PostcardModel>().postcard;
		player.Run("tap Next");
		player.Wait(2.5f);
		Assert.Same(postcard, MinigamesManager.minigamesManager.postcardInCreation);
		Assert.Equal(AnimalType.Bear, postcard.addressee);
		Assert.Null(postcard.GetComponentInChildren<PostcardCanvas>());
		// After Next, the drawing canvas is gone, but the drawn texels stay on the card.
		Assert.Equal(Red, Pixel(45, 24));
		Assert.IsType<ParcelSceneStickStamp>(SceneStepManager.sceneStepManager.currentScene);
	}

	[Fact]
	public void TheCrayonPaintsItsPatternAlongTheStrokeOnly()
	{
		Player player = AtTable();
		RedStroke(player);
		// Texel 33 is at the stroke's start and texel 54 near its end, and row 26 is still within
		// the crayon's width. Row 28 above the stroke and texel 28 left of its start stay paper.
		Assert.Equal(Red, Pixel(33, 24));
		Assert.Equal(Red, Pixel(54, 26));
		Assert.Equal(Paper, Pixel(45, 28));
		Assert.Equal(Paper, Pixel(28, 24));
	}

	[Fact]
	public void TheEraserBringsBackTheCardAsItWasWhereItPasses()
	{
		Player player = AtTable();
		RedStroke(player);
		player.Run("tap PostcardEraser");
		// This drag is half the stroke's length, so the eraser covers about texels 32 to 43.
		// Texels 40 and 32 return to paper, while texel 52, beyond the eraser, stays red.
		player.Run("drag PostcardModel 50 0 0.3");
		Assert.Equal(Paper, Pixel(40, 24));
		Assert.Equal(Paper, Pixel(32, 24));
		Assert.Equal(Red, Pixel(52, 24));
	}

	[Fact]
	public void ASignetLetGoOverTheCardPrintsItsImageThere()
	{
		Player player = AtTable();
		Transform signet = Player.Find("SignetSun").transform;
		Vector3 home = signet.position;
		player.Run("press SignetSun");
		player.Run("move 600 420");
		player.Run("release");
		Color32 sun = new Color32(240, 180, 20, 255);
		// Releasing at screen point 600, 420 prints the sun colour at texel 52 of row 32 and
		// leaves the centre of the card untouched.
		Assert.Equal(sun, Pixel(52, 32));
		Assert.Equal(Paper, Pixel(32, 24));
		player.Wait(1f);
		Assert.Equal(home, signet.position);
	}

	[Fact]
	public void TheStampLickedByTotoGoesOnThePostcardWhichGoesIntoTheBag()
	{
		Player player = AtTable();
		RedStroke(player);
		player.Run("tap Next");
		player.Wait(4f);
		Postcard postcard = MinigamesManager.minigamesManager.postcardInCreation;
		Assert.Equal(Player.Find("ScaleTop").transform, postcard.postcardModel.transform.parent);

		player.Run("press StampToStick");
		player.Run("move 600 300");
		// Pressing on Toto's mouth while the stamp is held, and holding for a second, has it
		// licked before it is let go.
		player.Run("press TotoMouth");
		player.Wait(1f);
		player.Run("release");
		player.Wait(4f);
		// The finished card is what the bag hands out for the bear, the addressee chosen at the
		// stamp board.
		Assert.Same(postcard, Bag.bag.GetDeliverableFor(AnimalType.Bear));
		Assert.Equal(Bag.bag.transform, postcard.transform.parent);
		Assert.True(postcard.postcardModel.stamp.GetComponentInChildren<Renderer>().enabled);
		Assert.Equal(AnimalType.Bear, postcard.postcardModel.stamp.animalType);
		Assert.IsType<PostofficeScene>(SceneStepManager.sceneStepManager.currentScene);
	}
}
