using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The postcard minigame (J23-J25), built by the host's "postoffice" builder and driven by its input commands.
public class PostcardTests
{
	/// At the postcard rack, the bear chosen as the addressee.
	static Player AtRack()
	{
		Player player = new Player();
		player.Start("postoffice");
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
		return Enumerable.Range(1, 8).Select(i => Player.Find("PostcardHolder" + i))
			.OrderBy(g => Vector3.Distance(g.transform.position, Camera.main.transform.position)).First().name;
	}

	static PostcardHolder Selected()
	{
		return PostcardHolderManager.postcardHolderManager.GetPostcardHolderSelected;
	}

	[Fact]
	public void J23_TheRackSpinsWhenDraggedATappedCardComesToTheFrontAndTheScreenFadesToTheTable()
	{
		Player player = AtRack();
		Assert.IsType<PostcardScene>(SceneStepManager.sceneStepManager.currentScene);
		Transform shelf = Player.Find("PostcardShelf").transform;
		player.Run("drag PostcardRackBack 200 0 0.5");
		float turned = Quaternion.Angle(Quaternion.identity, shelf.rotation);
		player.Wait(1f);
		Assert.True(Quaternion.Angle(Quaternion.identity, shelf.rotation) > turned + 5f);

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
		Assert.Equal(holder.transform.parent, shelf);
	}

	[Fact]
	public void OnTheRackADragTurnsItWithoutPickingACardAndATapPicksOneWithoutTurning()
	{
		Player player = AtRack();
		Transform shelf = Player.Find("PostcardShelf").transform;
		player.Run("drag PostcardHolder1 150 0 0.4");
		Assert.True(Quaternion.Angle(Quaternion.identity, shelf.rotation) > 1f);
		Assert.Null(Selected());

		player.Wait(10f);
		Quaternion still = shelf.rotation;
		string front = FrontHolder();
		player.Run("tap " + front);
		Assert.Equal(front, Selected().name);
		Assert.Equal(0f, Quaternion.Angle(still, shelf.rotation), 2);
	}
}
