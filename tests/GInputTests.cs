/*
 * Exercises the GInput and GInputManager registry directly, with no scene built. The tests
 * register interfaces by instance, kind name or type name, refuse bad registrations, read and
 * replace configs, enumerate names by config keys, and check debug logging. They also show reads
 * falling back to engine input and stopping at the reentry limit. Probe has its value field set by
 * the tests and its calls counted.
 */
using System;
using UnityEngine;
using Xunit;
using com.cytanor.InputManager;

public class GInputTests : SceneTest
{
	[Fact]
	public void RegistryRegistersConfiguresAndEnumerates()
	{
		Assert.True(GInputManager.registerInterface("Jump", new GInputInterfaceButton(), "source=key:space"));
		// The kind name axis yields a GInputInterfaceAxis, as checked below.
		Assert.True(GInputManager.registerInterface("Look", "axis", "source=unity:Mouse X"));
		Assert.True(GInputManager.registerInterface("Pad", "com.cytanor.InputManager.GInputInterfacePointerX"));
		Assert.True(GInputManager.registerInterface("Virtual", "VirtualInterfaceExample", "user1=a"));
		Assert.True(GInputManager.registerInterface("Test", "Tests:Probe"));
		// Each flag may carry :true or :false, so fast:true counts as set and slow:false does not.
		Assert.True(GInputManager.registerInterface("Menu", new GInputInterfaceUser0(), "flags=menu, pause, fast:true, slow:false"));

		Assert.IsType<GInputInterfaceAxis>(GInputManager.getInterface("Look"));
		Assert.IsType<Probe>(GInputManager.getInterfaceInstance("Test"));
		Assert.True(GInputManager.hasInterface("Pad"));
		// The button interface rewrites its config: source becomes source1, with a leading type.
		Assert.Equal("type=button;source1=key:space", GInputManager.configInterface("Jump"));
		Assert.Equal("user1=b", GInputManager.configInterface("Virtual", "user1=b"));
		Assert.True(GInputManager.hasFlag("Menu", "pause"));
		Assert.False(GInputManager.hasFlag("Jump", "pause"));
		Assert.True(GInputManager.hasFlag("Menu", "fast"));
		Assert.False(GInputManager.hasFlag("Menu", "slow"));

		// Enumeration follows registration order and returns only names whose configs hold the
		// listed keys; nextInterfaceName continues from the last firstInterfaceName and gives null
		// at the end.
		Assert.Equal("Jump", GInputManager.firstInterfaceName("source1 , type"));
		Assert.Equal("Look", GInputManager.nextInterfaceName("source1 , type"));
		Assert.Null(GInputManager.nextInterfaceName("source1 , type"));
		Assert.Equal("Virtual", GInputManager.firstInterfaceName("user1"));

		Assert.True(GInputManager.unregisterInterface("Look"));
		Assert.False(GInputManager.unregisterInterface("Look"));
		Assert.Null(GInputManager.configInterface("Look"));
		// Unregistering keeps the remaining names in registration order.
		Assert.Equal("Jump,Pad,Virtual,Test,Menu", string.Join(",", Names()));
	}

	private static System.Collections.Generic.List<string> Names()
	{
		System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
		// A null key list visits every registered name.
		for (string name = GInput.firstInterfaceName(null); name != null; name = GInput.nextInterfaceName(null))
		{ names.Add(name); }
		return names;
	}

	[Fact]
	public void RegistrationRefusesBadNamesInstancesAndTypes()
	{
		Assert.True(GInput.registerInterface("A", new Probe(), null));
		// A taken name, an empty name, a null instance, an unloadable type and a type not
		// implementing GInputInterface are all refused with false, leaving only A.
		Assert.False(GInput.registerInterface("A", new Probe(), null));
		Assert.False(GInput.registerInterface(string.Empty, new Probe(), null));
		Assert.False(GInput.registerInterface("B", null, null));
		Assert.False(GInputManager.registerInterface("C", "NoSuchInterface"));
		Assert.False(GInputManager.registerInterface("D", "com.cytanor.InputManager.GInputHelper"));

		Assert.Contains("GInputManager: NoSuchInterface cannot be loaded.", Printed);
		Assert.Contains("GInputManager: com.cytanor.InputManager.GInputHelper does not implement GInputInterface.", Printed);
		Assert.Equal("A", string.Join(",", Names()));
	}

