/*
 * Checks the GInput interface classes through the registry. GInput.registerInterface builds each
 * one from a config string, GetAxis and GetButton poll it, and configInterface reads back the
 * normalized config. Axis and button interfaces combine key, Unity and other interfaces' values.
 * Pointer, multi-touch and gesture interfaces turn mouse or touch movement into values, and
 * acceleration interfaces read the device tilt. In these tests 80 pixels across reads 0.2, and 60
 * or 90 pixels up read 0.2 or 0.3.
 */
using UnityEngine;
using Xunit;
using com.cytanor.InputManager;

public class AxisTests : SceneTest
{
	/// <summary>
	/// Registers a Probe whose value the test sets directly, so it can act as another interface's
	/// source.
	/// </summary>
	private static Probe Register(string name, float value, string config)
	{
		Probe probe = new Probe();
		probe.value = value;
		GInput.registerInterface(name, probe, config);
		return probe;
	}

	[Fact]
	public void AxisSumsItsSourcesAndWritesItsConfigBack()
	{
		Register("Speed", 1f, null);
		GInput.registerInterface("Walk", new GInputInterfaceAxis(), "source=key:w;source2=unity:-Vertical;source3=0.5*Speed;max=0.8;speed=3");
		Input.SetAxis("Vertical", 0.25f);

		// Vertical 0.25 through -Vertical gives -0.25, and 0.5 times Speed's 1 adds 0.5, for 0.25.
		// Holding w adds 1 for 1.25, which max holds at 0.8.
		Assert.Equal(0.25f, GInput.GetAxis("Walk"));
		Input.Hold("w", true);
		Assert.Equal(0.8f, GInput.GetAxis("Walk"));
		// The written-back config renames the bare source key to source1 and adds an absolute flag
		// for each of the three slots.
		Assert.Equal("type=axis;source1=key:w;source2=unity:-Vertical;source3=0.5*Speed;absolute1=False;absolute2=False;absolute3=False;max=0.8;speed=3", GInput.configInterface("Walk", null));
	}

	[Fact]
	public void NumberedKeysOverrideAndTheConfigReadsBack()
	{
		GInputInterfaceAxis axis = new GInputInterfaceAxis();
		string config = axis.InputConfig("A", "source=key:a;source1=unity:0.5*Horizontal;sourcesensivity=3;clamp=-;clamp1=+;dead1=0.1;dead=0.2;filter=0.5;min=-2");

		// A numbered key beats the bare one: source1 over source, clamp1 over clamp, dead1 over
		// dead. sourcesensivity is dropped, and feeding the result back in yields the same string.
		Assert.Equal("type=axis;source1=unity:0.5*Horizontal;clamp1=+;dead1=0.1;absolute1=False;absolute2=False;absolute3=False;min=-2;filter=0.5", config);
		Assert.Equal(config, new GInputInterfaceAxis().InputConfig("B", config));
	}

	[Fact]
	public void ClampSignDeadZoneAndFilterShapeTheValue()
	{
		GInput.registerInterface("Right", new GInputInterfaceAxis(), "source=unity:Horizontal;clamp=+;dead=0.2");
		GInput.registerInterface("Smooth", new GInputInterfaceAxis(), "source=key:w;filter=0.25");

		Input.SetAxis("Horizontal", -0.5f);
		// clamp=+ cuts negative values to 0. dead=0.2 zeroes 0.05 and rescales 0.55 to 0.5.
		Assert.Equal(0f, GInput.GetAxis("Right"));
		Input.SetAxis("Horizontal", 0.05f);
		Assert.Equal(0f, GInput.GetAxis("Right"));
		Input.SetAxis("Horizontal", 0.55f);
		Assert.Equal(0.5f, GInput.GetAxis("Right"), 4);

		Input.Hold("w", true);
		// filter=0.25 moves a quarter of the way to the target on each read: 0 becomes 0.25, then
		// 0.25 + 0.25 * 0.75 = 0.4375.
		Assert.Equal(0.25f, GInput.GetAxis("Smooth"));
		Assert.Equal(0.4375f, GInput.GetAxis("Smooth"));
	}

