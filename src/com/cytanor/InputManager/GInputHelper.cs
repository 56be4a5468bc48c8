/*
 * Parses and edits config strings made of key=value pairs joined by ';', turns text into bools and
 * signs, and handles input source strings that may carry a type prefix ("ginput:", "unity:" or
 * "key:", mapped to 0, 1 and 2). All methods are static; the only shared state is the two
 * separator arrays, used both to split and to rebuild strings. Readers split with configGetPairs
 * and then configGetKeyValue, and the typed getters build on configGetValueString. The last two
 * methods remap axis values around a dead zone.
 */
using System;
using UnityEngine;

namespace com.cytanor.InputManager
{
	public class GInputHelper
	{
		/// <summary>
		/// Element [0] of each array is also written back when strings are rebuilt, so changing a
		/// separator changes both parsing and output.
		/// </summary>
		private static char[] configSplitPairs = { ';' };
		private static char[] configSplitKeyValue = { '=' };

		/// <summary>
		/// float.TryParse with no culture argument reads the current culture's number format; null,
		/// empty or unparsable text gives defaultValue.
		/// </summary>
		public static float parseFloat(string inputText, float defaultValue)
		{
			float value;
            if (float.TryParse(inputText, out value))
            {
                return value;
            }
            return defaultValue;
		}

		public static int parseInt(string inputText, int defaultValue)
		{
			int value;
            if (int.TryParse(inputText, out value))
            {
                return value;
            }
            return defaultValue;
		}

		public static bool ToBool(string value, bool defaultValue)
		{
			if (value == null) return defaultValue;
			// The empty string counts as true, so a bare key such as "mute" in a config reads as
			// on. Text outside both lists, e.g. "yes", gives defaultValue.
			switch (value.ToLower())
			{
				case "true":
				case "on":
				case "1":
				case "":
					return true;
				case "false":
				case "off":
				case "0":
					return false;
			}
			return defaultValue;
		}

		public static bool ToBool(string value)
		{
			return ToBool(value, false);
		}

		public static int ToSign(string value, int defaultSign)
		{
			if (value == null) return defaultSign;
			// Empty text means 0, and "1" and "+1" both mean positive; any unlisted text, such as
			// "2", gives defaultSign.
			switch (value.ToLower())
			{
				case "neutral":
				case "disabled":
				case "none":
				case "0":
				case "":
					return 0;
				case "+":
				case "positive":
				case "+1":
				case "1":
					return 1;
				case "-":
				case "negative":
				case "-1":
					return -1;
			}
			return defaultSign;
		}

		public static int ToSign(string value)
		{
			return ToSign(value, 0);
		}

		/// <summary>
		/// The output reads back through ToSign as the same sign, including "" for 0.
		/// </summary>
		public static string signToString(int value)
		{
			if (value > 0) return "+";
			if (value < 0) return "-";
			return "";
		}

		public static string[] configGetPairs(string configString)
		{
			// Split keeps empty entries, so "a=1;;b" gives three pairs, the middle one "".
			if (configString == null) return null;
			return configString.Split(configSplitPairs);
		}

		public static string[] configGetKeyValue(string configPair)
		{
			if (configPair == null) return null;
			// Splits on every '=', so "k=a=b" gives three parts; readers only use [0] and [1].
			return configPair.Split(configSplitKeyValue);
		}

