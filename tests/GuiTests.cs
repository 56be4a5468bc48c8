/*
 * Checks the touch GUI layer. GInputGuiSetup turns an on-screen GUITexture or renderer into
 * pointer, multi-touch, gesture and button interfaces registered over its screen area.
 * GInputGuiTexture moves a knob from two axes. GInputMultiTouchEmulator turns mouse clicks on
 * finger textures into emulated touches that the multi-touch interfaces and the on-screen log can
 * read. The expected fractions and pixel positions all match an 800 by 600 pixel screen, so a
 * finger at viewport (0.1, 0.5) is clicked at (80, 300).
 */
using UnityEngine;
using Xunit;
using com.cytanor.InputManager;

public class GuiSetupTests : SceneTest
{
	private static float Value(string interfaceName, string key)
	{
		// NaN as the fallback makes an absent key fail every numeric assertion instead of matching
		// a default.
		return GInputHelper.configGetValueFloat(GInput.configInterface(interfaceName, null), key, float.NaN);
	}

	[Fact]
	public void SetupRegistersAPadOverItsAreaAndHidesIt()
	{
		Scenes.Build("touch", false);
		Frames(1);
		GameObject pad = Find("leftpad");
		GInputGuiTexture texture = Find("leftknob").GetComponent<GInputGuiTexture>();

		Assert.IsType<GInputInterfaceMultiTouchX>(GInput.getInterface("LeftX"));
		Assert.IsType<GInputInterfaceMultiTouchY>(GInput.getInterface("LeftY"));
		Assert.IsType<GInputInterfaceGesture>(GInput.getInterface("LeftGestures"));
		Assert.IsType<GInputInterfaceButton>(GInput.getInterface("Left"));
		Assert.Equal(0f, Value("LeftY", "minx"), 4);
		Assert.Equal(0.6f, Value("LeftY", "maxx"), 4);
		Assert.Equal(1f, Value("LeftX", "maxy"), 4);
		Assert.Equal("LeftX", texture.axisXName);
		Assert.Equal("LeftY", texture.axisYName);

		// The left pad covers x from 0 to 0.6 at full height, and (100, 300) lies inside it, so
		// the Left button goes down.
		Input.SetTouch(0, 100f, 300f);
		Frames(2);
		Assert.True(GInput.GetButton("Left"));

		// hideAll returns true only when it hides something, so a second call returns false. It
		// also deactivates the right pad.
		Assert.True(GInputGuiSetup.hideAll());
		Assert.False(GInputGuiSetup.hideAll());
		Assert.False(pad.activeSelf);
		Assert.False(Find("rightpad").activeSelf);
		Assert.True(GInputGuiSetup.showAll());
		Assert.True(pad.activeSelf);
	}

	[Fact]
	public void GuiTextureAreaIsExpandedAndKeptOnScreen()
	{
		GameObject pad = new GameObject("pad");
		pad.transform.position = new Vector3(0.5f, 0f, 0f);
		pad.AddComponent<GUITexture>().pixelInset = new Rect(0f, 150f, 400f, 300f);
		GInputGuiSetup setup = pad.AddComponent<GInputGuiSetup>();
		setup.deviceName = "Right";
		setup.createButton = true;
		Frames(1);

		Assert.IsType<GInputInterfacePointerY>(GInput.getInterface("RightY"));
		// The inset spans x 400 to 800 pixels from the anchor at 0.5, so 0.5 to 1, and y 150 to
		// 450, so 0.25 to 0.75. The expected area grows 0.1 on each side, with the right edge held
		// at 1.
		Assert.Equal(0.4f, Value("RightX", "minx"), 4);
		Assert.Equal(1f, Value("RightX", "maxx"), 4);
		Assert.Equal(0.15f, Value("RightY", "miny"), 4);
		Assert.Equal(0.85f, Value("RightY", "maxy"), 4);
		Assert.Contains("source1=touch:RightX", GInput.configInterface("Right", null));
	}

	[Fact]
	public void RendererAreaIsInScreenFractions()
	{
		new GameObject("camera").AddComponent<Camera>();
		GameObject box = new GameObject("box");
		// Bounds centre (600, 150) and size (100, 120) give x 550 to 650 and y 90 to 210 pixels,
		// which over 800 by 600 are the fractions checked below. Both expansions are zeroed so the
		// edges stay exact.
		box.AddComponent<Renderer>().bounds = new Bounds(new Vector3(600f, 150f, 0f), new Vector3(100f, 120f, 0f));
		GInputGuiSetup setup = box.AddComponent<GInputGuiSetup>();
		setup.deviceName = "Box";
		setup.expandHorizontal = 0f;
		setup.expandVertical = 0f;
		Frames(1);

		Assert.Equal(0.6875f, Value("BoxX", "minx"), 4);
		Assert.Equal(0.8125f, Value("BoxX", "maxx"), 4);
		Assert.Equal(0.15f, Value("BoxX", "miny"), 4);
		Assert.Equal(0.35f, Value("BoxX", "maxy"), 4);

		// The first read records the press at the area's centre, and the second comes after a 4
		// pixel move.
		Input.Hold("mouse 0", true);
		Input.mousePosition = new Vector3(600f, 150f, 0f);
		Later("BoxX");
		Input.mousePosition = new Vector3(604f, 150f, 0f);
		Assert.Equal(0.21f, Later("BoxX"), 4);
	}
}

