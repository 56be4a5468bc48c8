using System;
using System.Runtime.Remoting;
using UnityEngine;

namespace com.cytanor.InputManager
{
/// <summary>
/// An interface for the GInput class which may be controlled either via the Unity editor with its component or globally via static methods in this class.<br />
/// <br />
/// This class also provides handy static methods for getting and setting global GInput properties.<br />
/// </summary>
public class GInputManager : MonoBehaviour
{
	/// <summary>
	/// Interval in seconds at which the <c>registeredInterfaces</c> array is synchronized with the GInput class.
	/// </summary>
	public static float registeredInterfacesRefreshRate = 10.0f;

	/// <summary>
	/// An array of interfaces. See documentation for <c>MonoBehaviour</c> for information on how the array will be visible in the inspector.
	/// </summary>
	public GInputManagerArrayElement[] registeredInterfaces;

	/// <summary>
	/// How long input scanning should wait before detecting key input again. Used to circumvent noticing the stroke of the return key to enable keyboard scanning.
	/// </summary>
	public static float scanInitialDelay = 0.3f;

	/// <summary>
	/// Cached variable to store <c>scanInitialDelay</c>.
	/// </summary>
	private static float scanInitialDelayDefault;

	/// <summary>
	/// How long input scanning should wait before detecting key input again after having detected key input. Used to prevent toggle buttons going berserk.
	/// </summary>
	public static float scanDetectedDelay = 0.05f;

	/// <summary>
	/// Cached variable to store <c>scanDetectedDelay</c>.
	/// </summary>
	private static float scanDetectedDelayDefault;

	/// <summary>
	/// Threshold for scanning value of axes and buttons that have non-zero default values.
	/// </summary>
	public static float scanThreshold = 0.05f;

	/// <summary>
	/// The name of the interface chosen for configuration once input scan has ended.
	/// </summary>
	public static string scanAutoConfigInterfaceName = string.Empty;

	/// <summary>
	/// The property of the interface chosen for configuration once input scan has ended.
	/// </summary>
	public static string scanAutoConfigInterfaceProperty = "source";

	/// <summary>
	/// The maximum allowed time for input scanning since last call (seconds).
	/// </summary>
	public static float scanTimeout;

	/// <summary>
	/// The result of the last input scan.
	/// </summary>
	public static string scanResult = string.Empty;

	/// <summary>
	/// Records whether the input scan has detected a sourceName as inverted.
	/// </summary>
	public static bool scanResultInverted;

	/// <summary>
	/// Specifies the user interface to be scanned with a higher input priority that other sources.
	/// </summary>
	public static string scanHigherPriorityList = string.Empty;

	/// <summary>
	/// This property lists axes to be scanned.
	/// </summary>
	public static string scanAxesList =
		"unity:Horizontal"
		+ ";" + "unity:Vertical"

		+ ";" + "unity:Mouse X"
		+ ";" + "unity:Mouse Y"

		+ ";" + "unity:Mouse ScrollWheel"
	;

	/// <summary>
	/// This property lists buttons to be scanned.
	/// </summary>
	public static string scanButtonsList =
		"unity:Fire1"
		+ ";" + "unity:Fire2"
		+ ";" + "unity:Fire3"
		+ ";" + "unity:Jump"
	;

	/// <summary>
	/// This property lists keys to be scanned.
	/// </summary>
	public static string scanKeysList =
		 "a"
		+ ";" + "b"
		+ ";" + "c"
		+ ";" + "d"
		+ ";" + "e"
		+ ";" + "f"
		+ ";" + "g"
		+ ";" + "h"
		+ ";" + "i"
		+ ";" + "j"
		+ ";" + "k"
		+ ";" + "l"
		+ ";" + "m"
		+ ";" + "n"
		+ ";" + "o"
		+ ";" + "p"
		+ ";" + "q"
		+ ";" + "r"
		+ ";" + "s"
		+ ";" + "t"
		+ ";" + "u"
		+ ";" + "v"
		+ ";" + "w"
		+ ";" + "x"
		+ ";" + "y"
		+ ";" + "z"
		+ ";" + "1"
		+ ";" + "2"
		+ ";" + "3"
		+ ";" + "4"
		+ ";" + "5"
		+ ";" + "6"
		+ ";" + "7"
		+ ";" + "8"
		+ ";" + "9"
		+ ";" + "0"

		+ ";" + "up"
		+ ";" + "down"
		+ ";" + "left"
		+ ";" + "right"
		+ ";" + "[1]"
		+ ";" + "[2]"
		+ ";" + "[3]"
		+ ";" + "[4]"
		+ ";" + "[5]"
		+ ";" + "[6]"
		+ ";" + "[7]"
		+ ";" + "[8]"
		+ ";" + "[9]"
		+ ";" + "[0]"
		+ ";" + "[/]"
		+ ";" + "[*]"
		+ ";" + "[-]"
		+ ";" + "[+]"
		+ ";" + "right shift"
		+ ";" + "left shift"
		+ ";" + "right ctrl"
		+ ";" + "left ctrl"
		+ ";" + "right alt"
		+ ";" + "left alt"
		+ ";" + "right cmd"
		+ ";" + "left cmd"

		+ ";" + "mouse 0"
		+ ";" + "mouse 1"
		+ ";" + "mouse 2"
		+ ";" + "mouse 3"
		+ ";" + "mouse 4"
		+ ";" + "mouse 5"
		+ ";" + "mouse 6"

