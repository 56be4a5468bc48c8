using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.cytanor.InputManager
{
	/// <summary>
	/// The static core behind GInputManager: a registry of named interfaces in registration order,
	/// their config strings, and the GetAxis/GetButton calls that ask them before the engine.
	/// </summary>
	public class GInput
	{
		/// <summary>
		/// When set, each registration, unregistration and config change is logged.
		/// </summary>
		public static bool debug;

		/// <summary>
		/// Bit 1u lets GInputMultiTouchEmulator process the mouse, bit 2u lets the multi-touch
		/// interfaces read the device's touches.
		/// </summary>
		public static uint globalStatus = 3u;

		/// <summary>
		/// GetAxis and GetButton calls nested deeper than this return 0 or false, so an axis whose
		/// source is its own name cannot recurse forever.
		/// </summary>
		public static int reentryLimit = 16;

		private static int reentryDepth;

		private static List<string> names = new List<string>();

		private static Dictionary<string, GInputInterface> instances = new Dictionary<string, GInputInterface>();

		/// <summary>
		/// Config strings kept here for interfaces that don't implement InputConfig.
		/// </summary>
		private static Dictionary<string, string> configs = new Dictionary<string, string>();

		/// <summary>
		/// Index of the next name that nextInterfaceName looks at.
		/// </summary>
		private static int cursor;

		private static char[] keySeparators = { ' ', '\t', '\r', '\n', ',', ';' };

		public static bool registerInterface(string interfaceName, GInputInterface interfaceInstance, string newConfigString)
		{
			if (string.IsNullOrEmpty(interfaceName) || interfaceInstance == null || instances.ContainsKey(interfaceName))
			{
				return false;
			}

			names.Add(interfaceName);
			instances[interfaceName] = interfaceInstance;

			if (debug)
			{
				Debug.Log("GInput: registered " + interfaceName);
			}

			if (newConfigString != null)
			{
				configInterface(interfaceName, newConfigString);
			}

			return true;
		}

		public static bool unregisterInterface(string interfaceName)
		{
			int index = (interfaceName == null) ? -1 : names.IndexOf(interfaceName);

			if (index < 0)
			{
				return false;
			}

			// The cursor keeps pointing at the same next name.
			if (index < cursor)
			{
				cursor--;
			}

			names.RemoveAt(index);
			instances.Remove(interfaceName);
			configs.Remove(interfaceName);

			if (debug)
			{
				Debug.Log("GInput: unregistered " + interfaceName);
			}

			return true;
		}

		/// <summary>
		/// Writes a non-null config string and returns the current one, or null when the name is
		/// not registered.
		/// </summary>
		public static string configInterface(string interfaceName, string newConfigString)
		{
			GInputInterface ifc = getInterface(interfaceName);

			if (ifc == null)
			{
				return null;
			}

			if (debug && newConfigString != null)
			{
				Debug.Log("GInput: config " + interfaceName + " = " + newConfigString);
			}

			if (ifc.implementsInputConfig(interfaceName))
			{
				return ifc.InputConfig(interfaceName, newConfigString);
			}

			if (newConfigString != null)
			{
				configs[interfaceName] = newConfigString;
			}

			string config;

			return configs.TryGetValue(interfaceName, out config) ? config : null;
		}

		public static GInputInterface getInterface(string interfaceName)
		{
			GInputInterface ifc;

			return (interfaceName != null && instances.TryGetValue(interfaceName, out ifc)) ? ifc : null;
		}

		public static GInputInterface getInterfaceInstance(string interfaceName)
		{
			return getInterface(interfaceName);
		}

		public static bool hasInterface(string interfaceName)
		{
			return getInterface(interfaceName) != null;
		}

		public static string firstInterfaceName(string requireConfigProperties)
		{
			cursor = 0;

			return nextInterfaceName(requireConfigProperties);
		}

		/// <summary>
		/// With a non-null list, only names whose config is non-empty and holds every key count.
		/// </summary>
		public static string nextInterfaceName(string requireConfigProperties)
		{
			while (cursor < names.Count)
			{
				string name = names[cursor++];

				if (requireConfigProperties == null)
				{
					return name;
				}

				string config = configInterface(name, null);

				if (string.IsNullOrEmpty(config))
				{
					continue;
				}

				bool hasAll = true;

				foreach (string key in requireConfigProperties.Split(keySeparators, StringSplitOptions.RemoveEmptyEntries))
				{
					hasAll = hasAll && GInputHelper.configHasValue(config, key);
				}

				if (hasAll)
				{
					return name;
				}
			}

			return null;
		}

		/// <summary>
		/// A registered interface answers with GetAxis, or with 1 or 0 from GetButton; any other
		/// name is read from the engine's Input, which throws for an unknown axis.
		/// </summary>
		public static float GetAxis(string name)
		{
			if (reentryDepth >= reentryLimit)
			{
				return 0f;
			}

			reentryDepth++;

			try
			{
				GInputInterface ifc = getInterface(name);

				if (ifc == null)
				{
					return Input.GetAxis(name);
				}

				if (ifc.implementsGetAxis(name))
				{
					return ifc.GetAxis(name);
				}

				if (ifc.implementsGetButton(name))
				{
					return ifc.GetButton(name) ? 1f : 0f;
				}

				return 0f;
			}
			finally
			{
				reentryDepth--;
			}
		}

		public static bool GetButton(string name)
		{
			if (reentryDepth >= reentryLimit)
			{
				return false;
			}

			reentryDepth++;

			try
			{
				GInputInterface ifc = getInterface(name);

				if (ifc == null)
				{
					return Input.GetButton(name);
				}

				if (ifc.implementsGetButton(name))
				{
					return ifc.GetButton(name);
				}

				if (ifc.implementsGetAxis(name))
				{
					return ifc.GetAxis(name) != 0f;
				}

				return false;
			}
			finally
			{
				reentryDepth--;
			}
		}

		public static bool GetKeyDown(string name)
		{
			return Input.GetKeyDown(name);
		}
	}
}