public class GuiTextureTests : SceneTest
{
	[Fact]
	public void KnobInsetFollowsTwoClampedAxes()
	{
		GameObject knob = new GameObject("knob");
		knob.AddComponent<GUITexture>();
		knob.AddComponent<GInputGuiTexture>();
		// The knob rests at (-64, -64) and moves 16 pixels per unit of axis, with each axis
		// clamped to -1..1. Horizontal 1 gives -48, and Vertical -3 is held at -1 and gives -80.
		Input.SetAxis("Horizontal", 1f);
		Input.SetAxis("Vertical", -3f);
		Frames(1);

		Assert.Equal(new Rect(-48f, -80f, 0f, 0f).ToString(), knob.GetComponent<GUITexture>().pixelInset.ToString());
	}

	[Fact]
	public void AnAxisThatCannotBeReadRestsTheKnob()
	{
		GameObject knob = new GameObject("knob");
		knob.AddComponent<GUITexture>();
		GInputGuiTexture texture = knob.AddComponent<GInputGuiTexture>();
		// An axis name that cannot be read leaves x at its rest of -64, while Vertical 0.5 still
		// moves y to -56.
		texture.axisXName = "Nope";
		Input.SetAxis("Vertical", 0.5f);
		Frames(1);

		Assert.Equal(new Rect(-64f, -56f, 0f, 0f).ToString(), knob.GetComponent<GUITexture>().pixelInset.ToString());
	}
}

/// <summary>
/// Lets a test have the multi-touch interfaces read the emulator, as they do in the editor.
/// </summary>
public class EditorTouch : GInputInterfaceMultiTouch
{
	/// <summary>
	/// The flag is static on the base class, so after this call every multi-touch interface reads
	/// the emulator.
	/// </summary>
	public static void UseEmulator()
	{
		useEmulatorInternal = true;
	}
}

public class EmulatorTests : SceneTest
{
	private static GameObject Finger(string name, float x)
	{
		GameObject finger = new GameObject(name);
		finger.transform.position = new Vector3(x, 0.5f, 0f);
		finger.AddComponent<GUITexture>();
		finger.AddComponent<GInputMultiTouchEmulator>();
		return finger;
	}