		+ ";" + "joystick 1 button 0"
		+ ";" + "joystick 1 button 1"
		+ ";" + "joystick 1 button 2"
		+ ";" + "joystick 1 button 3"
		+ ";" + "joystick 1 button 4"
		+ ";" + "joystick 1 button 5"
		+ ";" + "joystick 1 button 6"
		+ ";" + "joystick 1 button 7"
		+ ";" + "joystick 1 button 8"
		+ ";" + "joystick 1 button 9"
		+ ";" + "joystick 2 button 0"
		+ ";" + "joystick 2 button 1"
		+ ";" + "joystick 2 button 2"
		+ ";" + "joystick 2 button 3"
		+ ";" + "joystick 2 button 4"
		+ ";" + "joystick 2 button 5"
		+ ";" + "joystick 2 button 6"
		+ ";" + "joystick 2 button 7"
		+ ";" + "joystick 2 button 8"
		+ ";" + "joystick 2 button 9"
		+ ";" + "joystick button 0"
		+ ";" + "joystick button 1"
		+ ";" + "joystick button 2"
		+ ";" + "joystick button 3"
		+ ";" + "joystick button 4"
		+ ";" + "joystick button 5"
		+ ";" + "joystick button 6"
		+ ";" + "joystick button 7"
		+ ";" + "joystick button 8"
		+ ";" + "joystick button 9"

		+ ";" + "backspace"
		+ ";" + "tab"
		+ ";" + "return"
		+ ";" + "space"
		+ ";" + "delete"

		+ ";" + "enter"
		+ ";" + "insert"
		+ ";" + "home"
		+ ";" + "end"
		+ ";" + "page up"
		+ ";" + "page down"

		+ ";" + "f1"
		+ ";" + "f2"
		+ ";" + "f3"
		+ ";" + "f4"
		+ ";" + "f5"
		+ ";" + "f6"
		+ ";" + "f7"
		+ ";" + "f8"
		+ ";" + "f9"
		+ ";" + "f10"
		+ ";" + "f11"
		+ ";" + "f12"
	;

	/// <summary>
	/// Specifies the user interface to be scanned with a lower input priority that other sources.
	/// </summary>
	public static string scanLowerPriorityList = string.Empty;

	/// <summary>
	/// Maximum number of reentries (safety against some infinite recursion).
	/// </summary>
	public static int reentryLimit
	{
		// This is stored in GInput, so all managers share the same value.
		get { return GInput.reentryLimit; }
		set { GInput.reentryLimit = value; }
	}

	/// <summary>
	/// Specifies keys that abort scanning and don't result in any action.
	/// </summary>
	public static string scanAbortList =
		"key:escape"
	;

	/// <summary>
	/// Starts input scan.
	/// </summary>
	/// <param name="interfaceName">The name of the interface requiring configuration.</param>
	/// <param name="interfaceProperty">The name of the property in the configuration string of the interface requiring configuration.</param>
	/// <param name="maxTime">Maximum time in seconds to allow scanning for new input.</param>
	/// <returns><c>true</c></returns>
	public static bool startInputScan(
		string interfaceName
		, string interfaceProperty
		, float maxTime
	)
	{
		scanAutoConfigInterfaceName = interfaceName;
		scanAutoConfigInterfaceProperty = interfaceProperty;

		// A maxTime of 0, as used by the overloads without a time, means the scan never times out.
		scanTimeout = maxTime;

		scanResult = string.Empty;
		scanResultInverted = false;

		// The initial delay is reset here so that the key press which started the scan is ignored.
		// Its default is only captured in Start. Before any GInputManager has started, the default
		// is 0 and the scan begins reading input on the first call.
		scanInitialDelay = scanInitialDelayDefault;

		// Once this is set, Update calls scanUpdate every frame until the scan aborts, times out
		// or succeeds.
		scanEnabled = true;

		return true;
	}
	public static bool startInputScan(
		string interfaceName
		, float maxTime
	)
	{
		return startInputScan(
			interfaceName
			, null
			, maxTime
		);
	}
	public static bool startInputScan(
		string interfaceName
		, string interfaceProperty
	)
	{
		return startInputScan(
			interfaceName
			, interfaceProperty
			, 0.0f
		);
	}
	public static bool startInputScan(
		string interfaceName
	)
	{
		return startInputScan(
			interfaceName
			, null
			, 0.0f
		);
	}
	public static bool startInputScan(
		float maxTime
	)
	{
		return startInputScan(
			null
			, null
			, maxTime
		);
	}
	public static bool startInputScan(
	)
	{
		return startInputScan(
			null
			, null
			, 0.0f
		);
	}

	/// <summary>
	/// Scans a list of elements as to whether there is any user input.
	/// </summary>
	/// <param name="list">A configuration string describing the list of elements to be scanned.</param>
	/// <param name="defaulttype">A type string to be taken for the objects in the list without explicit type.</param>
	/// <param name="useaxis">Indicates whether GInput.Axis should be used as source [<c>true</c>] or GInput.Button [<c>false</c>].</param>
	/// <returns>The detected source (with its type prefix) if any user input has been detected, otherwise <c>null</c>.</returns>
	public static string scanElements(
		string list
		, string defaulttype
		, bool useaxis
	)
	{
		// The first item past the threshold in list order wins, so earlier entries shadow later
		// ones that are pressed in the same frame.
		string[] items = GInputHelper.configGetPairs(list);
		int deftype = GInputHelper.sourceTypeFromString(defaulttype);

		for (int i = 0; i < items.Length; i++)
		{
			int type;

			// The item is overwritten with its bare name, and its type comes back through the out
			// parameter. Items without an explicit prefix take defaulttype.
			items[i] = GInputHelper.sourceWithoutSourceTypeAndSourceType(items[i], deftype, out type);

			float val = 0.0f;

			// Empty items, such as those coming from an empty list string, leave val at 0 and so
			// never match.
			if (items[i].Length > 0)
			{
				switch (type)
				{
					// Unknown type numbers fall through to the GInput lookup, the same as type 0.
					default:
					case 0:		// ginput
						val = useaxis
							? GInput.GetAxis(items[i])
							: (GInput.GetButton(items[i]) ? 1.0f : 0.0f)
						;
						break;

					case 1:		// unity
						val = useaxis
							? Input.GetAxis(items[i])
							: (Input.GetButton(items[i]) ? 1.0f : 0.0f)
						;
						break;

					case 2:		// keys don't have axes, nor have they a built-in valuerange
						val = Input.GetKey(items[i])
							? 1.0f
							: 0.0f
						;
						break;
				}
			}

			// The prefix is built for every item, even those that don't match.
			string resStr = GInputHelper.sourceTypeToStringPrefix(type, 0);

			// The threshold is symmetric. A value above +scanThreshold gives a normal result, and
			// a value below -scanThreshold gives an inverted one. Button and key values are only
			// ever 0 or 1, so they never come out inverted.
			if (val > scanThreshold)
			{
				scanResult = resStr + items[i];

				scanResultInverted = false;

				return scanResult;
			}
			else if (val < -scanThreshold)
			{
				scanResult = resStr + items[i];

				scanResultInverted = true;

				return scanResult;
			}
		}

		return null;
	}

