/*
 * Checks GInputManager, which registers interfaces from its inspector array and reads GInput's
 * registry back into that array. It rebuilds or reconfigures entries when they are edited, scans
 * live input to fill in a source, and locks the cursor in step with GInputMenu. The Manager helper
 * takes name, kind and config triples. Refresh, scan delay and timeouts are driven by frames or by
 * direct scanUpdate calls.
 */
using UnityEngine;
using Xunit;
using com.cytanor.InputManager;
using Kind = com.cytanor.InputManager.GInputManager.GInputManagerTypeOfArrayElement;

public class ManagerTests : SceneTest
{
	[Fact]
	public void ManagerCreatesRegistersAndReadsBackTheInspectorEntries()
	{
		// Kind none registers nothing, and custom takes its class from the type key. reserved11
		// gives a plain base interface, and user3 keeps its config exactly as written.
		GInputManager manager = Manager("Fire", "button", "source=key:f", "Slot", "user3", "speed=2", "Virtual", "custom", "type=VirtualInterfaceExample", "Spare", "reserved11", "x=1", "Tilt", "accelx", "mode=2", "Nothing", "none", "");
		manager.debug = true;
		Frames(1);

		Assert.IsType<GInputInterfaceButton>(GInput.getInterface("Fire"));
		Assert.IsType<GInputInterfaceUser3>(GInput.getInterface("Slot"));
		Assert.IsType<VirtualInterfaceExample>(GInput.getInterface("Virtual"));
		Assert.IsType<GInputInterfaceBase>(GInput.getInterface("Spare"));
		Assert.IsType<GInputInterfaceAccelerationX>(GInput.getInterface("Tilt"));
		Assert.False(GInput.hasInterface("Nothing"));
		Assert.Equal("speed=2", GInput.configInterface("Slot", null));
		Assert.Contains("GInput: registered Fire", Printed);

		// Read back from the registry, the array holds only the five registered entries. Nothing
		// is gone, and the order differs from the inspector's, with Spare last.
		Assert.Equal(5, manager.registeredInterfaces.Length);
		Assert.Equal(Kind.user3, manager.registeredInterfaces[1].interfaceType);
		Assert.Equal(Kind.accelx, manager.registeredInterfaces[3].interfaceType);
		Assert.Equal("Spare", manager.registeredInterfaces[4].interfaceName);
		Assert.Equal("type=button;source1=key:f", manager.registeredInterfaces[0].interfaceConfigString);
	}

	[Fact]
	public void TypeChangeRebuildsTheInstance()
	{
		GInputManager manager = Manager("Fire", "button", "source=key:f");
		// A refresh rate of 0 makes the manager compare its array with the registry on every
		// frame.
		GInputManager.registeredInterfacesRefreshRate = 0f;
		Frames(1);
		GInputInterface before = GInput.getInterface("Fire");

		manager.registeredInterfaces[0].interfaceType = Kind.axis;
		Frames(1);

		Assert.IsType<GInputInterfaceAxis>(GInput.getInterface("Fire"));
		manager.registeredInterfaces[0].interfaceType = Kind.button;
		Frames(1);
		// Switching back to button builds a new instance instead of reusing the first.
		Assert.NotSame(before, GInput.getInterface("Fire"));
	}

	[Fact]
	public void EditedConfigIsPushedOnce()
	{
		Probe probe = new Probe();
		GInputManager manager = Manager("Probe", "custom", "a=1");
		// Placing the Probe in the entry makes the manager use it as the instance, so its config
		// count shows each push.
		manager.registeredInterfaces[0].interfaceInstance = probe;
		GInputManager.registeredInterfacesRefreshRate = 0f;
		Frames(2);
		int pushed = probe.configs;

		manager.registeredInterfaces[0].interfaceConfigString = "a=2";
		Frames(3);

		Assert.Same(probe, GInput.getInterface("Probe"));
		// Three frames after the edit, the config has been pushed exactly once and the same
		// instance kept.
		Assert.Equal(pushed + 1, probe.configs);
		Assert.Equal("a=2", probe.config);
	}

	[Fact]
	public void ArrayIsReadBackAtTheRefreshRate()
	{
		GInputManager manager = Manager();
		Frames(1);
		GInput.registerInterface("Late", new GInputInterfaceUser1(), null);

		// At the default refresh rate, an interface registered outside the manager is not yet in
		// the array after Frames(100), but is there after Frames(101).
		Frames(100);
		Assert.Empty(manager.registeredInterfaces);
		Frames(101);
		Assert.Equal("Late", manager.registeredInterfaces[0].interfaceName);
	}

	[Fact]
	public void InputScanWritesTheDetectedSource()
	{
		Manager("Shoot", "button", "source=key:f");
		Frames(1);
		GInputManager.startInputScan("Shoot", "source1");

		// Holding g for 20 frames outlasts the scan's initial delay, so the scan ends with key:g
		// written into source1.
		Input.Hold("g", true);
		Frames(20);

		Assert.False(GInputManager.scanEnabled);
		Assert.Equal("key:g", GInputManager.scanResult);
		Assert.Equal("type=button;source1=key:g", GInputManager.configInterface("Shoot"));
	}