	[Fact]
	public void AbsoluteSourcesSetTheBaseAndTheLowestNumberWins()
	{
		Register("Near", 0.3f, "absolute=true");
		Register("Far", 0.8f, "absolute=true");
		GInput.registerInterface("Aim", new GInputInterfaceAxis(), "source=Near;source2=unity:Horizontal;source3=Far");
		Input.SetAxis("Horizontal", 0.1f);

		// Near, the lowest-numbered absolute source, sets the base of 0.3. Far is ignored, and the
		// relative Horizontal 0.1 brings it to 0.4.
		Assert.Equal(0.4f, GInput.GetAxis("Aim"), 4);
		Assert.Contains("absolute1=True;absolute2=False;absolute3=True", GInput.configInterface("Aim", null));
	}

	[Fact]
	public void AbsoluteOutputIntegratesAndAFailingReadGivesThePartialValue()
	{
		GInput.registerInterface("Throttle", new GInputInterfaceAxis(), "source=unity:Horizontal;absolute");
		GInput.registerInterface("Broken", new GInputInterfaceAxis(), "source=unity:Nope");
		Input.SetAxis("Horizontal", 0.1f);

		// With absolute set, each read adds Horizontal's 0.1 to the kept value, so the third read
		// gives 0.3. An unreadable Unity axis gives 0.
		GInput.GetAxis("Throttle");
		GInput.GetAxis("Throttle");
		Assert.Equal(0.3f, GInput.GetAxis("Throttle"), 4);
		Assert.Equal(0f, GInput.GetAxis("Broken"));
	}
}

public class ButtonTests : SceneTest
{
	[Fact]
	public void ButtonIsPressedWhileAnySourceIs()
	{
		Probe trigger = new Probe();
		GInput.registerInterface("Trigger", trigger, null);
		GInput.registerInterface("Fire", new GInputInterfaceButton(), "source=key:f;source2=unity:Fire1;source3=Trigger");

		Assert.False(GInput.GetButton("Fire"));
		Input.Hold("f", true);
		Assert.True(GInput.GetButton("Fire"));
		Input.Hold("f", false);
		Input.Hold("Fire1", true);
		Assert.True(GInput.GetButton("Fire"));
		Input.Hold("Fire1", false);
		trigger.value = 1f;
		Assert.True(GInput.GetButton("Fire"));
		Assert.Equal("type=button;source1=key:f;source2=unity:Fire1;source3=Trigger", GInput.configInterface("Fire", null));
	}

	[Fact]
	public void TouchSourcesAndTheTouchGate()
	{
		// Tap's pointer: prefix is written back as touch:. Gated stays off while Pad has no press,
		// even with f held. Free's gate names no interface and blocks nothing.
		GInput.registerInterface("Pad", new GInputInterfacePointerX(), "trigger=0");
		GInput.registerInterface("Tap", new GInputInterfaceButton(), "source=pointer:Pad");
		GInput.registerInterface("Gated", new GInputInterfaceButton(), "source=key:f;iftouch=Pad");
		GInput.registerInterface("Free", new GInputInterfaceButton(), "source=key:f;ifpointer=Missing");
		Input.Hold("f", true);
		Later("Pad");

		Assert.False(GInput.GetButton("Tap"));
		Assert.False(GInput.GetButton("Gated"));
		Assert.True(GInput.GetButton("Free"));
		Assert.Contains("source1=touch:Pad", GInput.configInterface("Tap", null));

		Input.Hold("mouse 0", true);
		Later("Pad");
		Assert.True(GInput.GetButton("Tap"));
		Assert.True(GInput.GetButton("Gated"));
	}
}