	/// <summary>
	/// Whether input scanning has been enabled.
	/// </summary>
	public static bool scanEnabled;

	/// <summary>
	/// Records whether the input scan has detected key input to terminate input scanning with successful configuration after the detected delay.
	/// </summary>
	static bool scanUpdateDetectedInput;

	/// <summary>
	/// Scan update method. Needs to be called once per frame for good results.
	/// </summary>
	/// <param name="deltaTime">Delta time since last call.</param>
	/// <returns><c>true</c> if scanning should be stopped.</returns>
	public static bool scanUpdate(
		float deltaTime
	)
	{
		/* We want to leave some time for the return key from the request to get released by the user,
		 * as else some interfaces may get their buttons mapped to return which is not desired.
		 */
		if (scanInitialDelay > 0.0f)
		{
			scanInitialDelay -= deltaTime;

			if (scanInitialDelay < 0.0f)
			{
				scanInitialDelay = 0.0f;
			}

			return false;
		}

		// Detection is latched one call behind. This call acts on input seen by the previous call,
		// and then clears the flag so it can be set afresh below. The scan therefore only ends
		// after input has been seen on consecutive calls and scanDetectedDelay has run down to
		// zero.
		bool detectedInput = scanUpdateDetectedInput;
		scanUpdateDetectedInput = false;

		/* don't do smoothing, as we want to get the same speed on all platform
		 * (as on Android and on PC axes are served in different ways)
		 */

		string resultStr;

		/* search high priority list */
		if ((resultStr = scanElements(scanHigherPriorityList, "ginput", true)) != null)
		{
			scanResult = resultStr;

			scanUpdateDetectedInput = true;
		}
		else
		{
			// An abort key ends the scan at once with an empty result and no config change, and
			// returns true. It also sets the detected flag, which carries into the next scan's
			// first call after the initial delay.
			if ((resultStr = scanElements(scanAbortList, "ginput", false)) != null)
			{ /* abort */
				scanResult = string.Empty;
				scanEnabled = false;

				scanInitialDelay = scanInitialDelayDefault;

				scanUpdateDetectedInput = true;

				return true;
			}

			/* search axes list */
			if ((resultStr = scanElements(scanAxesList, "ginput", true)) != null)
			{
				scanResult = resultStr;

				scanUpdateDetectedInput = true;
			}
			/* search button list */
			else if ((resultStr = scanElements(scanButtonsList, "ginput", false)) != null)
			{
				scanResult = resultStr;

				scanUpdateDetectedInput = true;
			}
			/* search keyboard list */
			else if ((resultStr = scanElements(scanKeysList, "key", false)) != null)
			{
				scanResult = resultStr;

				scanUpdateDetectedInput = true;
			}
			/* search low priority list */
			else if ((resultStr = scanElements(scanLowerPriorityList, "ginput", true)) != null)
			{
				scanResult = resultStr;

				scanUpdateDetectedInput = true;
			}
			/* check for timeout */
			else if (scanTimeout > 0.0f)
			{
				scanTimeout -= deltaTime;

				if (scanTimeout <= 0.0f)
				{ /* abort without setting input */
					scanResult = string.Empty;
					scanEnabled = false;

					scanInitialDelay = scanInitialDelayDefault;

					return true;
				}
			}
		}

		/* exit in the moment of detection to give the user some time to release the key */
		if (!detectedInput)
		{
			// While no input is seen, the detected delay is kept at its default. It therefore only
			// starts counting once input has been held across calls.
			scanDetectedDelay = scanDetectedDelayDefault;
		}
		else
		{
			if (scanDetectedDelay > 0.0f)
			{
				scanDetectedDelay -= deltaTime;

				if (scanDetectedDelay < 0.0f)
				{
					scanDetectedDelay = 0.0f;
				}

				return false;
			}

			// From here on the scan has succeeded. The delays are restored to their defaults so
			// the next startInputScan begins from the same timing.
			scanEnabled = false;

			scanInitialDelay = scanInitialDelayDefault;
			scanDetectedDelay = scanDetectedDelayDefault;


			// Auto-configuration only happens when both an interface name and a property name are
			// non-empty. The overloads that pass a null property therefore only fill scanResult.
			if ((scanAutoConfigInterfaceName != null) && (scanAutoConfigInterfaceName.Length > 0)
				&& (scanAutoConfigInterfaceProperty != null) && (scanAutoConfigInterfaceProperty.Length > 0)
			)
			{
				int type;

				// The stored result is split again into its type and name so that the prefix is
				// written in the helper's canonical form.
				string tmp = GInputHelper.sourceWithoutSourceTypeAndSourceType(scanResult, 0, out type);
				string typeStr = GInputHelper.sourceTypeToStringPrefix(type, 0);

				string configStr;
				
				if (! scanResultInverted)
				{
					configStr = scanAutoConfigInterfaceProperty + "=" + typeStr + "" + tmp;
				}
				else
				{
					// An inverted result puts a minus sign between the type prefix and the source
					// name, so the interface reads that source with its sign flipped. For example,
					// property "source", a "unity" prefix and an item "Mouse Y" that went below
					// -scanThreshold give "source=" + prefix + "-Mouse Y".
					configStr = scanAutoConfigInterfaceProperty + "=" + typeStr + "-" + tmp;
				}

				// The new property is merged into the interface's current config string rather
				// than replacing it, so the interface keeps its other settings. The one-argument
				// configInterface call only reads the current string.
				configInterface(scanAutoConfigInterfaceName, GInputHelper.configMerge(configStr, configInterface(scanAutoConfigInterfaceName)));
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Creates an instance of an interface class.
	/// </summary>
	/// <param name="type">The type descriptor for the interface.</param>
	/// <returns><c>null</c> if an error occurs (logged). Otherwise an instance of the respective interface class.</returns>
	public static GInputInterface createInterfaceFromType(
		string type
	)
	{
		string classFromDll = null;
		int dllSepPos;

		// Text before the last colon is taken as the assembly name and the remainder as the class
		// name. Without a colon, classFromDll stays null, and Activator.CreateInstance then looks
		// in the calling assembly.
		if ((dllSepPos = type.LastIndexOf(":")) >= 0)
		{
			classFromDll = type.Substring(0, dllSepPos);
			type = type.Substring(dllSepPos + 1);
		}

		if (type != null)
		{
			// Short names used in config strings map to the built-in classes. Both "gesture" and
			// "gestures" map to the gesture interface. Any other name is used as a fully qualified
			// class name.
			if (type.Equals("button"))
			{
				type = "com.cytanor.InputManager.GInputInterfaceButton";
			}
			else if (type.Equals("axis"))
			{
				type = "com.cytanor.InputManager.GInputInterfaceAxis";
			}

			else if (type.Equals("pointerx"))
			{
				type = "com.cytanor.InputManager.GInputInterfacePointerX";
			}
			else if (type.Equals("pointery"))
			{
				type = "com.cytanor.InputManager.GInputInterfacePointerY";
			}
			else if (type.Equals("multitouchx"))
			{
				type = "com.cytanor.InputManager.GInputInterfaceMultiTouchX";
			}
			else if (type.Equals("multitouchy"))
			{
				type = "com.cytanor.InputManager.GInputInterfaceMultiTouchY";
			}
			else if (type.Equals("accelx"))
			{
				type = "com.cytanor.InputManager.GInputInterfaceAccelerationX";
			}
			else if (type.Equals("accely"))
			{
				type = "com.cytanor.InputManager.GInputInterfaceAccelerationY";
			}
			else if (type.Equals("gesture"))
			{
				type = "com.cytanor.InputManager.GInputInterfaceGesture";
			}
			else if (type.Equals("gestures"))
			{
				type = "com.cytanor.InputManager.GInputInterfaceGesture";
			}
		}

		ObjectHandle newInterface;

		try
		{
			// Loading and casting are caught separately so that the log message can tell a missing
			// class apart from one that does not implement GInputInterface. Both cases return
			// null.
			newInterface = Activator.CreateInstance(classFromDll, type);
		}
		catch
		{
			Debug.LogError("GInputManager: " + ((classFromDll == null) ? string.Empty : classFromDll + "/") + type + " cannot be loaded.");

			return null;
		}

		try
		{
			return (GInputInterface)newInterface.Unwrap();
		}
		catch
		{
			Debug.LogError("GInputManager: " + ((classFromDll == null) ? string.Empty : classFromDll + "/") + type + " does not implement GInputInterface.");
		}

		return null;
	}

	/// <summary>
	/// Registers an interface class.
	/// </summary>
	/// <param name="interfaceName">Name of the interface. Must be a unique identifier. Used in the getAxis() and getButton() methods of the GInput class.</param>
	/// <param name="interfaceInstance">An instance of an interface class.</param>
	/// <param name="newConfigString">Initial configuration options or <c>null</c> to leave config string unchanged.</param>
	/// <returns>Whether interface registration succeeded.</returns>
	public static bool registerInterface(
		string interfaceName
		, GInputInterface interfaceInstance
		, string newConfigString
	)
	{ /* forward to GInput class */
		return GInput.registerInterface(
			interfaceName
			, interfaceInstance
			, newConfigString
		);
	}
	public static bool registerInterface(
		string interfaceName
		, GInputInterface interfaceInstance
	)
	{
		return GInput.registerInterface(
			interfaceName
			, interfaceInstance
			, null
		);
	}

	/// <summary>
	/// Registers an interface class.
	/// </summary>
	/// <param name="interfaceName">Name of the interface. Must be a unique identifier. Used in the getAxis() and getButton() methods of the GInput class.</param>
	/// <param name="interfaceType">A type descriptor for the interface to be registered.</param>
	/// <param name="newConfigString">Initial configuration options or <c>null</c> to leave config string unchanged.</param>
	/// <returns>Whether interface registration succeeded.</returns>
	public static bool registerInterface(
		string interfaceName
		, string interfaceType
		, string newConfigString
	)
	{
		GInputInterface interfaceInstance = createInterfaceFromType(interfaceType);

		if (interfaceInstance == null)
		{
			return false;
		}

		/* forward to GInput class */
		return GInput.registerInterface(
			interfaceName
			, interfaceInstance
			, newConfigString
		);
	}
	public static bool registerInterface(
		string interfaceName
		, string interfaceType
	)
	{
		GInputInterface interfaceInstance = createInterfaceFromType(interfaceType);

		if (interfaceInstance == null)
		{
			return false;
		}

		/* forward to GInput class */
		return GInput.registerInterface(
			interfaceName
			, interfaceInstance
			, null
		);
	}

	/// <summary>
	/// Unregisters an interface.
	/// </summary>
	/// <param name="interfaceName">Name of the interface to unregister.</param>
	/// <returns><c>true</c> if interface was unregistered, <c>false</c> if interface has not been registered before.</returns>
	public static bool unregisterInterface(
		string interfaceName
	)
	{ /* forward to GInput class */
		return GInput.unregisterInterface(interfaceName);
	}

	/// <summary>
	/// Read or write an interface's config string.
	/// Changes are not permanent (until this script is reinitialized or registeredInterfaces member changes).
	/// 
	/// Note: The interface will not be notified of changes pertaining the mapping of its inputs,
	/// whether it's enabled or works in inverted mode.
	/// In particular this means, interfaces that may be enabled/disabled at any time may not query
	/// the new status of these properties but need to store it in an instance variable once they are enabled
	/// (or disabled and enabled again).
	/// </summary>
	/// <param name="interfaceName">Name of the interface to read or write the config string (if existing).</param>
	/// <param name="newConfigString">New config string to apply to interface or <c>null</c> for just querying current config string.</param>
	/// <returns>Current configuration options or <c>null</c> if interface does not exist.</returns>
	public static string configInterface(
		string interfaceName
		, string newConfigString
	)
	{ /* forward to GInput class */
		return GInput.configInterface(
			interfaceName
			, newConfigString
		);
	}
	public static string configInterface(
		string interfaceName
	)
	{
		return GInput.configInterface(
			interfaceName
			, null
		);
	}

	/// <summary>
	/// Get an interface instance by its name.
	/// </summary>
	/// <param name="interfaceName">Name of the interface to get the instance of.</param>
	/// <returns>Instance of interface or <c>null</c> if interface does not exist.</returns>
	public static GInputInterface getInterface(
		string interfaceName
	)
	{ /* forward to GInput class */
		return GInput.getInterface(interfaceName);
	}

	/// <summary>
	/// Test for a flag set in interface config string.
	/// </summary>
	/// <param name="interfaceName">The interface.</param>
	/// <param name="flagName">The flag to be read from the configuration string.</param>
	/// <returns>Whether <c>flagName</c>'s or <c>flagName:true</c> was found in the interface's <c>flags</c> configuration property.</returns>
	public static bool hasFlag(
		string interfaceName
		, string flagName
	)
	{
		string flags = GInputHelper.configGetValueString(configInterface(interfaceName), "flags", null);

		return GInputHelper.configHasSubValue(flags, flagName, ',') || GInputHelper.configHasSubValue(flags, flagName + ":true", ',');
	}

	/// <summary>
	/// Tests for an interface having been registered.
	/// </summary>
	/// <param name="interfaceName">The interface.</param>
	/// <returns>Whether <c>interfaceName</c>-interface is registered.</returns>
	public static bool hasInterface(
		string interfaceName
	)
	{ /* forward to GInput class */
		return GInput.hasInterface(interfaceName);
	}

	/// <summary>
	/// Get the name of the first registered interface only matching configuration keys.
	/// </summary>
	/// <param name="requireConfigProperties">A list of keys each possibly seperated by arbitrary whitespace and/or commas or semicolons. Only interfaces which have a non-empty config string and their config string contains all these properties will be returned.<br /><br />Changes the result of subsequent calls to GInputManager's <c>nextInterfaceName()</c> method.</param>
	/// <returns>The name of the first registered interface only matching configuration keys or <c>null</c> if none found.</returns>
	public static string firstInterfaceName(
		string requireConfigProperties
	)
	{ /* forward to GInput class */
		return GInput.firstInterfaceName(requireConfigProperties);
	}
	public static string firstInterfaceName(
	)
	{
		return GInput.firstInterfaceName(null);
	}

	/// <summary>
	/// Get the name of the next registered interface only matching configuration keys.
	/// </summary>
	/// <param name="requireConfigProperties">A list of keys each possibly seperated by arbitrary whitespace and/or commas or semicolons. Only interfaces which have a non-empty config string and their config string contains all these properties will be returned.<br /><br />Changes the result of subsequent calls to GInputManager's <c>nextInterfaceName()</c> method.</param>
	/// <returns>The name of the next registered interface only matching configuration keys or <c>null</c> if none found.</returns>
	public static string nextInterfaceName(
		string requireConfigProperties
	)
	{ /* forward to GInput class */
		return GInput.nextInterfaceName(requireConfigProperties);
	}
	public static string nextInterfaceName(
	)
	{
		return GInput.nextInterfaceName(null);
	}

	/// <summary>
	/// Get an interface instance by its name.
	/// </summary>
	/// <param name="interfaceName">Name of the interface to get the instance of.</param>
	/// <returns>Instance of interface or <c>null</c> if interface does not exist.</returns>
	public static GInputInterface getInterfaceInstance(
		string interfaceName
	)
	{ /* forward to GInput class */
		return GInput.getInterfaceInstance(interfaceName);
	}

	/// <summary>
	/// The type of element stored in array <c>registeredInterfaces</c> in this class. Used to synchronize changes to this array with the hidden GInput class.<br /><br />
	/// If you add additional interface types here you must add the appropriate creation code to the WriteInterfacesNewInstanceOfType method.
	/// </summary>
	public enum GInputManagerTypeOfArrayElement
	{
		none,
		custom
		, button
		, axis
		, pointerx
		, pointery
		, multitouchx
		, multitouchy
		, accelx
		, accely
		, gesture
		, reserved11
		, reserved12
		, reserved13
		, reserved14
		, reserved15
		, user0
		, user1
		, user2
		, user3
		, user4
		, user5
		, user6
		, user7
		, user8
		, user9
		, user10
		, user11
		, user12
		, user13
		, user14
		, user15
	};

	/// <summary>
	/// This class represents an element in array <c>registeredInterfaces</c> in this class' notation.
	/// </summary>
	[Serializable]
	public class GInputManagerArrayElement
	{
		/// <summary>
		/// Name of the interface. Must be a unique identifier. Used in the getAxis() and getButton() methods of the GInput class.<br />
		/// <br />
		/// Note: Lowercase and uppercase characters are distinguished.
		/// </summary>
		public string interfaceName = string.Empty;

		/// <summary>
		/// Type of interface class.
		/// </summary>
		public GInputManagerTypeOfArrayElement interfaceType;

		/// <summary>
		/// Initial configuration string of interface.
		/// </summary>
		public string interfaceConfigString = string.Empty;

		/// <summary>
		/// Hidden declaration to help update settings (detect changes to string).
		/// </summary>
		[HideInInspector]
		public string interfaceConfigStringHidden = string.Empty;

		/// <summary>
		/// A reference to the interface.
		/// </summary>
		public GInputInterface interfaceInstance;
	};

	/// <summary>
	/// Tries to find out what kind of interface is instantiated.
	/// </summary>
	/// <param name="instance">The instance to identify.</param>
	/// <returns>An element from the <c>GInputManagerTypeOfArrayElement</c> enum.</returns>
	private GInputManagerTypeOfArrayElement ReadInterfaceType(
		GInputInterface instance
	)
	{
		if (instance == null)
		{
			return GInputManagerTypeOfArrayElement.none;
		}

		// Each block tests one class by casting to it. A failed cast throws and falls through to
		// the next test, so the first matching cast decides the result. User types are tried
		// before the built-in ones, and any instance that matches none of them is reported as
		// custom.
		try
		{
			GInputInterfaceUser15 ifc = (GInputInterfaceUser15) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user15;
		}
		catch { }

		try
		{
			GInputInterfaceUser14 ifc = (GInputInterfaceUser14) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user14;
		}
		catch { }

		try
		{
			GInputInterfaceUser13 ifc = (GInputInterfaceUser13) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user13;
		}
		catch { }

		try
		{
			GInputInterfaceUser12 ifc = (GInputInterfaceUser12) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user12;
		}
		catch { }

		try
		{
			GInputInterfaceUser11 ifc = (GInputInterfaceUser11) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user11;
		}
		catch { }

		try
		{
			GInputInterfaceUser10 ifc = (GInputInterfaceUser10) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user10;
		}
		catch { }

		try
		{
			GInputInterfaceUser9 ifc = (GInputInterfaceUser9) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user9;
		}
		catch { }

		try
		{
			GInputInterfaceUser8 ifc = (GInputInterfaceUser8) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user8;
		}
		catch { }

		try
		{
			GInputInterfaceUser7 ifc = (GInputInterfaceUser7) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user7;
		}
		catch { }

		try
		{
			GInputInterfaceUser6 ifc = (GInputInterfaceUser6) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user6;
		}
		catch { }

		try
		{
			GInputInterfaceUser5 ifc = (GInputInterfaceUser5) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user5;
		}
		catch { }

		try
		{
			GInputInterfaceUser4 ifc = (GInputInterfaceUser4) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user4;
		}
		catch { }

		try
		{
			GInputInterfaceUser3 ifc = (GInputInterfaceUser3) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user3;
		}
		catch { }

		try
		{
			GInputInterfaceUser2 ifc = (GInputInterfaceUser2) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user2;
		}
		catch { }

		try
		{
			GInputInterfaceUser1 ifc = (GInputInterfaceUser1) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user1;
		}
		catch { }

		try
		{
			GInputInterfaceUser0 ifc = (GInputInterfaceUser0) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.user0;
		}
		catch { }

		try
		{
			GInputInterfaceAccelerationY ifc = (GInputInterfaceAccelerationY) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.accely;
		}
		catch { }

		try
		{
			GInputInterfaceAccelerationX ifc = (GInputInterfaceAccelerationX) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.accelx;
		}
		catch { }

		try
		{
			GInputInterfaceMultiTouchY ifc = (GInputInterfaceMultiTouchY) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.multitouchy;
		}
		catch { }

		try
		{
			GInputInterfaceMultiTouchX ifc = (GInputInterfaceMultiTouchX) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.multitouchx;
		}
		catch { }

		try
		{
			GInputInterfaceGesture ifc = (GInputInterfaceGesture) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.gesture;
		}
		catch { }

		try
		{
			GInputInterfacePointerY ifc = (GInputInterfacePointerY) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.pointery;
		}
		catch { }

		try
		{
			GInputInterfacePointerX ifc = (GInputInterfacePointerX) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.pointerx;
		}
		catch { }

		try
		{
			GInputInterfaceButton ifc = (GInputInterfaceButton) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.button;
		}
		catch { }

		try
		{
			GInputInterfaceAxis ifc = (GInputInterfaceAxis) instance;
			ifc.implementsInputConfig(string.Empty);

			return GInputManagerTypeOfArrayElement.axis;
		}
		catch { }

		// Instances of classes not listed above, including those created from a custom "type"
		// entry, are reported as custom. WriteInterfaces then sees no type change for them.
		return GInputManagerTypeOfArrayElement.custom;
	}

	/// <summary>
	/// Creates an instance of an interface class of a type.
	/// </summary>
	/// <param name="instanceType">The type of interface to create.</param>
	/// <param name="newConfigString">Initial configuration options or <c>null</c> to leave config string unchanged.</param>
	/// <returns>Instance of interface or <c>null</c> if interface does not exist.</returns>
	private GInputInterface WriteInterfacesNewInstanceOfType(
		GInputManagerTypeOfArrayElement instanceType
		, string newConfigString
	)
	{
		// A custom element whose config has a non-empty "type" value is built by
		// createInterfaceFromType, which can return null. Without a "type" value, custom falls
		// through the switch.
		if (instanceType == GInputManagerTypeOfArrayElement.custom)
		{
			string className = GInputHelper.configGetValueString(newConfigString, "type", string.Empty);

			if ((className != null) && (className.Length > 0))
			{
				return createInterfaceFromType(className);
			}
		}

		switch (instanceType)
		{
			// none gives no instance, so WriteInterfaces skips registering it.
			case GInputManagerTypeOfArrayElement.none:
				return null;

			case GInputManagerTypeOfArrayElement.button:
				return new GInputInterfaceButton();
			case GInputManagerTypeOfArrayElement.axis:
				return new GInputInterfaceAxis();
			case GInputManagerTypeOfArrayElement.pointerx:
				return new GInputInterfacePointerX();
			case GInputManagerTypeOfArrayElement.pointery:
				return new GInputInterfacePointerY();
			case GInputManagerTypeOfArrayElement.multitouchx:
				return new GInputInterfaceMultiTouchX();
			case GInputManagerTypeOfArrayElement.multitouchy:
				return new GInputInterfaceMultiTouchY();
			case GInputManagerTypeOfArrayElement.gesture:
				return new GInputInterfaceGesture();
			case GInputManagerTypeOfArrayElement.accelx:
				return new GInputInterfaceAccelerationX();
			case GInputManagerTypeOfArrayElement.accely:
				return new GInputInterfaceAccelerationY();
			case GInputManagerTypeOfArrayElement.user0:
				return new GInputInterfaceUser0();
			case GInputManagerTypeOfArrayElement.user1:
				return new GInputInterfaceUser1();
			case GInputManagerTypeOfArrayElement.user2:
				return new GInputInterfaceUser2();
			case GInputManagerTypeOfArrayElement.user3:
				return new GInputInterfaceUser3();
			case GInputManagerTypeOfArrayElement.user4:
				return new GInputInterfaceUser4();
			case GInputManagerTypeOfArrayElement.user5:
				return new GInputInterfaceUser5();
			case GInputManagerTypeOfArrayElement.user6:
				return new GInputInterfaceUser6();
			case GInputManagerTypeOfArrayElement.user7:
				return new GInputInterfaceUser7();
			case GInputManagerTypeOfArrayElement.user8:
				return new GInputInterfaceUser8();
			case GInputManagerTypeOfArrayElement.user9:
				return new GInputInterfaceUser9();
			case GInputManagerTypeOfArrayElement.user10:
				return new GInputInterfaceUser10();
			case GInputManagerTypeOfArrayElement.user11:
				return new GInputInterfaceUser11();
			case GInputManagerTypeOfArrayElement.user12:
				return new GInputInterfaceUser12();
			case GInputManagerTypeOfArrayElement.user13:
				return new GInputInterfaceUser13();
			case GInputManagerTypeOfArrayElement.user14:
				return new GInputInterfaceUser14();
			case GInputManagerTypeOfArrayElement.user15:
				return new GInputInterfaceUser15();
		}

		// custom without a "type" value and the reserved entries get a plain GInputInterfaceBase.
		// Only none yields no instance.
		return new GInputInterfaceBase();
	}

	/// <summary>
	/// Synchronizes changes in <c>registeredInterfaces</c> variable with GInput class.<br />
	/// <br />
	/// Once an interface is entered into the variable from the editor, a new instance of the interface will be created.
	/// </summary>
	/// <returns>Whether synchronization succeeded.</returns>
	private bool WriteInterfaces()
	{
		for (int i = 0; i < registeredInterfaces.Length; i++)
		{
			/* try to register non-registered interface */
			if (! hasInterface(registeredInterfaces[i].interfaceName))
			{
				/* try to use pre-instantiated instance if instance is present */
				if (registeredInterfaces[i].interfaceInstance != null)
				{ /* use existing instance */
					registerInterface(registeredInterfaces[i].interfaceName, registeredInterfaces[i].interfaceInstance);
				}
				else
				{ /* create new instance */
					// The new instance is also stored in the array element, so later syncs treat
					// it as pre-instantiated.
					GInputInterface ifc = registeredInterfaces[i].interfaceInstance = WriteInterfacesNewInstanceOfType(registeredInterfaces[i].interfaceType, registeredInterfaces[i].interfaceConfigString);

					if (ifc != null)
					{ /* register new instance */
						registerInterface(registeredInterfaces[i].interfaceName, ifc);
					}
				}

				/* write config property */
				configInterface(registeredInterfaces[i].interfaceName, registeredInterfaces[i].interfaceConfigString);
			}
			else
			{
				// If the type chosen in the inspector no longer matches the registered instance,
				// the interface is unregistered and rebuilt under the same name. This replaces the
				// old instance and its runtime state.
				if (registeredInterfaces[i].interfaceType != ReadInterfaceType(getInterfaceInstance(registeredInterfaces[i].interfaceName)))
				{ /* interface type changed */
					unregisterInterface(registeredInterfaces[i].interfaceName);

					GInputInterface ifc = registeredInterfaces[i].interfaceInstance = WriteInterfacesNewInstanceOfType(registeredInterfaces[i].interfaceType, registeredInterfaces[i].interfaceConfigString);

					if (ifc != null)
					{ /* register new instance */
						registerInterface(registeredInterfaces[i].interfaceName, ifc);
					}
				}

				/* compare config string to hidden idea of it and write it to interface only if brushed by the editor */
				if (
					(registeredInterfaces[i].interfaceConfigString != null)
					&& (! registeredInterfaces[i].interfaceConfigString.Equals(registeredInterfaces[i].interfaceConfigStringHidden))
				)
				{
					// The hidden copy is updated in the same statement, so the string is written
					// only once per edit.
					configInterface(registeredInterfaces[i].interfaceName, registeredInterfaces[i].interfaceConfigStringHidden = registeredInterfaces[i].interfaceConfigString);
				}
			}
		}

		return true;
	} /* WriteInterfaces() */

	/// <summary>
	/// Synchronizes registered interfaces of GInput class with registeredInterfaces variable allowing all statically instantiated interfaces (supposedly the way derived classes of GInputInterface are bound to the GInputManager) to become visible in the Unity inspector.
	/// </summary>
	/// <returns>Whether synchronization succeeded.</returns>
	private bool ReadInterfaces()
	{ /* synchronize registeredInterfaces array with GInput class */

		string name;

		int i = 0;

		/* count registered interfaces */
		name = firstInterfaceName();

		while (name != null)
		{
			i++;

			name = nextInterfaceName();
		}

		/* reserve array elements */
		registeredInterfaces = new GInputManagerArrayElement[i];

		name = firstInterfaceName();

		i = 0;

		while (name != null)
		{
			registeredInterfaces[i] = new GInputManagerArrayElement();

			registeredInterfaces[i].interfaceName = name;

			GInputInterface ifc = getInterfaceInstance(name);

			// The hidden copy is set equal to the visible string. WriteInterfaces then treats the
			// element as unedited until the inspector changes it.
			registeredInterfaces[i].interfaceConfigStringHidden = configInterface(name);	// deliberately first for read-only
			registeredInterfaces[i].interfaceConfigString = registeredInterfaces[i].interfaceConfigStringHidden;

			registeredInterfaces[i].interfaceType = ReadInterfaceType(ifc);
			registeredInterfaces[i].interfaceInstance = ifc;

			i++;

			name = nextInterfaceName();
		}

		return true;
	} /* ReadInterfaces() */

	/// <summary>
	/// Unity 2.6.x initialization method.
	/// </summary>
	void Start()
	{
		// The delay defaults are taken from the static values at start. Changing scanInitialDelay
		// or scanDetectedDelay before Start changes the defaults used for all later scans.
		scanInitialDelayDefault = scanInitialDelay;
		scanDetectedDelayDefault = scanDetectedDelay;

		GInput.debug = debug;

		/* synchronize array with GInput class in startup */
		WriteInterfaces();
	}

	/// <summary>
	/// The time for an update of the <c>registeredInterfaces</c> variable.
	/// </summary>
	private float registeredInterfacesRefreshRate_ReadInterfaces;

	/// <summary>
	/// Flags whether the <c>debug</c> configuration macro shall be passed to GInput.
	/// </summary>
	public bool debug;

	/// <summary>
	/// Unity 2.6.x update method.<br />
	/// Is used to update the interface array and do input scanning.
	/// </summary>
	void Update()
	{
		// The timer starts at 0, so the first Update also synchronizes. After that it runs every
		// registeredInterfacesRefreshRate seconds, 10 by default.
		registeredInterfacesRefreshRate_ReadInterfaces -= Time.deltaTime;

		if (registeredInterfacesRefreshRate_ReadInterfaces <= 0.0f)
		{
			registeredInterfacesRefreshRate_ReadInterfaces = registeredInterfacesRefreshRate;

			// Write comes before Read so inspector edits reach GInput before the array is rebuilt
			// from GInput.
			WriteInterfaces();
			ReadInterfaces();
		}

		// Scanning runs once per frame with the frame's delta time, so all scan delays and
		// timeouts are measured in seconds.
		if (scanEnabled)
		{
			scanUpdate(Time.deltaTime);
		}
	} /* Update() */

	/// <summary>
	/// This holds the last lock state written through lockCursorManager.
	/// </summary>
	private static bool cursorLocked;

	public static bool lockCursorManager(bool lockCursor)
	{
		// While the menu is open, or the caller asks for no lock, the cursor is released. While it
		// is closed and locking is allowed, the cursor is locked, unless the menu was closed with a
		// key. cursorLocked mirrors the last value written here, so each change is applied and
		// logged once.
		if (!lockCursor || GInputMenu.menuOpened)
		{
			if (cursorLocked)
			{
				Debug.Log("lockCursorManager: menu visible, releasing cursor...");

				Screen.lockCursor = cursorLocked = false;
			}
		}
		else if (GInputMenu.allowLockMouse && !GInputMenu.menuClosedByKey)
		{
			if (! cursorLocked)
			{
				Debug.Log("lockCursorManager: menu not visible and lock available, locking cursor...");

				Screen.lockCursor = cursorLocked = true;
			}
		}

		// After the menu was closed with a key, locking waits for a mouse button press, and
		// menuClosedByKey is cleared only then.
		if (GInputMenu.menuClosedByKey)
		{
			if (lockCursor && !GInputMenu.menuOpened)
			{
				if (GInputMenu.allowLockMouse)
				{
					/* in case menu was closed by ESC, wait for next click */
					if (Input.GetKey("mouse 0") || Input.GetKey("mouse 1") || Input.GetKey("mouse 2"))
					{ /* now relock mouse */
						Debug.Log("lockCursorManager: relocking cursor...");

						GInputMenu.menuClosedByKey = false;

						Screen.lockCursor = cursorLocked = true;
					}
				}
			}
		}

		// The return value reflects the lock state set by this class, not one read back from the
		// platform.
		return cursorLocked;
	}
} /* GInputManager */
}