	[Fact]
	public void InputScanIgnoresInputDuringTheInitialDelay()
	{
		Manager("Shoot", "button", "source=key:f");
		Frames(1);
		GInputManager.startInputScan("Shoot", "source1");

		// A single press inside the initial delay is ignored, so the scan keeps running and
		// source1 stays unchanged.
		Press("g");
		Frames(20);

		Assert.True(GInputManager.scanEnabled);
		Assert.Equal("type=button;source1=key:f", GInputManager.configInterface("Shoot"));
	}

	private static bool ScanUntilDone()
	{
		for (int i = 0; i < 10; i++)
		{
			if (GInputManager.scanUpdate(0.1f))
			{ return true; }
		}
		return false;
	}

	[Fact]
	public void InputScanFindsInvertedAxesAndPriorityLists()
	{
		GInput.registerInterface("Look", new GInputInterfaceAxis(), "source=unity:Mouse X");
		// Only Mouse Y moves, and negatively, so the scan picks it with a minus sign and sets
		// scanResultInverted.
		Input.SetAxis("Mouse Y", -0.5f);
		GInputManager.startInputScan("Look", "source1");

		Assert.True(ScanUntilDone());
		Assert.True(GInputManager.scanResultInverted);
		Assert.StartsWith("type=axis;source1=unity:-Mouse Y;", GInputManager.configInterface("Look"));

		GInput.registerInterface("Probe", new Probe(), null);
		((Probe)GInput.getInterface("Probe")).value = 1f;
		GInput.registerInterface("Aim", new GInputInterfaceAxis(), "source=Look");
		// Probe and Look are both active; Probe is chosen because the higher-priority list names
		// it.
		GInputManager.scanHigherPriorityList = "Probe";
		GInputManager.startInputScan("Aim", "source1");

		Assert.True(ScanUntilDone());
		Assert.StartsWith("type=axis;source1=Probe;", GInputManager.configInterface("Aim"));
	}

	[Fact]
	public void InputScanAbortsOnEscapeAndTimesOut()
	{
		GInput.registerInterface("Shoot", new GInputInterfaceButton(), "source=key:f");
		Input.Hold("escape", true);
		GInputManager.startInputScan("Shoot", "source1");

		// Escape ends the scan on the first update with an empty result.
		Assert.True(GInputManager.scanUpdate(0.1f));
		Assert.False(GInputManager.scanEnabled);
		Assert.Equal(string.Empty, GInputManager.scanResult);

		Input.Hold("escape", false);
		// With a 0.15 timeout, the first 0.1 step keeps scanning and the second ends the scan
		// without changing the config.
		GInputManager.startInputScan("Shoot", "source", 0.15f);
		Assert.False(GInputManager.scanUpdate(0.1f));
		Assert.True(GInputManager.scanEnabled);
		Assert.True(GInputManager.scanUpdate(0.1f));
		Assert.False(GInputManager.scanEnabled);
		Assert.Equal("type=button;source1=key:f", GInputManager.configInterface("Shoot"));
	}

	[Fact]
	public void CursorFollowsTheMenuAndRelocksOnClick()
	{
		new GameObject("menu").AddComponent<GInputMenu>();
		Frames(1);
		// lockCursorManager returns whether the cursor ends up locked, and Screen.lockCursor
		// matches it.
		Assert.True(GInputManager.lockCursorManager(true));
		Assert.True(Screen.lockCursor);

		Press("escape");
		Assert.True(GInputMenu.menuOpened);
		Assert.False(GInputManager.lockCursorManager(true));
		Assert.False(Screen.lockCursor);

		// Closing the menu with escape leaves the cursor free and sets menuClosedByKey. A later
		// mouse press relocks, clears the flag and logs the relock.
		Press("escape");
		Assert.False(GInputMenu.menuOpened);
		Assert.True(GInputMenu.menuClosedByKey);
		Assert.False(GInputManager.lockCursorManager(true));
		Assert.False(Screen.lockCursor);
		Assert.DoesNotContain("relocking", Printed);

		Input.Hold("mouse 0", true);
		Assert.True(GInputManager.lockCursorManager(true));
		Assert.False(GInputMenu.menuClosedByKey);
		Assert.Contains("lockCursorManager: relocking cursor...", Printed);
		// Passing false unlocks the cursor.
		Assert.False(GInputManager.lockCursorManager(false));
		Assert.False(Screen.lockCursor);
	}

	[Fact]
	public void CursorStaysFreeWhenLockingIsNotAllowed()
	{
		GInputMenu.allowLockMouse = false;

		// With allowLockMouse off, a lock request leaves the cursor free.
		Assert.False(GInputManager.lockCursorManager(true));
		Assert.False(Screen.lockCursor);
	}
}