	[Fact]
	public void ConfigIsKeptForInterfacesWithoutInputConfig()
	{
		GInput.registerInterface("User", new GInputInterfaceUser3(), "speed=2");

		// Without InputConfig the stored string is returned verbatim and replaced when a new one
		// is passed; an unknown name gives null.
		Assert.Equal("speed=2", GInput.configInterface("User", null));
		Assert.Equal("speed=3", GInput.configInterface("User", "speed=3"));
		Assert.Null(GInput.configInterface("Nobody", "speed=3"));
	}

	[Fact]
	public void EnumerationSkipsEmptyConfigsAndSurvivesUnregistering()
	{
		GInput.registerInterface("A", new GInputInterfaceUser0(), "k");
		// B has no config, so key searches skip it.
		GInput.registerInterface("B", new GInputInterfaceUser1(), null);
		GInput.registerInterface("C", new GInputInterfaceUser2(), "k;j");

		Assert.Equal("A", GInput.firstInterfaceName("k"));
		GInput.unregisterInterface("A");
		// Removing A in the middle of an enumeration keeps the cursor working, and the walk
		// resumes at C.
		Assert.Equal("C", GInput.nextInterfaceName("k"));
		Assert.Null(GInput.firstInterfaceName("x"));
	}

	[Fact]
	public void DebugLogsRegistryChanges()
	{
		GInput.debug = true;
		GInput.registerInterface("A", new Probe(), "x=1");
		GInput.unregisterInterface("A");

		Assert.Contains("GInput: registered A", Printed);
		Assert.Contains("GInput: config A = x=1", Printed);
		Assert.Contains("GInput: unregistered A", Printed);
	}

	[Fact]
	public void ReadingInputAsksInterfacesThenTheEngine()
	{
		GInput.registerInterface("Fire", new GInputInterfaceButton(), "source=key:f");
		GInput.registerInterface("Speed", new Probe(), null);
		((Probe)GInput.getInterface("Speed")).value = 0.5f;
		Input.SetAxis("Horizontal", -0.25f);
		Input.Hold("f", true);
		Input.Hold("Jump", true);

		Assert.Equal(0.5f, GInput.GetAxis("Speed"));
		Assert.True(GInput.GetButton("Speed"));
		Assert.Equal(1f, GInput.GetAxis("Fire"));
		Assert.True(GInput.GetButton("Fire"));
		// Names with no registered interface fall through to engine input, as Horizontal and Jump
		// do here.
		Assert.Equal(-0.25f, GInput.GetAxis("Horizontal"));
		Assert.True(GInput.GetButton("Jump"));
		Assert.True(GInput.GetKeyDown("f"));
		Time.Advance();
		// GetKeyDown holds only for the time step in which the key went down.
		Assert.False(GInput.GetKeyDown("f"));
		// A name known neither to the registry nor to the engine throws.
		Assert.Throws<ArgumentException>(() => GInput.GetAxis("Nothing"));
	}

	[Fact]
	public void InterfacesWithoutGettersReadZero()
	{
		GInput.registerInterface("User", new GInputInterfaceUser0(), null);
		Input.Hold("User", true);

		// A registered interface with no getters shadows the held engine button of the same name
		// and reads zero and false.
		Assert.Equal(0f, GInput.GetAxis("User"));
		Assert.False(GInput.GetButton("User"));
	}

	[Fact]
	public void NestingDeeperThanTheLimitStops()
	{
		GInput.registerInterface("Loop", new GInputInterfaceAxis(), "source=ginput:Loop");
		GInput.registerInterface("Probe", new Probe(), null);
		((Probe)GInput.getInterface("Probe")).value = 1f;

		// Loop reads itself through ginput:Loop, and the reentry limit cuts the recursion off with
		// a zero.
		Assert.Equal(0f, GInput.GetAxis("Loop"));
		GInputManager.reentryLimit = 0;
		Assert.Equal(0f, GInput.GetAxis("Probe"));
		Assert.False(GInput.GetButton("Probe"));
		// With the limit at 0, even a first read stops before reaching the interface, as the zero
		// call count shows.
		Assert.Equal(0, ((Probe)GInput.getInterface("Probe")).calls);
	}
}