		/// <summary>
		/// Uses two passes, the first to size the array and the second to fill it. With
		/// checkValues, a key is dropped only when its value parses as false; bare keys and unknown
		/// values are kept because ToBool defaults to true here. Example: "a;b=0;c=x" gives
		/// ["a","c"]. Without checkValues, every pair yields a key, so a trailing ';' adds "".
		/// </summary>
		public static string[] configGetKeys(string configString, bool checkValues)
		{
			if (configString == null) return new string[0];

			string[] configPairs = configGetPairs(configString);
			string[] configKeyValue;
			int num = configPairs.Length;

			if (checkValues)
			{
				num = 0;
				for(int i=0; i<configPairs.Length; i++)
				{
					configKeyValue = configGetKeyValue(configPairs[i]);

					// This counting rule must match the filling rule below exactly, or results
					// would be sized wrong for the second pass.
					if (configKeyValue.Length > 1)
					{
						if (ToBool(configKeyValue[1], true))
						{
							num++;
						}
					}
					else {
						num++;
					}
				}
			}

			string[] results = new string[num];

			num = 0;
			for(int i=0; i<configPairs.Length; i++)
			{
				configKeyValue = configGetKeyValue(configPairs[i]);

				if (checkValues)
				{
					if (configKeyValue.Length > 1)
					{
						if (ToBool(configKeyValue[1], true))
						{
							results[num] = configKeyValue[0];
							num++;
						}
					}
					else {
						results[num] = configKeyValue[0];
						num++;
					}
				}
				else {
					results[num] = configKeyValue[0];
					num++;
				}
			}

			return results;
		}

