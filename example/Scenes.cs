// The example host's scenes: what the engine would load from its scene files is built here in
// code, with the fields that the inspector would fill.
using System;
using UnityEngine;
using com.cytanor.InputManager;
using Element = com.cytanor.InputManager.GInputManager.GInputManagerArrayElement;
using Kind = com.cytanor.InputManager.GInputManager.GInputManagerTypeOfArrayElement;

public class Scenes
{
	/// <summary>
	/// Printed in the host's usage text; each name needs a matching case in Build.
	/// </summary>
	public static string[] names = { "game", "fps", "jetpack", "accelerometer", "virtual", "touch" };

	public static bool Build(string name, bool editor)
	{
		// Set before any object is built, in every scene.
		Application.isEditor = editor;
		switch (name)
		{
			case "game":
				Game();
				return true;
			case "fps":
				Shooter(false);
				return true;
			case "jetpack":
				Shooter(true);
				return true;
			case "accelerometer":
				// Modes 0, 1 and 2 each get an X and a Y axis over the accelerometer, and the
				// readout's GUIText shows one section per mode.
				Manager(Entry("AccelX1", Kind.accelx, "mode=0"), Entry("AccelY1", Kind.accely, "mode=0"), Entry("AccelX2", Kind.accelx, "mode=1"), Entry("AccelY2", Kind.accely, "mode=1"), Entry("AccelX3", Kind.accelx, "mode=2"), Entry("AccelY3", Kind.accely, "mode=2"));
				GameObject readout = new GameObject("readout");
				readout.AddComponent<GUIText>();
				readout.AddComponent<ExampleAccelerometer>();
				return true;
			case "virtual":
				// Example 1 is a custom interface named by its type; Example 2 is a button on the
				// space key.
				Manager(Entry("Example 1", Kind.custom, "type=VirtualInterfaceExample"), Entry("Example 2", Kind.button, "source=key:space"));
				new GameObject("logger").AddComponent<VirtualInterfaceExampleLogger>();
				return true;
			case "touch":
				Touch(editor);
				return true;
		}
		// Unknown names build nothing, which makes Main print its usage.
		return false;
	}

	/// <summary>
	/// Fills an element the way the inspector would.
	/// </summary>
	private static Element Entry(string interfaceName, Kind interfaceType, string config)
	{
		Element element = new Element();
		element.interfaceName = interfaceName;
		element.interfaceType = interfaceType;
		element.interfaceConfigString = config;
		return element;
	}

	private static void Manager(params Element[] entries)
	{
		// Each call adds its own manager object; Touch calls it with no entries, which gives an
		// empty array rather than null.
		new GameObject("manager").AddComponent<GInputManager>().registeredInterfaces = entries;
	}

	private static void Game()
	{
		GameObject hand = new GameObject("hand");
		hand.AddComponent<Animator>();
		hand.AddComponent<Collider>();
		hand.AddComponent<MANO>();

		GameObject door = new GameObject("door");
		door.AddComponent<Animator>();
		door.AddComponent<AudioSource>();
		// Kinematic, so Host.Frame never moves the door by its velocity.
		door.AddComponent<Rigidbody>().isKinematic = true;
		door.AddComponent<Collider>();
		door.AddComponent<Portazo>();

		GameObject share = new GameObject("share");
		share.AddComponent<Collider>();
		Share button = share.AddComponent<Share>();
		button.title = "My score";
		button.content = "I reached the door!";
	}