public class PointerTests : SceneTest
{
	private static float At(string axis, float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0f);
		return Later(axis);
	}

	[Fact]
	public void PointerFollowsADragFromWhereThePressBegan()
	{
		GInput.registerInterface("PX", new GInputInterfacePointerX(), "mult=1;enabled=false");
		GInput.registerInterface("PY", new GInputInterfacePointerY(), "mult=1");
		Input.Hold("mouse 0", true);

		// A drag 80 pixels right and 90 up from the press point reads 0.2 and 0.3, and after
		// release the axis reads 0. enabled=false is kept in the config.
		Assert.Equal(0f, At("PX", 400f, 300f));
		Assert.Equal(0f, At("PY", 400f, 300f));
		Assert.Equal(0.2f, At("PX", 480f, 390f), 4);
		Assert.Equal(0.3f, At("PY", 480f, 390f), 4);
		Input.Hold("mouse 0", false);
		Assert.Equal(0f, At("PX", 480f, 390f));
		Assert.Equal("type=pointerx;mode=0;mult=1;enabled=false", GInput.configInterface("PX", null));
	}

	[Fact]
	public void TriggerModesAlwaysAndToggle()
	{
		GInput.registerInterface("Always", new GInputInterfacePointerY(), "trigger=1;mode=2");
		GInput.registerInterface("Toggle", new GInputInterfacePointerX(), "trigger=2;mode=2;keyenable=t;keydisable=u;keydelay=0");

		// trigger=1 reads with no button held. trigger=2 reads only after the keyenable key t, and
		// stops after the keydisable key u.
		Assert.Equal(0.5f, At("Always", 600f, 450f));
		Assert.Equal(0f, At("Toggle", 600f, 300f));
		Input.Hold("t", true);
		At("Toggle", 600f, 300f);
		Input.Hold("t", false);
		Assert.Equal(0.5f, At("Toggle", 600f, 300f));
		Assert.Equal(0.5f, At("Toggle", 600f, 300f));
		Input.Hold("u", true);
		At("Toggle", 600f, 300f);
		Assert.Equal(0f, At("Toggle", 600f, 300f));
	}

	[Fact]
	public void DeltaModeGivesTheChangeSinceTheLastSample()
	{
		GInput.registerInterface("Delta", new GInputInterfacePointerX(), "mode=1");
		Input.Hold("mouse 0", true);

		At("Delta", 400f, 300f);
		// mode=1 gives the movement since the last sample, so a repeat at the same position reads
		// 0.
		Assert.Equal(0.1f, At("Delta", 440f, 300f), 4);
		Assert.Equal(0f, At("Delta", 440f, 300f));
	}

	[Fact]
	public void HigherPriorityTakesThePressAndAreaLimitsIt()
	{
		GInput.registerInterface("Low", new GInputInterfacePointerX(), "priority=1");
		GInput.registerInterface("High", new GInputInterfacePointerX(), "priority=2");
		GInput.registerInterface("Left", new GInputInterfacePointerX(), "priority=3;minx=0;maxx=0.5");
		Input.Hold("mouse 0", true);

		// The press at x 600 lies outside Left's 0 to 0.5 area, so Left never takes it. High
		// outranks Low, and only High follows the 80 pixel drag.
		At("Left", 600f, 300f);
		At("Low", 600f, 300f);
		At("High", 600f, 300f);
		Assert.Equal(0f, At("Low", 680f, 300f));
		Assert.Equal(0.2f, At("High", 680f, 300f), 4);
		Assert.Equal(0f, At("Left", 680f, 300f));
	}

	[Fact]
	public void OutputClampHoldsTheMultipliedValueAndZeroCanBeKept()
	{
		GInput.registerInterface("Fast", new GInputInterfacePointerX(), "mult=2;zero=false");
		Input.Hold("mouse 0", true);

		At("Fast", 100f, 300f);
		// A 400 pixel drag doubled by mult=2 is clamped to 1, and zero=false keeps that value
		// after release.
		Assert.Equal(1f, At("Fast", 500f, 300f));
		Input.Hold("mouse 0", false);
		Assert.Equal(1f, At("Fast", 500f, 300f));
	}
}

