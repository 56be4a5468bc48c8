// Stand-in for the engine's input device. It is not the engine: the host and the tests give input
// through Hold, SetAxis, SetTouch and Lift, and through mousePosition and acceleration.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public class Input
	{
		private static string[] defaultAxes = { "Horizontal", "Vertical", "Fire1", "Fire2", "Fire3", "Jump", "Mouse X", "Mouse Y", "Mouse ScrollWheel", "Submit", "Cancel" };
		private static HashSet<string> held = new HashSet<string>();
		private static HashSet<string> heldBefore = new HashSet<string>();
		private static Dictionary<string, float> axes = new Dictionary<string, float>();
		private static SortedDictionary<int, Vector2> fingers = new SortedDictionary<int, Vector2>();
		private static Dictionary<int, Vector2> fingersBefore = new Dictionary<int, Vector2>();

		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool multiTouchEnabled = true;

		/// <summary>
		/// Holds or lets go a key or a button by its name ("space", "mouse 0", "Jump").
		/// </summary>
		public static void Hold(string name, bool down)
		{
			if (down)
			{ held.Add(name); }
			else
			{ held.Remove(name); }
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		/// <summary>
		/// Puts a finger down, or moves it when it is down already.
		/// </summary>
		public static void SetTouch(int fingerId, float x, float y)
		{
			fingers[fingerId] = new Vector2(x, y);
		}

		public static void Lift(int fingerId)
		{
			fingers.Remove(fingerId);
		}

		/// <summary>
		/// Called as the frame ends: what is held now is what was held before in the next frame.
		/// </summary>
		internal static void EndFrame()
		{
			heldBefore = new HashSet<string>(held);
			fingersBefore = new Dictionary<int, Vector2>(fingers);
		}

		public static bool GetKey(string name)
		{
			return held.Contains(name);
		}

		public static bool GetKeyDown(string name)
		{
			return held.Contains(name) && !heldBefore.Contains(name);
		}

		public static bool GetButton(string name)
		{
			return held.Contains(name);
		}

		/// <summary>
		/// Only the engine's default axes are set up; any other name throws, as the engine does.
		/// </summary>
		public static float GetAxis(string name)
		{
			if (Array.IndexOf(defaultAxes, name) < 0)
			{ throw new ArgumentException("Input Axis " + name + " is not setup."); }
			float value;
			return axes.TryGetValue(name, out value) ? value : 0f;
		}

		public static Touch[] touches
		{
			get
			{
				List<Touch> result = new List<Touch>();
				foreach (KeyValuePair<int, Vector2> finger in fingers)
				{
					Vector2 before;
					Touch touch = new Touch();
					touch.fingerId = finger.Key;
					touch.position = finger.Value;
					touch.deltaTime = Time.deltaTime;
					if (!fingersBefore.TryGetValue(finger.Key, out before))
					{ touch.phase = TouchPhase.Began; }
					else
					{
						touch.deltaPosition = finger.Value - before;
						touch.phase = touch.deltaPosition.magnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
					}
					result.Add(touch);
				}
				return result.ToArray();
			}
		}

		public static int touchCount
		{
			get { return fingers.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}
}