	/// <summary>
	/// The first-person scene, or with jetpack the one with the cute jump and a touch pad.
	/// </summary>
	private static void Shooter(bool jetpack)
	{
		Manager(Entry("Mouse X", Kind.axis, "source=unity:Mouse X"), Entry("Mouse Y", Kind.axis, "source=unity:Mouse Y"));
		new GameObject("menu").AddComponent<GInputMenu>();

		GameObject body = new GameObject("body");
		Rigidbody bodyRigidbody = body.AddComponent<Rigidbody>();

		GameObject camera = new GameObject("camera");
		camera.AddComponent<Camera>();
		camera.transform.parent = body.transform;
		// The camera is a child of the body, 1.5 up, so turning the body turns the view.
		camera.transform.localPosition = new Vector3(0f, 1.5f, 0f);

		GameObject shot = new GameObject("shot");
		Rigidbody shotRigidbody = shot.AddComponent<Rigidbody>();
		// An inactive template: Host.Frame neither starts, updates nor moves it, and the tests
		// find its active clones as shot(Clone).
		shot.SetActive(false);

		if (jetpack)
		{
			ExampleWithAbsoluteDetectionWithCuteJump example = body.AddComponent<ExampleWithAbsoluteDetectionWithCuteJump>();
			example.bodyRigidbody = bodyRigidbody;
			example.cameraGameObject = camera;
			example.shootRigidbody = shotRigidbody;

			GInputGuiSetup pad = new GameObject("pad").AddComponent<GInputGuiSetup>();
			pad.deviceType = GInputGuiSetup.DeviceType.multitouch;
			pad.deviceMode = GInputGuiSetup.DeviceMode.vjoystick_relative_center_with_gestures;
			// With deviceName Pad, the tests poll the axes PadX and PadGestures.
			pad.deviceName = "Pad";
			pad.manualArea = true;
			pad.manualAreaRect = new Rect(0f, 0f, 0.5f, 0.5f);
		}
		else
		{
			ExampleWithAbsoluteDetection example = body.AddComponent<ExampleWithAbsoluteDetection>();
			example.bodyRigidbody = bodyRigidbody;
			example.cameraGameObject = camera;
			example.shootRigidbody = shotRigidbody;
		}
	}

	private static void Touch(bool editor)
	{
		Manager();

		GameObject left = new GameObject("leftpad");
		GInputGuiSetup leftSetup = left.AddComponent<GInputGuiSetup>();
		leftSetup.deviceType = GInputGuiSetup.DeviceType.multitouch;
		leftSetup.deviceMode = GInputGuiSetup.DeviceMode.vjoystick_relative_center_with_gestures;
		leftSetup.createButton = true;
		leftSetup.deviceName = "Left";
		leftSetup.manualArea = true;
		leftSetup.manualAreaRect = new Rect(0f, 0f, 0.5f, 1f);
		GameObject knob = new GameObject("leftknob");
		knob.transform.parent = left.transform;
		// The knob sits at a quarter width and mid-height inside the left pad, and the -64 offsets
		// centre its 128-pixel inset on that point.
		knob.transform.localPosition = new Vector3(0.25f, 0.5f, 0f);
		knob.AddComponent<GUITexture>().pixelInset = new Rect(-64f, -64f, 128f, 128f);
		knob.AddComponent<GInputGuiTexture>();

		GameObject right = new GameObject("rightpad");
		right.transform.position = new Vector3(0.5f, 0f, 0f);
		// Integer division: a 1024-wide screen gives 512 pixels, and a 1023-wide one gives 511.
		right.AddComponent<GUITexture>().pixelInset = new Rect(0f, 0f, Screen.width / 2, Screen.height);
		GInputGuiSetup rightSetup = right.AddComponent<GInputGuiSetup>();
		rightSetup.deviceType = GInputGuiSetup.DeviceType.monotouch;
		rightSetup.deviceName = "Right";
		rightSetup.expandHorizontal = 0f;
		rightSetup.expandVertical = 0f;

		GameObject box = new GameObject("boxpad");
		// Bounds takes a size, so this box spans 550 to 650 across and 100 to 200 up.
		box.AddComponent<Renderer>().bounds = new Bounds(new Vector3(600f, 150f, 0f), new Vector3(100f, 100f, 0f));
		GInputGuiSetup boxSetup = box.AddComponent<GInputGuiSetup>();
		boxSetup.deviceType = GInputGuiSetup.DeviceType.monotouch;
		boxSetup.deviceName = "Box";
		boxSetup.depth = 2;
		boxSetup.expandHorizontal = 0f;
		boxSetup.expandVertical = 0f;
		new GameObject("camera").AddComponent<Camera>();

		for (int i = 1; i <= 2; i++)
		{
			GameObject finger = new GameObject("finger" + i);
			// finger1 starts at (0.1, 0.5) and finger2 at (0.2, 0.5).
			finger.transform.position = new Vector3(0.1f * i, 0.5f, 0f);
			finger.AddComponent<GUITexture>();
			finger.AddComponent<GInputMultiTouchEmulator>();
		}

		// The log uses the emulator only when --editor was given.
		new GameObject("log").AddComponent<GInputMultiTouchEmulatorLog>().useEmulator = editor;
	}
}