		public static bool configHasValue(string configString, string valueName)
		{
			if (configString == null) return false;

			string[] configPairs = configGetPairs(configString);
			string[] configKeyValue;
			for(int i=0; i<configPairs.Length; i++)
			{
				configKeyValue = configGetKeyValue(configPairs[i]);

				if (configKeyValue.Length < 1) continue;

				// Keys are compared exactly and case-sensitively, and the first match returns.
				if (configKeyValue[0].Equals(valueName))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Each part is trimmed before comparing, so "a, b" with separator ',' contains "b";
		/// subValueName itself is not trimmed.
		/// </summary>
		public static bool configHasSubValue(string valueString, string subValueName, char separator)
		{
			if (valueString == null) return false;

			char[] splitSubValue = { separator };
			string[] configPairs = valueString.Split(splitSubValue);

			for(int i=0; i<configPairs.Length; i++)
			{
				if (configPairs[i].Trim().Equals(subValueName))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the value of the first pair with this key. A bare key returns "", which tells
		/// "present without value" apart from defaultValue. Example: in "a;b=2", "a" gives "", "b"
		/// gives "2" and "c" gives defaultValue.
		/// </summary>
		public static string configGetValueString(string configString, string valueName, string defaultValue)
		{
			if (configString == null) return defaultValue;

			string[] configPairs = configGetPairs(configString);
			string[] configKeyValue;
			for(int i=0; i<configPairs.Length; i++)
			{
				configKeyValue = configGetKeyValue(configPairs[i]);

				if (configKeyValue.Length < 1) continue;

				if (configKeyValue[0].Equals(valueName))
				{
					if (configKeyValue.Length > 1)
					{
						return configKeyValue[1];
					}
					else {
						return "";
					}
				}
			}
			return defaultValue;
		}

		public static string configGetValueString(string configString, string valueName)
		{
			return configGetValueString(configString, valueName, null);
		}

		public static float configGetValueFloat(string configString, string valueName, float defaultValue)
		{
			if (configString == null) return defaultValue;

			// An absent key yields null and returns the default. A bare key yields "", which fails
			// parsing and also returns the default.
			string valueString = configGetValueString(configString, valueName, null);
			if (valueString == null) return defaultValue;

			return parseFloat(valueString, defaultValue);
		}

		public static float configGetValueFloat(string configString, string valueName)
		{
			return configGetValueFloat(configString, valueName, 0f);
		}

		public static int configGetValueInt(string configString, string valueName, int defaultValue)
		{
			if (configString == null) return defaultValue;

			string valueString = configGetValueString(configString, valueName, null);
			if (valueString == null) return defaultValue;

			return parseInt(valueString, defaultValue);
		}

		public static int configGetValueInt(string configString, string valueName)
		{
			return configGetValueInt(configString, valueName, 0);
		}

		public static bool configGetValueBool(string configString, string valueName, bool defaultValue)
		{
			if (configString == null) return defaultValue;

			// A bare key gives "", which ToBool reads as true, while an absent key gives null and
			// thus defaultValue. Example: "mute" asked for "mute" gives true.
			string valueString = configGetValueString(configString, valueName, null);
			return ToBool(valueString, defaultValue);
		}

		public static bool configGetValueBool(string configString, string valueName)
		{
			return configGetValueBool(configString, valueName, false);
		}
		
		/// <summary>
		/// Every pair with this key is rewritten; an empty valueValue writes the bare key, which
		/// reads back as on. An absent key is appended after a ';'. A null config counts as empty.
		/// </summary>
		public static string configSetValueString(string configString, string valueName, string valueValue)
		{
			string[] configPairs = configGetPairs(configString ?? "");
			string[] configKeyValue;
			bool found = false;

			for(int i=0; i<configPairs.Length; i++)
			{
				configKeyValue = configGetKeyValue(configPairs[i]);

				if (configKeyValue.Length < 1) continue;

				// Every matching pair is rewritten, not just the first. Example: "a=1;b=2" set "a"
				// to "" gives "a;b=2".
				if (configKeyValue[0].Equals(valueName))
				{
					found = true;
					if (valueValue.Length > 0)
					{
						configPairs[i] = valueName + configSplitKeyValue[0] +  valueValue;
					}
					else {
						configPairs[i] = valueName;
					}
				}
			}

			// Rejoins all pairs in their original order, empty ones included, with no leading ';'.
			if (found)
			{
				string result = "";
				for(int i=0; i<configPairs.Length; i++)
				{
					if (i > 0)
					{
						result += configSplitPairs[0] + configPairs[i];
					}
					else {
						result += configPairs[i];
					}
				}
				return result;
			}

			if (valueValue.Length > 0)
			{
				// The appended pair always follows a ';', e.g. "x=1" with "y", "2" gives
				// "x=1;y=2", while a null config gives ";y=2".
				return configString + configSplitPairs[0] + valueName + configSplitKeyValue[0] +  valueValue;
			}
			return configString + configSplitPairs[0] + valueName;
		}

		/// <summary>
		/// Keeps prioritary verbatim and appends each secondary pair whose key does not occur in
		/// prioritary, after a ';'. Example: "a=1;b" merged with "b=0;c=2" gives "a=1;b;c=2". If
		/// one argument is null the other is returned unchanged.
		/// </summary>
		public static string configMerge(string prioritary, string secondary)
		{
			if (prioritary == null && secondary == null) return null;
			if (prioritary == null) return secondary;
			if (secondary == null) return prioritary;

			string[] configPairsPrioritary = prioritary.Split(configSplitPairs);
			string[] configKeyValuePrioritary;

			string[] configPairsSecondary = secondary.Split(configSplitPairs);
			string[] configKeyValueSecondary;
			
			string result = "";

			for(int iSecondary=0; iSecondary<configPairsSecondary.Length; iSecondary++)
			{
				configKeyValueSecondary = configGetKeyValue(configPairsSecondary[iSecondary]);
				if (configKeyValueSecondary.Length < 1) continue;
				// Skips secondary pairs with an empty key, so stray ';' in secondary add nothing.
				if (configKeyValueSecondary[0].Length < 1) continue;

				bool add = true;

				for(int iPrioritary=0; iPrioritary<configPairsPrioritary.Length; iPrioritary++)
				{
					configKeyValuePrioritary = configGetKeyValue(configPairsPrioritary[iPrioritary]);

					if (configKeyValueSecondary.Length < 1) continue;

					// Checks the key against every prioritary pair. Duplicate keys in secondary
					// are each appended when prioritary lacks them.
					if (configKeyValueSecondary[0].Equals(configKeyValuePrioritary[0]))
					{
						add = false;
					}
				}

				if (add)
				{
					result += configSplitPairs[0] + configPairsSecondary[iSecondary];
				}
				
			}

			return prioritary + result;
		}

		/// <summary>
		/// Returns the pairs of from whose keys do not appear among the keys of what, joined by ';'
		/// with no leading separator. Example: "a=1;b=2;c" minus "b=9" gives "a=1;c". Both
		/// arguments must be non-null, since Split is called on them.
		/// </summary>
		public static string configExtract(string from, string what)
		{
			string[] fromPairs = from.Split(configSplitPairs);
			string[] fromKeyValue;

			string[] whatPairs = what.Split(configSplitPairs);
			string[] whatKeyValue;
			
			string result = "";

			for(int iFrom=0; iFrom<fromPairs.Length; iFrom++)
			{
				fromKeyValue = configGetKeyValue(fromPairs[iFrom]);
				if (fromKeyValue.Length < 1) continue;

				bool add = true;

				for(int iWhat=0; iWhat<whatPairs.Length; iWhat++)
				{
					whatKeyValue = configGetKeyValue(whatPairs[iWhat]);

					if (whatKeyValue.Length < 1) continue;

					if (fromKeyValue[0].Equals(whatKeyValue[0]))
					{
						add = false;
						break;
					}
				}

				if (add)
				{
					if (result.Length > 0)
					{
						result += configSplitPairs[0] + fromPairs[iFrom];
					}
					else {
						result = fromPairs[iFrom];
					}
				}
				
			}

			return result;
		}

		public static string sourceTypeToString(int sourceType)
        {
			// Codes 0, 1 and 2 map to "ginput", "unity" and "key"; any other code is treated as
			// "ginput".
			switch (sourceType)
			{
				case 0:
				default:
					return "ginput";
				case 1:
					return "unity";
				case 2:
					return "key";
			}
		}

		public static string sourceTypeToStringPrefix(int sourceType, int defaultWithoutPrefix)
        {
			switch (sourceType)
			{
				case 0:
				default:
					// An unknown code is compared raw, so 5 with defaultWithoutPrefix 5 gives "",
					// and with any other default gives "ginput:".
					return (sourceType == defaultWithoutPrefix)?"":"ginput:";
				case 1:
					return (sourceType == defaultWithoutPrefix)?"":"unity:";
				case 2:
					return (sourceType == defaultWithoutPrefix)?"":"key:";
			}
		}

		public static int sourceTypeFromString(string sourceTypeString, int defaultSourceType)
        {
			// Matches the bare names without a colon, case-sensitively.
			switch (sourceTypeString)
			{
				case "ginput":
					return 0;
				case "unity":
					return 1;
				case "key":
					return 2;
				default:
					return defaultSourceType;
			}
		}

		public static int sourceTypeFromString(string sourceTypeString)
        {
			return sourceTypeFromString(sourceTypeString, 0);
		}

		public static int sourceTypeFromSource(string sourceString, int defaultSourceType)
        {
			// Normalises the default so that any code outside 1 and 2 becomes 0 before it can be
			// returned.
			switch(defaultSourceType)
			{
				case 0:
				default:
					defaultSourceType = 0;
					break;
				case 1:
					defaultSourceType = 1;
					break;
				case 2:
					defaultSourceType = 2;
					break;
			}

			if (sourceString == null) return defaultSourceType;
            // The prefix must start the string. Example: "unity:Horizontal" gives 1, "Horizontal"
            // gives the default.
            if (sourceString.IndexOf("ginput:") == 0)
            {
				return 0;
			}
            if (sourceString.IndexOf("unity:") == 0)
            {
				return 1;
			}
            if (sourceString.IndexOf("key:") == 0)
            {
				return 2;
			}
			return defaultSourceType;
		}

		public static string sourceWithoutSourceType(string sourceString)
        {
			if (sourceString == null) return null;
            if (sourceString.IndexOf("ginput:") == 0)
            {
				return sourceString.Substring("ginput:".Length);
			}
            if (sourceString.IndexOf("unity:") == 0)
            {
				return sourceString.Substring("unity:".Length);
			}
            if (sourceString.IndexOf("key:") == 0)
            {
				return sourceString.Substring("key:".Length);
			}
			return sourceString;
		}

		/// <summary>
		/// Strips the prefix and reports its type in one pass. Unlike sourceTypeFromSource,
		/// defaultSourceType is passed through as given.
		/// </summary>
		public static string sourceWithoutSourceTypeAndSourceType(string sourceString, int defaultSourceType, out int sourceType)
        {
			if (sourceString == null)
			{
				sourceType = defaultSourceType;
				return null;
			}
            if (sourceString.IndexOf("ginput:") == 0)
            {
				sourceType = 0;
				return sourceString.Substring("ginput:".Length);
			}
            if (sourceString.IndexOf("unity:") == 0)
            {
				sourceType = 1;
				return sourceString.Substring("unity:".Length);
			}
            if (sourceString.IndexOf("key:") == 0)
            {
				sourceType = 2;
				return sourceString.Substring("key:".Length);
			}
			sourceType = defaultSourceType;
			return sourceString;
		}
		
		public static string sourceWithoutSensivity(string sourceString)
        {
			if (sourceString == null) return null;
            // Everything up to and including the first '*' is dropped, e.g. "2.5*Horizontal" gives
            // "Horizontal". Because '*' is checked first, "-2*X" gives "X"; otherwise only a
            // leading '-' is removed.
            if (sourceString.IndexOf("*") >= 0)
            {
				return sourceString.Substring(sourceString.IndexOf("*") + "*".Length);
			}
            if (sourceString.IndexOf("-") == 0)
            {
				return sourceString.Substring("-".Length);
			}
			return sourceString;
		}

		/// <summary>
		/// deadzone is a fraction of the full range: its absolute value is halved and applied on
		/// each side of the centre. The band maps to the centre, and each outer part is stretched
		/// linearly back to its half of the range. Example with min -1, max 1, deadzone 0.2: the
		/// band is [-0.1, 0.1]. 0.55 becomes (0.55-0.1)/0.9 = 0.5, then 0.5, and -0.55 becomes
		/// -0.5. A zero deadzone or empty range returns value unchanged.
		/// </summary>
		public static float sourceWithDeadZone(float value, float min, float max, float deadzone)
		{
			if (deadzone != 0f && (max-min) > 0f)
			{
				deadzone = Mathf.Abs(deadzone * 0.5f);
				float center = (min + max) * 0.5f;

                if (value < center - ((center - min) * deadzone))
                {
                    center -= ((center - min) * deadzone);
					value = (value - min) / (center - min); //0~1
					value = value * (max-min) * 0.5f + min;
                }
                else
                    if (value > center + ((max - center) * deadzone))
                {
                    center += ((max - center) * deadzone);
					value = (value - center) / (max - center); //0~1
					value = value * (max-min) * 0.5f + (min + max) * 0.5f;
                }
                else
                {
                    value = center;
                }
			}
			return value;
		}

		/// <summary>
		/// Applies a radial dead zone: below half of |deadzone| the result is zero, and above max
		/// it is the unit direction. In between, the length is rescaled linearly from the band edge
		/// to max. Example with max 1, deadzone 0.2: (0.55, 0) gives (0.45/0.9)·(1, 0) = (0.5, 0).
		/// </summary>
		public static Vector2 source2fWithDeadZone(Vector2 value, float max, float deadzone)
		{
			float value_magnitude = value.magnitude;
			value = value.normalized;
			deadzone = Mathf.Abs(deadzone * 0.5f);

			if (value_magnitude < deadzone) return Vector2.zero;
			if (value_magnitude > max) return value;
			
			return ((value_magnitude - deadzone) / (max - deadzone) ) * value;
		}

	}
}
