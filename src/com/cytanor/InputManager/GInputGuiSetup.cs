/*
 * Works out a screen area in 0..1 fractions for the object at Start and registers input interfaces
 * with GInputManager for that area. The area comes from the renderer's projected bounds, from a
 * GUITexture's screen rect, or from manualAreaRect, with each later source overriding the earlier
 * one. It is then padded by the expand margins and clipped to expandBoundsRect. deviceMode and the
 * public fields are turned into semicolon-separated key=value configuration strings for an X and a
 * Y interface, plus optional gesture and button interfaces. The static showAll and hideAll share
 * one array: hideAll fills it and deactivates the objects, and showAll reactivates what it
 * collected.
 */
using System;
using UnityEngine;

namespace com.cytanor.InputManager
{
	public class GInputGuiSetup : MonoBehaviour
	{
		/// <summary>
		/// monotouch registers pointerx/pointery interfaces; multitouch registers
		/// multitouchx/multitouchy interfaces that name each other through pair= and can add a
		/// gesture interface.
		/// </summary>
		public enum DeviceType
		{
			monotouch,
			multitouch
		}

		/// <summary>
		/// Start maps each value to a mode number (0, 1 or 2) and a gesture flag (0 or 1);
		/// default_mode behaves like vjoystick_relative_center.
		/// </summary>
		public enum DeviceMode
		{
			default_mode,
			vjoystick_relative_center,
			touch_area,
			vjoystick_absolute_center,
			vjoystick_relative_center_with_gestures,
			touch_area_with_gestures,
			vjoystick_absolute_center_with_gestures
		}

		public GInputGuiSetup.DeviceType deviceType;

		public GInputGuiSetup.DeviceMode deviceMode;

		public float deadZone;

		/// <summary>
		/// Prefix for every registered interface: X, Y and Gestures are appended, and the button
		/// uses the bare name.
		/// </summary>
		public string deviceName = "VJoystick1";

		/// <summary>
		/// Sent as mult= on the X interface; verticalSensivity goes to the Y interface.
		/// </summary>
		public float horizontalSensivity = 21f;

		public float verticalSensivity = 21f;

		/// <summary>
		/// Sent as outputmin=/outputmax= for the X interface; the vertical pair goes to Y.
		/// </summary>
		public float horizontalRangeMin = -1f;

		public float horizontalRangeMax = 1f;

		public float verticalRangeMin = -1f;

		public float verticalRangeMax = 1f;

		/// <summary>
		/// Sent as priority= on both axis interfaces.
		/// </summary>
		public int depth = 1;

		/// <summary>
		/// Left null, it is filled with Camera.main only when the object has a Renderer.
		/// </summary>
		public Camera useCamera;

		/// <summary>
		/// Adds a button interface named deviceName whose source is touch on the X interface.
		/// </summary>
		public bool createButton;

		public bool autoAssignChildren = true;

		/// <summary>
		/// When set, manualAreaRect replaces the area from both the renderer and the GUITexture.
		/// </summary>
		public bool manualArea;

		public Rect manualAreaRect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>
		/// Added on each side, so the width grows by twice this value.
		/// </summary>
		public float expandHorizontal = 0.1f;

		public float expandVertical = 0.1f;

		/// <summary>
		/// When set, the padded area is clipped to expandBoundsRect, which defaults to the whole
		/// screen.
		/// </summary>
		public bool expandBounds = true;

		public Rect expandBoundsRect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>
		/// Capacity of the shared array; hideAll neither collects nor deactivates any objects past
		/// the first 100 it finds.
		/// </summary>
		private const int ALL_GINPUT_GUI_SETUP_COUNT = 100;

		private static GInputGuiSetup[] allGInputGuiSetup;

		/// <summary>
		/// true means shown. It starts true, so showAll does nothing until hideAll has run.
		/// </summary>
		private static bool allGInputGuiSetup_lastStatus = true;

