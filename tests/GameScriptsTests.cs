/*
 * Drives the game scene's scripts by sending Unity messages straight to scene objects and checks
 * the results through the printed log, component fields and rigidbody state. The constructor
 * builds the scene and runs one frame before every test, so each test starts with freshly started
 * components.
 */
using UnityEngine;
using Xunit;

public class GameScriptsTests : SceneTest
{
	public GameScriptsTests()
	{
		Scenes.Build("game", false);
		Frames(1);
	}

	[Fact]
	public void HandReactsToContactsAndFourTouches()
	{
		GameObject hand = Find("hand");
		MANO mano = hand.GetComponent<MANO>();
		mano.fincontacto = false;

		hand.SendMessage("OnTriggerEnter", Contact("star3"));
		// knife sets enemySI and a later enemy contact clears it, so the order of these two sends
		// matters.
		hand.SendMessage("OnTriggerEnter", Contact("knife"));
		Assert.True(mano.enemySI);
		hand.SendMessage("OnTriggerEnter", Contact("enemy"));
		Assert.False(mano.enemySI);
		hand.SendMessage("OnTriggerEnter", Contact("fincontacto"));
		Assert.True(mano.fincontacto);

		// Four touches held over two frames are expected to fire star1 once and the tutorial
		// trigger twice; the door test shows three touches fire nothing.
		for (int i = 0; i < 4; i++)
		{ Input.SetTouch(i, 10f * i, 10f); }
		Frames(2);

		Assert.Contains("[hand] animator trigger star1", Printed);
		Assert.Equal(2, Count("animator trigger tutorial"));
	}

	/// <summary>
	/// Each tag fires a trigger of the same name, except star2, which fires star1.
	/// </summary>
	[Theory]
	[InlineData("mueble", "mueble")]
	[InlineData("tutorial", "tutorial")]
	[InlineData("pared", "pared")]
	[InlineData("pesado", "pesado")]
	[InlineData("luz", "luz")]
	[InlineData("worldBreath", "worldBreath")]
	[InlineData("star1", "star1")]
	[InlineData("star2", "star1")]
	[InlineData("narracion", "narracion")]
	[InlineData("miedo", "miedo")]
	public void EachTagFiresItsTrigger(string tag, string trigger)
	{
		Find("hand").SendMessage("OnTriggerEnter", Contact(tag));

		Assert.Equal("[hand] animator trigger " + trigger, Printed.Trim());
	}

	[Fact]
	public void DoorAndFewerThanFourTouchesFireNothing()
	{
		Find("hand").SendMessage("OnTriggerEnter", Contact("puerta"));
		for (int i = 0; i < 3; i++)
		{ Input.SetTouch(i, 10f * i, 10f); }
		Frames(1);

		Assert.Equal(string.Empty, Printed);
	}

	[Fact]
	public void DoorSlamsOnceForThePlayer()
	{
		GameObject door = Find("door");
		door.SendMessage("OnTriggerEnter", Contact("enemy"));
		Assert.True(door.GetComponent<Rigidbody>().isKinematic);
		// The second Player contact must change nothing. The trigger, vibration and sound each
		// appear once, and the rigidbody, made kinematic by the enemy contact, ends non-kinematic.
		door.SendMessage("OnTriggerEnter", Contact("Player"));
		door.SendMessage("OnTriggerEnter", Contact("Player"));

		Assert.Equal(1, Count("[door] animator trigger Player"));
		Assert.Equal(1, Count("Handheld.Vibrate"));
		Assert.Equal(1, Count("[door] sound played"));
		Assert.False(door.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void ShareClickCallsThePlugin()
	{
		GameObject share = Find("share");
		share.SendMessage("OnMouseDown");

		Assert.Equal("AndroidJavaClass com.ari.tool.UnityAndroidTool.share(\"My score\", \"\", \"I reached the door!\")", Printed.Trim());
	}
}
