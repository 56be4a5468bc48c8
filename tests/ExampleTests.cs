/*
 * Drives the example scenes frame by frame with scripted input and checks what they show: turning,
 * speed, the shot pool, the menu pause, polled values, the accelerometer readout and the virtual
 * device. Each test builds its scene with Scenes.Build, sets engine input directly, runs Frames,
 * then checks objects found by name or the lines gathered in Printed.
 */
using UnityEngine;
using Xunit;
using com.cytanor.InputManager;

public class ExampleTests : SceneTest
{
	[Fact]
	public void FirstPersonLooksWalksJumpsAndFires()
	{
		Scenes.Build("fps", false);
		Input.SetAxis("Mouse X", 2f);
		Input.SetAxis("Mouse Y", 1f);
		Input.SetAxis("Vertical", 1f);
		Input.Hold("Jump", true);
		Input.Hold("Fire1", true);
		Frames(3);

		GameObject body = Find("body");
		// Mouse X 2 turns the body 10 degrees a frame, so three frames give 30.
		Assert.Equal(30f, body.transform.rotation.eulerAngles.y, 3);
		// Mouse Y 1 tilts the camera by -5 degrees a frame; after three frames the -15 reads back
		// from eulerAngles as 345.
		Assert.Equal(345f, Find("camera").transform.localRotation.eulerAngles.x, 3);
		Vector3 velocity = body.GetComponent<Rigidbody>().velocity;
		// The 0.5 forward speed is resolved along yaws of 10, 20 and 30 degrees: pi/18 and pi/9
		// are 10 and 20 degrees, and 0.5 is sin 30.
		Assert.Equal(0.5 * (System.Math.Sin(System.Math.PI / 18) + System.Math.Sin(System.Math.PI / 9) + 0.5), velocity.x, 3);
		Assert.Equal(3f, velocity.y, 3);
		GameObject shot = Find("shot(Clone)");
		Assert.True(shot.activeSelf);
		Assert.True(shot.GetComponent<Rigidbody>().velocity.magnitude > 49f);
		Assert.False(Find("shot").activeSelf);
	}

	[Fact]
	public void OpenMenuHoldsThePlayerStill()
	{
		Scenes.Build("fps", false);
		Input.SetAxis("Mouse X", 2f);
		Frames(1);
		Input.Hold("escape", true);
		Input.Hold("Jump", true);
		Frames(3);

		Assert.True(GInputMenu.menuOpened);
		// Only the frame before escape turned the body; with the menu open, neither Mouse X nor
		// Jump had any effect.
		Assert.Equal(10f, Find("body").transform.rotation.eulerAngles.y, 3);
		Assert.Equal(0f, Find("body").GetComponent<Rigidbody>().velocity.magnitude);
	}

	[Fact]
	public void ShotsComeFromAPoolOfTwenty()
	{
		Scenes.Build("fps", false);
		Input.Hold("Fire1", true);
		Frames(60);

		// Sixty frames of holding fire leave exactly twenty clones.
		Assert.Equal(20, GameObject.scene.FindAll(o => o.name == "shot(Clone)").Count);
	}

	[Fact]
	public void JetpackTiltsThrustsForwardAndPolls()
	{
		Scenes.Build("jetpack", false);
		ExampleWithAbsoluteDetectionWithCuteJump jetpack = Find("body").GetComponent<ExampleWithAbsoluteDetectionWithCuteJump>();
		Input.Hold("Jump", true);
		Input.SetAxis("Vertical", 1f);
		Frames(20);

		GameObject body = Find("body");
		Assert.True(body.transform.rotation.eulerAngles.x > 3f);
		Vector3 velocity = body.GetComponent<Rigidbody>().velocity;
		Assert.True(velocity.y > 1f);
		Assert.True(velocity.z > 10f);

		jetpack.pollAxis = "PadX";
		jetpack.pollFunction = ExampleWithAbsoluteDetectionWithCuteJump.PollSelect.Geti;
		jetpack.pollAttribute = 555;
		Frames(1);
		Input.SetTouch(0, 100f, 100f);
		jetpack.pollFunction = ExampleWithAbsoluteDetectionWithCuteJump.PollSelect.Get2f;
		Frames(1);
		jetpack.pollFunction = ExampleWithAbsoluteDetectionWithCuteJump.PollSelect.Geti;
		Frames(1);
		jetpack.pollFunction = ExampleWithAbsoluteDetectionWithCuteJump.PollSelect.GetButton;
		jetpack.pollAxis = "PadGestures";
		Frames(1);
		// Geti reads -1 before any touch and 0 after one, and Get2f prints the touch in Vector2's
		// one-decimal format.
		Assert.Contains("polling axis <PadX>, value = -1;", Printed);
		Assert.Contains("polling axis <PadX>, value = 0;", Printed);
		Assert.Contains("polling axis <PadX>, value = (100.0, 100.0);", Printed);
		Assert.Contains("polling button <PadGestures>, value = False;", Printed);
	}

	[Fact]
	public void AccelerometerReadoutShowsThreeModesAndEscapeQuits()
	{
		Scenes.Build("accelerometer", false);
		Input.acceleration = new Vector3(0.8f, -0.2f, 0f);
		Frames(1);
		Input.acceleration = new Vector3(0.5f, 0f, 0f);
		Frames(1);

		string text = Find("readout").GetComponent<GUIText>().text;
		Assert.Contains("lowpass filter:\n(0.94, 0)\n", text);
		Assert.Contains("clamp follows:\n(0.4, 0)\n", text);
		Assert.Contains("does not follow clamp:\n(1, 0)\n", text);
		// Application.Quit is printed only once escape is held.
		Assert.DoesNotContain("Application.Quit", Printed);
		Input.Hold("escape", true);
		Frames(1);
		Assert.Contains("Application.Quit", Printed);
	}

	[Fact]
	public void VirtualDeviceChangesWithTimeAndKeepsItsConfig()
	{
		Scenes.Build("virtual", false);
		Frames(1);
		GUIText text = Find("logger").GetComponent<GUIText>();
		Assert.StartsWith("VirtualInterfaceExample device axis value (changes periodically): 1\nButton example axis value (press space): 0\n", text.text);

		Input.Hold("space", true);
		Frames(60);
		// Sixty more frames move the periodic axis from 1 to 0, and holding space sets the button
		// axis to 1.
		Assert.StartsWith("VirtualInterfaceExample device axis value (changes periodically): 0\nButton example axis value (press space): 1\n", text.text);
		Assert.Equal("type=VirtualInterfaceExample", GInputManager.configInterface("Example 1"));
		Assert.Equal("user1=abc;user2=5", GInputManager.configInterface("Example 1", "user1=abc;user2=5"));
	}
}