public class MultiTouchTests : SceneTest
{
	/// <summary>
	/// Registers X and Y multi-touch axes that name each other as pair, then polls each once so
	/// both are live before the test touches.
	/// </summary>
	private static void Pair(string name, string config)
	{
		GInput.registerInterface(name + "X", new GInputInterfaceMultiTouchX(), config + ";pair=" + name + "Y");
		GInput.registerInterface(name + "Y", new GInputInterfaceMultiTouchY(), config + ";pair=" + name + "X");
		Later(name + "X");
		GInput.GetAxis(name + "Y");
	}

	/// <summary>
	/// A frame that polls both axes of the pair, as a script would.
	/// </summary>
	private static Vector2 Poll(string name)
	{
		return new Vector2(Later(name + "X"), GInput.GetAxis(name + "Y"));
	}

	[Fact]
	public void FingersDriveAPairAndReportTheirData()
	{
		Pair("M", "mult=1;gestures=1");
		GInputInterface x = GInput.getInterface("MX");

		Input.SetTouch(0, 400f, 300f);
		Poll("M");
		Input.SetTouch(0, 480f, 360f);
		Vector2 moved = Poll("M");
		// An 80 by 60 pixel move reads 0.2 on both axes. The data queries on MX report a finger
		// down, id 0 and the touch's pixel position.
		Assert.Equal(0.2f, moved.x, 4);
		Assert.Equal(0.2f, moved.y, 4);
		Assert.True(x.Getb("MX", 555));
		Assert.Equal(0, x.Geti("MX", 555));
		Assert.Equal(new Vector2(480f, 360f), x.Get2f("MX", 555));

		Input.SetTouch(1, 200f, 100f);
		Later("MX");
		// A second finger shows up in MY's data query, and the X axis then reads 0.
		Assert.Equal(1, GInput.getInterface("MY").Geti("MY", 556));
		Assert.Equal(0f, Later("MX"));
		Assert.Contains("(2)I1 ", GInputInterfaceMultiTouch.debugGetLogEvents());
		Assert.Contains("(0: 0, 0_(480.0, 360.0)_, 0_(480.0, 360.0)_, 1_(200.0, 100.0)_)", GInputInterfaceMultiTouch.debugGetInstances());
	}

	[Fact]
	public void FingersGoToTheFittingAreaAndPriority()
	{
		// The touch at x 100 falls in Left's area, where priority 5 claims it; the one at x 700
		// goes to All.
		Pair("Left", "priority=5;minx=0;maxx=0.5");
		Pair("All", "priority=1");

		Input.SetTouch(0, 100f, 300f);
		Input.SetTouch(1, 700f, 300f);
		Later("LeftX");

		Assert.Equal(0, GInput.getInterface("LeftX").Geti("LeftX", 555));
		Assert.Equal(1, GInput.getInterface("AllX").Geti("AllX", 555));
	}

	[Fact]
	public void ARejectedFingerStaysRejectedUntilLifted()
	{
		Pair("Left", "minx=0;maxx=0.5");

		// A touch that begins outside the area stays refused even after it moves inside. Only
		// after it is lifted can a new touch inside be taken.
		Input.SetTouch(0, 700f, 300f);
		Later("LeftX");
		Input.SetTouch(0, 100f, 300f);
		Later("LeftX");
		Assert.False(GInput.getInterface("LeftX").Getb("LeftX", 555));

		Input.Lift(0);
		Later("LeftX");
		Input.SetTouch(0, 100f, 300f);
		Later("LeftX");
		Assert.True(GInput.getInterface("LeftX").Getb("LeftX", 555));
	}

	[Fact]
	public void TheSecondFingerBecomesPrimaryWhenTheFirstLifts()
	{
		Pair("M", "gestures=1");

		Input.SetTouch(0, 100f, 300f);
		Later("MX");
		Input.SetTouch(1, 200f, 300f);
		Later("MX");
		Input.Lift(0);
		Later("MX");

		// After finger 0 lifts, finger 1 is reported as the primary and no second finger remains.
		Assert.Equal(1, GInput.getInterface("MY").Geti("MY", 555));
		Assert.Equal(-1, GInput.getInterface("MY").Geti("MY", 556));
	}
}

