// Stand-in for the engine's services: time, screen, application, log, device and the Android
// plugin bridge. It is not the engine: what the engine would do on a device is printed.
using System;

namespace UnityEngine
{
	public class Time
	{
		public static float deltaTime = 0.05f;
		public static float time;
		public static float realtimeSinceStartup;

		/// <summary>
		/// The host's frame advance: time moves on by deltaTime and the input's frame ends.
		/// </summary>
		public static void Advance()
		{
			time += deltaTime;
			realtimeSinceStartup += deltaTime;
			Input.EndFrame();
		}
	}

	public class Screen
	{
		public static int width = 800;
		public static int height = 600;
		public static bool lockCursor;
	}

	public class Application
	{
		public static bool isEditor;

		public static event Action quitting;

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			if (quitting != null)
			{ quitting(); }
		}
	}

	public class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("Handheld.Vibrate");
		}
	}

	/// <summary>
	/// The Android plugin runs on the device; its stand-in prints the call.
	/// </summary>
	public class AndroidJavaClass
	{
		private string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine("AndroidJavaClass " + className + "." + methodName + "(\"" + string.Join("\", \"", args) + "\")");
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Placeholder so that <c>using UnityEngine.UI;</c> compiles; the project uses no UI type.
	/// </summary>
	public class Placeholder
	{
	}
}