	private static void Click(string button, float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0f);
		Press(button);
	}

	[Fact]
	public void MouseMakesAndDragsEmulatedTouches()
	{
		Application.isEditor = true;
		Finger("finger1", 0.1f);
		Frames(1);

		// A right click on finger1's texture at (80, 300) makes a Stationary touch. Holding the
		// left button then drags it, and the 40 by 20 pixel move becomes its delta.
		Click("mouse 1", 80f, 300f);
		Assert.Equal(1, GInputMultiTouchEmulator.touchCount);
		Assert.Equal(TouchPhase.Stationary, GInputMultiTouchEmulator.GetTouch(0).phase);

		Input.Hold("mouse 0", true);
		Frames(1);
		Input.mousePosition = new Vector3(120f, 320f, 0f);
		Frames(1);
		GInputMultiTouchEmulatorTouch touch = GInputMultiTouchEmulator.GetTouch(0);
		Assert.Equal(0, touch.fingerId);
		Assert.Equal(TouchPhase.Moved, touch.phase);
		Assert.Equal(new Vector2(120f, 320f), touch.position);
		Assert.Equal(new Vector2(40f, 20f), touch.deltaPosition);
		Assert.Null(GInputMultiTouchEmulator.GetTouch(1));
	}

	[Fact]
	public void RightClickTogglesAndIdsAreTheLowestFree()
	{
		Application.isEditor = true;
		Finger("finger1", 0.1f);
		Finger("finger2", 0.2f);
		Frames(1);

		// (160, 300) is on finger2. A right click toggles a finger, and a new touch takes the
		// lowest free id: finger1 gets id 1 while finger2 holds 0, and when finger2 is switched
		// off and on again it gets 0 back.
		Input.mousePosition = new Vector3(160f, 300f, 0f);
		Input.Hold("mouse 1", true);
		Frames(1);
		Assert.Equal(TouchPhase.Began, GInputMultiTouchEmulator.GetTouch(0).phase);
		Input.Hold("mouse 1", false);
		Input.mousePosition = new Vector3(400f, 300f, 0f);
		Frames(1);
		Assert.Equal(TouchPhase.Stationary, GInputMultiTouchEmulator.GetTouch(0).phase);
		Click("mouse 1", 80f, 300f);
		Assert.Equal(new Vector2(160f, 300f), GInputMultiTouchEmulator.GetTouch(0).position);
		Assert.Equal(1, GInputMultiTouchEmulator.GetTouch(1).fingerId);

		Click("mouse 1", 160f, 300f);
		Click("mouse 1", 160f, 300f);
		Assert.Equal(new Vector2(160f, 300f), GInputMultiTouchEmulator.GetTouch(0).position);
		Assert.Equal(TouchPhase.Stationary, GInputMultiTouchEmulator.GetTouch(0).phase);
	}

	[Fact]
	public void ADragOnEmptySpaceTouchesUntilReleased()
	{
		Application.isEditor = true;
		Finger("finger1", 0.1f);
		Frames(1);
		// No finger texture lies under (400, 300), so a left drag makes its own touch: Began with
		// zero delta, and gone two frames after release.
		Input.mousePosition = new Vector3(400f, 300f, 0f);
		Input.Hold("mouse 0", true);
		Frames(1);

		Assert.Equal(new Vector2(400f, 300f), GInputMultiTouchEmulator.GetTouch(0).position);
		Assert.Equal(TouchPhase.Began, GInputMultiTouchEmulator.GetTouch(0).phase);
		Assert.Equal(Vector2.zero, GInputMultiTouchEmulator.GetTouch(0).deltaPosition);
		Input.Hold("mouse 0", false);
		Frames(2);
		Assert.Equal(0, GInputMultiTouchEmulator.touchCount);
	}

	[Fact]
	public void EmulatorWorksOnlyInTheEditorAndWithItsStatusBit()
	{
		// Outside the editor the finger object is deactivated. In the editor, with
		// GInput.globalStatus set to 2, a click still makes no touch.
		GameObject finger = Finger("finger1", 0.1f);
		Frames(1);
		Assert.False(finger.activeSelf);

		Application.isEditor = true;
		GInput.globalStatus = 2u;
		Finger("finger2", 0.2f);
		Frames(1);
		Click("mouse 1", 160f, 300f);
		Assert.Equal(0, GInputMultiTouchEmulator.touchCount);
	}

	[Fact]
	public void MultiTouchAxesReadTheEmulatorInTheEditor()
	{
		Application.isEditor = true;
		EditorTouch.UseEmulator();
		Finger("finger1", 0.1f);
		GInput.registerInterface("MX", new GInputInterfaceMultiTouchX(), "mult=1");
		Frames(1);
		// The device touch at (600, 300) must be ignored, so the axis reports the emulated touch
		// at (80, 300) instead.
		Input.SetTouch(0, 600f, 300f);

		Click("mouse 1", 80f, 300f);
		Later("MX");
		Assert.Equal(0, GInput.getInterface("MX").Geti("MX", 555));
		Assert.Equal(new Vector2(80f, 300f), GInput.getInterface("MX").Get2f("MX", 555));
	}
}

public class EmulatorLogTests : SceneTest
{
	[Fact]
	public void LogWritesTheEmulatorsOrTheDevicesTouches()
	{
		Application.isEditor = true;
		GameObject finger = new GameObject("finger1");
		finger.transform.position = new Vector3(0.1f, 0.5f, 0f);
		finger.AddComponent<GUITexture>();
		// touchEnabled starts finger1's touch without a click, and the log shows it as a Began
		// touch at (80, 300).
		finger.AddComponent<GInputMultiTouchEmulator>().touchEnabled = true;
		GameObject log = new GameObject("log");
		log.AddComponent<GInputMultiTouchEmulatorLog>();
		Frames(2);

		Assert.StartsWith("Multi-Touch Enabled: True, Touch Count: 1\nTouch #0: id: 0, phase: Began, position: (80.0, 300.0), tapCount: 0, deltaPosition: (0.0, 0.0)", log.GetComponent<GUIText>().text);
		// The log is expected to move itself to the top-left corner in viewport terms.
		Assert.Equal(new Vector3(0f, 1f, 0f).ToString(), log.transform.position.ToString());

		// With useEmulator off the log lists device touches instead. The emulated touch
		// disappears, and device touch 3 then appears.
		log.GetComponent<GInputMultiTouchEmulatorLog>().useEmulator = false;
		Frames(1);
		Assert.Contains("Touch Count: 0\n(no touches in list)", log.GetComponent<GUIText>().text);
		Input.SetTouch(3, 10f, 20f);
		Frames(1);
		Assert.Contains("Touch #0: id: 3, phase: Began, position: (10.0, 20.0)", log.GetComponent<GUIText>().text);
	}
}