public class GestureTests : SceneTest
{
	[Fact]
	public void TwoFingersGiveScaleDeltasWhileBothAreDown()
	{
		// A gesture whose source is not yet registered reads as not pressed.
		GInput.registerInterface("Early", new GInputInterfaceGesture(), "source=MX");
		Assert.False(GInput.GetButton("Early"));
		GInput.registerInterface("MX", new GInputInterfaceMultiTouchX(), "gestures=1");
		GInput.registerInterface("Pinch", new GInputInterfaceGesture(), "source=MX;axis=3");
		Later("MX");
		Input.SetTouch(0, 100f, 100f);
		Later("MX");
		Input.SetTouch(1, 200f, 100f);
		Later("MX");

		Assert.True(GInput.GetButton("Pinch"));
		Assert.Equal(0f, GInput.GetAxis("Pinch"));
		// Moving finger 1 from x 200 to 300 widens the gap by 100, which is the expected axis
		// value.
		Input.SetTouch(1, 300f, 100f);
		Assert.Equal(100f, Later("Pinch"), 3);
		GInputInterface pinch = GInput.getInterface("Pinch");
		pinch.Get4f("Pinch", 0);
		// Moving finger 0 to (150, 150) shifts the midpoint from (200, 100) to (225, 125), so the
		// x and y deltas are 25. The w delta is the new distance, the length of (150, -50), minus
		// the old 200.
		Input.SetTouch(0, 150f, 150f);
		Time.Advance();
		Vector4 deltas = pinch.Get4f("Pinch", 0);
		Assert.Equal(25f, deltas.x, 3);
		Assert.Equal(25f, deltas.y, 3);
		Assert.Equal(new Vector2(150f, 50f).magnitude - 200f, deltas.w, 3);

		Input.Lift(1);
		Assert.Equal(0f, Later("Pinch"));
		Assert.False(GInput.GetButton("Pinch"));
	}

	[Fact]
	public void RollCrossesTheAngleSeamWithASmallDelta()
	{
		GInput.registerInterface("MX", new GInputInterfaceMultiTouchX(), "gestures=1");
		GInput.registerInterface("Roll", new GInputInterfaceGesture(), "source=MX;axis=2");
		Later("MX");
		// The vector from finger 0 to finger 1 turns from (10, 100) to (-10, 100), about 5.71
		// degrees either side of vertical, so roll reads 11.42 instead of jumping across the angle
		// seam.
		Input.SetTouch(0, 390f, 200f);
		Input.SetTouch(1, 400f, 300f);
		Later("MX");
		Later("Roll");

		Input.SetTouch(0, 410f, 200f);
		Assert.Equal(11.42f, Later("Roll"), 2);
	}
}

public class AccelerationTests : SceneTest
{
	[Fact]
	public void AccelerometerAxesReadTheDeviceThroughTheManager()
	{
		// With range 0.5, a tilt of 0.8 clamps AX to 1. AY reads 0.45 against centre 0.2 as 0.5.
		Manager("AX", "accelx", "mode=0;range=0.5", "AY", "accely", "mode=2;center=0.2");
		Frames(1);
		Input.acceleration = new Vector3(0.8f, 0.45f, 0f);

		Assert.Equal(1f, GInput.GetAxis("AX"));
		Assert.Equal(0.5f, GInput.GetAxis("AY"), 4);
		Assert.Equal("type=accely;mode=2;center=0.2", GInput.configInterface("AY", null));
	}

	[Theory]
	[InlineData(0, 0.4f)]
	[InlineData(1, 0.94f)]
	[InlineData(2, 1f)]
	public void EachModeMovesItsCenter(int mode, float afterReturning)
	{
		// After a full tilt of 0.8, returning to 0.5 reads differently in each mode, which shows
		// how far each mode has moved its centre.
		GInput.registerInterface("A", new GInputInterfaceAccelerationX(), "mode=" + mode);
		Input.acceleration = new Vector3(0.8f, 0f, 0f);
		Assert.Equal(1f, GInput.GetAxis("A"));
		Input.acceleration = new Vector3(0.5f, 0f, 0f);

		Assert.Equal(afterReturning, GInput.GetAxis("A"), 4);
	}
}