		/// <summary>
		/// Returns false when already shown; otherwise marks the state shown and reactivates the
		/// objects held from the last hideAll.
		/// </summary>
		public static bool showAll()
		{
			if (GInputGuiSetup.allGInputGuiSetup_lastStatus)
			{
				return false;
			}
			GInputGuiSetup.allGInputGuiSetup_lastStatus = true;
			if (GInputGuiSetup.allGInputGuiSetup != null)
			{
				for (int i = 0; i < GInputGuiSetup.ALL_GINPUT_GUI_SETUP_COUNT; i++)
				{
					if (GInputGuiSetup.allGInputGuiSetup[i] != null)
					{
						// Objects created after the last hideAll are not in the array and are left
						// as they are.
						GInputGuiSetup.allGInputGuiSetup[i].gameObject.SetActive(true);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns false when already hidden; otherwise rebuilds the array from the scene and
		/// deactivates each object it holds.
		/// </summary>
		public static bool hideAll()
		{
			if (!GInputGuiSetup.allGInputGuiSetup_lastStatus)
			{
				return false;
			}
			GInputGuiSetup.allGInputGuiSetup_lastStatus = false;
			if (GInputGuiSetup.allGInputGuiSetup == null)
			{
				GInputGuiSetup.allGInputGuiSetup = new GInputGuiSetup[GInputGuiSetup.ALL_GINPUT_GUI_SETUP_COUNT];
				for (int i = 0; i < GInputGuiSetup.ALL_GINPUT_GUI_SETUP_COUNT; i++)
				{
					GInputGuiSetup.allGInputGuiSetup[i] = null;
				}
			}
			if (GInputGuiSetup.allGInputGuiSetup != null)
			{
				// Clears the previous collection so objects from an earlier hide are not
				// reactivated twice or kept after removal.
				for (int j = 0; j < GInputGuiSetup.ALL_GINPUT_GUI_SETUP_COUNT; j++)
				{
					GInputGuiSetup.allGInputGuiSetup[j] = null;
				}
				// FindObjectsOfType returns only active objects, so an object that is already
				// inactive is not collected and showAll will not turn it on.
				GameObject[] gameObjects = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
				if (gameObjects != null)
				{
					int count = 0;
					for (int k = 0; k < gameObjects.Length; k++)
					{
						if (gameObjects[k] != null && gameObjects[k].GetComponent<GInputGuiSetup>() != null && count < GInputGuiSetup.ALL_GINPUT_GUI_SETUP_COUNT)
						{
							GInputGuiSetup.allGInputGuiSetup[count] = gameObjects[k].GetComponent<GInputGuiSetup>();
							GInputGuiSetup.allGInputGuiSetup[count].gameObject.SetActive(false);
							count++;
						}
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Projects all eight corners of the bounds and keeps the smallest and largest screen
		/// coordinates. The result is in 0..1 screen fractions, as the interfaces' areas are.
		/// </summary>
		private Rect boundsToRect(Bounds bounds)
		{
			Vector3 center = bounds.center;
			Vector3 extents = bounds.extents;
			Vector2[] corners = new Vector2[]
			{
				this.useCamera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y - extents.y, center.z - extents.z)),
				this.useCamera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y - extents.y, center.z - extents.z)),
				this.useCamera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y - extents.y, center.z + extents.z)),
				this.useCamera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y - extents.y, center.z + extents.z)),
				this.useCamera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y + extents.y, center.z - extents.z)),
				this.useCamera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y + extents.y, center.z - extents.z)),
				this.useCamera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y + extents.y, center.z + extents.z)),
				this.useCamera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y + extents.y, center.z + extents.z))
			};
			// min and max start at the first corner, so the loop only widens them.
			Vector2 min = corners[0];
			Vector2 max = corners[0];
			foreach (Vector2 corner in corners)
			{
				min = Vector2.Min(min, corner);
				max = Vector2.Max(max, corner);
			}
			// Pixels become fractions; for example corners from (100,50) to (300,150) on a
			// 1000x500 screen give (0.1, 0.1, 0.2, 0.2).
			return new Rect(min.x / Screen.width, min.y / Screen.height, (max.x - min.x) / Screen.width, (max.y - min.y) / Screen.height);
		}

		/// <summary>
		/// Depth-first search that checks the object itself before its children, in child order,
		/// going at most maxdeep levels down.
		/// </summary>
		private GInputGuiTexture findChild(GameObject gameObject, int maxdeep)
		{
			if (gameObject != null)
			{
				GInputGuiTexture component;
				if ((component = gameObject.GetComponent<GInputGuiTexture>()) != null)
				{
					return component;
				}
				if (maxdeep <= 0)
				{
					return null;
				}
				for (int i = 0; i < gameObject.transform.childCount; i++)
				{
					Transform child;
					if ((child = gameObject.transform.GetChild(i)) != null && (component = this.findChild(child.gameObject, maxdeep - 1)) != null)
					{
						return component;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Searches up to 39 levels below the object.
		/// </summary>
		private GInputGuiTexture findChild(GameObject gameObject)
		{
			return this.findChild(gameObject, 39);
		}

		private void Start()
		{
			// With no renderer, GUITexture or manual area, the interfaces cover the whole screen.
			Rect rect = new Rect(0f, 0f, 1f, 1f);
			int mode = 0;
			int gesturemode = 0;
			int resetmode = 0;
			Renderer renderer = base.gameObject.GetComponent<Renderer>();
			if (renderer != null && this.useCamera == null)
			{
				this.useCamera = Camera.main;
			}
			if (renderer != null && this.useCamera != null)
			{
				rect = this.boundsToRect(renderer.bounds);
			}
			GUITexture guiTexture = base.gameObject.GetComponent<GUITexture>();
			if (guiTexture != null)
			{
				// GetScreenRect is in pixels and is divided by the screen size to match the 0..1
				// fractions the other sources use.
				rect = guiTexture.GetScreenRect();
				rect.x = rect.x / Screen.width;
				rect.y = rect.y / Screen.height;
				rect.width = rect.width / Screen.width;
				rect.height = rect.height / Screen.height;
			}
			if (this.manualArea)
			{
				rect = this.manualAreaRect;
			}
			// Example: (0.4, 0.4, 0.2, 0.2) with the 0.1 margins becomes (0.3, 0.3, 0.4, 0.4).
			rect.x -= this.expandHorizontal;
			rect.width += 2f * this.expandHorizontal;
			rect.y -= this.expandVertical;
			rect.height += 2f * this.expandVertical;
			// Example with the defaults: (0, 0, 0.5, 0.5) is padded to (-0.1, -0.1, 0.7, 0.7),
			// then clipped to (0, 0, 0.6, 0.6).
			if (this.expandBounds)
			{
				if (rect.x < this.expandBoundsRect.x)
				{
					rect.width -= this.expandBoundsRect.x - rect.x;
					rect.x = this.expandBoundsRect.x;
				}
				if (rect.y < this.expandBoundsRect.y)
				{
					rect.height -= this.expandBoundsRect.y - rect.y;
					rect.y = this.expandBoundsRect.y;
				}
				// The right and top edges are clipped by shrinking the width and height; x and y
				// stay put.
				if (rect.x + rect.width > this.expandBoundsRect.x + this.expandBoundsRect.width)
				{
					rect.width -= rect.x + rect.width - (this.expandBoundsRect.x + this.expandBoundsRect.width);
				}
				if (rect.y + rect.height > this.expandBoundsRect.y + this.expandBoundsRect.height)
				{
					rect.height -= rect.y + rect.height - (this.expandBoundsRect.y + this.expandBoundsRect.height);
				}
			}
			// Logs the left, bottom, right and top edges of the final area.
			Debug.Log(string.Concat(new object[]
			{
				base.gameObject.name,
				" bounds: (",
				rect.x,
				", ",
				rect.y,
				" - ",
				rect.x + rect.width,
				", ",
				rect.y + rect.height,
				")"
			}));
			// resetmode is 0 in every case, so trigger=0 is always sent.
			switch (this.deviceMode)
			{
			case GInputGuiSetup.DeviceMode.default_mode:
			case GInputGuiSetup.DeviceMode.vjoystick_relative_center:
				mode = 0;
				gesturemode = 0;
				resetmode = 0;
				break;
			case GInputGuiSetup.DeviceMode.touch_area:
				mode = 1;
				gesturemode = 0;
				resetmode = 0;
				break;
			case GInputGuiSetup.DeviceMode.vjoystick_absolute_center:
				mode = 2;
				gesturemode = 0;
				resetmode = 0;
				break;
			case GInputGuiSetup.DeviceMode.vjoystick_relative_center_with_gestures:
				mode = 0;
				gesturemode = 1;
				resetmode = 0;
				break;
			case GInputGuiSetup.DeviceMode.touch_area_with_gestures:
				mode = 1;
				gesturemode = 1;
				resetmode = 0;
				break;
			case GInputGuiSetup.DeviceMode.vjoystick_absolute_center_with_gestures:
				mode = 2;
				gesturemode = 1;
				resetmode = 0;
				break;
			}
			switch (this.deviceType)
			{
			case GInputGuiSetup.DeviceType.monotouch:
				// Both axes get the same area and mode; only mult and the output range differ
				// between X and Y.
				GInputManager.registerInterface(this.deviceName + "X", "pointerx");
				GInputManager.configInterface(this.deviceName + "X", string.Concat(new object[]
				{
					"mode=",
					mode,
					";deadzone=",
					this.deadZone,
					";trigger=",
					resetmode,
					";mult=",
					this.horizontalSensivity,
					";priority=",
					this.depth,
					";minx=",
					rect.x,
					";maxx=",
					rect.x + rect.width,
					";miny=",
					rect.y,
					";maxy=",
					rect.y + rect.height,
					";outputmin=",
					this.horizontalRangeMin,
					";outputmax=",
					this.horizontalRangeMax,
					""
				}));
				GInputManager.registerInterface(this.deviceName + "Y", "pointery");
				GInputManager.configInterface(this.deviceName + "Y", string.Concat(new object[]
				{
					"mode=",
					mode,
					";deadzone=",
					this.deadZone,
					";trigger=",
					resetmode,
					";mult=",
					this.verticalSensivity,
					";priority=",
					this.depth,
					";minx=",
					rect.x,
					";maxx=",
					rect.x + rect.width,
					";miny=",
					rect.y,
					";maxy=",
					rect.y + rect.height,
					";outputmin=",
					this.verticalRangeMin,
					";outputmax=",
					this.verticalRangeMax,
					""
				}));
				if (this.createButton)
				{
					GInputManager.registerInterface(this.deviceName + "", "button");
					GInputManager.configInterface(this.deviceName + "", "source=touch:" + this.deviceName + "X");
				}
				break;
			case GInputGuiSetup.DeviceType.multitouch:
				// Multitouch strings add gestures= and a pair= naming the other axis interface.
				GInputManager.registerInterface(this.deviceName + "X", "multitouchx");
				GInputManager.configInterface(this.deviceName + "X", string.Concat(new object[]
				{
					"mode=",
					mode,
					";gestures=",
					gesturemode,
					";deadzone=",
					this.deadZone,
					";trigger=",
					resetmode,
					";mult=",
					this.horizontalSensivity,
					";priority=",
					this.depth,
					";minx=",
					rect.x,
					";maxx=",
					rect.x + rect.width,
					";miny=",
					rect.y,
					";maxy=",
					rect.y + rect.height,
					";outputmin=",
					this.horizontalRangeMin,
					";outputmax=",
					this.horizontalRangeMax,
					";pair=",
					this.deviceName,
					"Y"
				}));
				GInputManager.registerInterface(this.deviceName + "Y", "multitouchy");
				GInputManager.configInterface(this.deviceName + "Y", string.Concat(new object[]
				{
					"mode=",
					mode,
					";gestures=",
					gesturemode,
					";deadzone=",
					this.deadZone,
					";trigger=",
					resetmode,
					";mult=",
					this.verticalSensivity,
					";priority=",
					this.depth,
					";minx=",
					rect.x,
					";maxx=",
					rect.x + rect.width,
					";miny=",
					rect.y,
					";maxy=",
					rect.y + rect.height,
					";outputmin=",
					this.verticalRangeMin,
					";outputmax=",
					this.verticalRangeMax,
					";pair=",
					this.deviceName,
					"X"
				}));
				// The gesture interface reads from the X interface and exists only for the
				// _with_gestures modes.
				if (gesturemode > 0)
				{
					GInputManager.registerInterface(this.deviceName + "Gestures", "gesture");
					GInputManager.configInterface(this.deviceName + "Gestures", "source=" + this.deviceName + "X");
				}
				if (this.createButton)
				{
					GInputManager.registerInterface(this.deviceName + "", "button");
					GInputManager.configInterface(this.deviceName + "", "source=touch:" + this.deviceName + "X");
				}
				break;
			}
			if (this.autoAssignChildren)
			{
				GInputGuiTexture gInputGuiTexture;
				// Only the first GInputGuiTexture found has its axis names set to this device's X
				// and Y interfaces.
				if ((gInputGuiTexture = this.findChild(base.gameObject)) != null)
				{
					gInputGuiTexture.axisXName = this.deviceName + "X";
					gInputGuiTexture.axisYName = this.deviceName + "Y";
				}
			}
		}
	}
}
