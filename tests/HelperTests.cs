/*
 * Exercises GInputHelper on its own, with no scene or frames. It parses and edits
 * semicolon-separated key=value config strings, handles source strings with a type prefix, a sign
 * and a sensitivity factor, and rescales values through a dead zone.
 */
using UnityEngine;
using Xunit;
using com.cytanor.InputManager;

public class HelperTests
{
	[Fact]
	public void HelpersParseEditAndMergeConfigStrings()
	{
		string config = "speed=2.5;invert;mode=x;source=unity:Mouse X";

		Assert.Equal(2.5f, GInputHelper.configGetValueFloat(config, "speed"));
		// "x" is not a number, so the fallback 7 comes back. A bare key such as invert reads as
		// true.
		Assert.Equal(7, GInputHelper.configGetValueInt(config, "mode", 7));
		Assert.True(GInputHelper.configGetValueBool(config, "invert"));
		Assert.Equal("speed=3;invert;mode=x;source=unity:Mouse X", GInputHelper.configSetValueString(config, "speed", "3"));
		// Merging keeps every key the first string already has, even b without a value, and
		// appends only new ones. Extracting drops the listed keys whatever value the list gives
		// them.
		Assert.Equal("a=1;b;c=2", GInputHelper.configMerge("a=1;b", "b=0;c=2"));
		Assert.Equal("invert;mode=x", GInputHelper.configExtract(config, "speed;source=9"));
		Assert.Equal(1, GInputHelper.sourceTypeFromSource(GInputHelper.configGetValueString(config, "source"), 0));
		// Values within 0.1 of zero read 0, and the rest rescales over what is left with the sign
		// kept: (0.55 - 0.1) / (1 - 0.1) = 0.5.
		Assert.Equal(-0.5f, GInputHelper.sourceWithDeadZone(-0.55f, -1f, 1f, 0.2f), 4);
	}

	[Fact]
	public void BareKeysReadAsOnAndOffValuesAreSkipped()
	{
		Assert.Equal(string.Empty, GInputHelper.configGetValueString("a;b=1", "a"));
		Assert.Null(GInputHelper.configGetValueString("a;b=1", "c"));
		Assert.False(GInputHelper.configGetValueBool("a=maybe", "a", false));
		Assert.Equal(new[] { "a", "c" }, GInputHelper.configGetKeys("a;b=off;c=x", true));
		Assert.Equal(new[] { "a", "b", "c" }, GInputHelper.configGetKeys("a;b=off;c=x", false));
		Assert.True(GInputHelper.configHasSubValue("menu, pause", "pause", ','));
		Assert.Equal(-1, GInputHelper.ToSign("Negative"));
		Assert.Equal(string.Empty, GInputHelper.signToString(0));
		Assert.Equal("a=1;b", GInputHelper.configSetValueString("a=1", "b", string.Empty));
		Assert.Equal("1", GInputHelper.configGetValueString(GInputHelper.configSetValueString(null, "a", "1"), "a"));
	}

	[Fact]
	public void SourcePrefixesAndFactors()
	{
		int type;

		// A prefix overrides the fallback type, so key: gives 2. Without a prefix the fallback 5
		// comes back, while sourceTypeFromSource gives 0 for a bare name.
		Assert.Equal("Fire1", GInputHelper.sourceWithoutSourceTypeAndSourceType("key:Fire1", 1, out type));
		Assert.Equal(2, type);
		Assert.Equal("Fire1", GInputHelper.sourceWithoutSourceTypeAndSourceType("Fire1", 5, out type));
		Assert.Equal(5, type);
		Assert.Equal(0, GInputHelper.sourceTypeFromSource("Fire1", 9));
		Assert.Equal("-x", GInputHelper.sourceWithoutSourceType("ginput:-x"));
		Assert.Equal("axis", GInputHelper.sourceWithoutSensivity("2.5*axis"));
		Assert.Equal("x", GInputHelper.sourceWithoutSensivity("-x"));
		Assert.Equal("unity:", GInputHelper.sourceTypeToStringPrefix(1, 0));
		// The prefix is left out when the type equals the default type passed in.
		Assert.Equal(string.Empty, GInputHelper.sourceTypeToStringPrefix(2, 2));
		Assert.Equal(2, GInputHelper.sourceTypeFromString("key"));
	}

	[Fact]
	public void DeadZonesCutTheBandAndRescale()
	{
		Assert.Equal(0f, GInputHelper.sourceWithDeadZone(0.09f, -1f, 1f, 0.2f));
		Assert.Equal(0.5f, GInputHelper.sourceWithDeadZone(0.55f, -1f, 1f, 0.2f), 4);
		Assert.Equal(1f, GInputHelper.sourceWithDeadZone(1f, -1f, 1f, 0.2f), 4);
		// With min equal to max there is no range to rescale, so the value passes through
		// unchanged.
		Assert.Equal(0.3f, GInputHelper.sourceWithDeadZone(0.3f, 1f, 1f, 0.2f));
		Assert.Equal(0.5f, GInputHelper.source2fWithDeadZone(new Vector2(0f, 0.55f), 1f, 0.2f).y, 4);
		Assert.Equal(Vector2.zero, GInputHelper.source2fWithDeadZone(new Vector2(0.05f, 0f), 1f, 0.2f));
		// The vector form is limited to length 1, so (3, 0) gives x 1.
		Assert.Equal(1f, GInputHelper.source2fWithDeadZone(new Vector2(3f, 0f), 1f, 0.2f).x, 4);
	}
}
