using UnityEngine;

namespace com.cytanor.InputManager {
	/*
	 * 2015-11-04 - GInputMultiTouchEmulator added to support development of multi-touch gestures
	 */

	public class GInputMultiTouchEmulator : MonoBehaviour {

		#region REGION_PUBLIC_VARIABLES

		/*
		 * 2015-11-04 - touchEnabled is public because it can be queried and changed outside the class
		 * i.e. GInputMultiTouchEmulator cube = other_object.GetComponent<GInputMultiTouchEmulator>() ... cube.touchEnabled == true
		 */
		public bool touchEnabled;
		
		/// <summary>
		/// Screen-pixel box touchArea wide, centred on the object's viewport position, refreshed
		/// each Update.
		/// </summary>
		private int xmin = 0, xmax = 0, ymin = 0, ymax = 0;
		public int touchArea = 64;
		/// <summary>
		/// Finger id given out in ProcessTouches, reset to -1 whenever the touch is disabled.
		/// </summary>
		private int touchId = -1;
		private TouchPhase phase = TouchPhase.Canceled;
		private Vector2 position = Vector3.zero;

		#endregion
		#region REGION_STATIC_VARIABLES
		
		/*
		 * 2015-11-04 - constant ceiling for touches, must be higher or same
		 * for all emulators if they need to work together
		 */
		private static int maxTouches = 32; 

		/// <summary>
		/// Slot index is registration order. Only slots 0..lastTouch are filled.
		/// </summary>
		private static GInputMultiTouchEmulator[] touchesInstances = null;
		private static int lastTouch = -1;

		private static float last_RegisterTouch_time = 0.0f;
		/// <summary>
		/// A registration more than 1 s of real time after the previous one clears the registry.
		/// All emulators of a scene must start within 1 s of each other, or earlier ones are
		/// dropped.
		/// </summary>
		private static float last_RegisterTouch_maxdeltatime = 1.0f;

		public static bool multiTouchEnabled = true;

		/*
		 * 2015-11-04 - touchCount and touches are used to emulate Input.touchCount and Input.touches respectively
		 */
		public static int touchCount = 0;
		/// <summary>
		/// Starts empty so GetTouch and touches.Length work before the first pass.
		/// </summary>
		public static GInputMultiTouchEmulatorTouch[] touches = new GInputMultiTouchEmulatorTouch[0]; //empty list

		/*
		 * 2015-11-04 - eventXXXX values are static to limit geometry/processing load when there are many emulators
		 */

		private static float eventProcessLapse = 1.0f/30.0f; //30 times per second
		/// <summary>
		/// Every emulator calls ProcessTouches from Update, but this shared timer lets the body run
		/// at most once per 1/30 s for all of them.
		/// </summary>
		private static float eventProcessTime = 0.0f;
		
		private static int touchDragActive = -1;
		private static bool touchDragActiveTemporal = false;

		private static bool ProcessTouches_smb = false;

		#endregion
		#region REGION_STATIC_FUNCTIONS
		

		/*
		 * 2015-11-04 - RegisterTouch gets index to be used as identifier for the emulator
		 */
		private static int RegisterTouch(GInputMultiTouchEmulator touch)
		{
			// touches may be inconsistent after loading new scenes, so we disable all touches

			if (Time.realtimeSinceStartup>last_RegisterTouch_time+last_RegisterTouch_maxdeltatime)
				ResetTouches();
				
			last_RegisterTouch_time = Time.realtimeSinceStartup;

			if (touchesInstances == null)
				touchesInstances = new GInputMultiTouchEmulator[maxTouches];
			// Past maxTouches registrations this returns -1 and the emulator is never processed.
			if (lastTouch < touchesInstances.Length - 1)
			{
				touchesInstances[++lastTouch] = touch;
				return lastTouch;
			}
			return -1;
		}

		private static bool ResetTouches()
		{
			touchesInstances = null;
			lastTouch = -1;
			return true;
		}



		/*
		 * 2015-11-04 - GetTouch emulates Input.GetTouch
		 */
		public static GInputMultiTouchEmulatorTouch GetTouch(int index)
		{
			if (touches == null)
				return null;
			
			// An index at or past touchCount gives null rather than throwing.
			if (index >= touchCount)
				return null;
			
			return touches[index];
		}

		/*
		 * 2015-11-04 - ProcessTouches is the main function that sets/unsets/creates touches
		 */
		private static void ProcessTouches()
		{

			// Does nothing unless bit 0 of GInput.globalStatus is set.
			if ((GInput.globalStatus & 1u) == 0)
				return;

			float deltaTime;
			if ((deltaTime = (Time.time - eventProcessTime)) > eventProcessLapse)
			{
				eventProcessTime = Time.time;

				float posx = Input.mousePosition.x;
				float posy = Input.mousePosition.y;

				bool opened_or_closed = false;
				// Latches the right and middle buttons, so opened_or_closed is true only on the
				// pass where one is first pressed and a held click toggles once.
				if (ProcessTouches_smb)
				{
					if (!Input.GetKey("mouse 1") && !Input.GetKey("mouse 2"))
						ProcessTouches_smb = false;
				} else
				{
					if (Input.GetKey("mouse 1") || Input.GetKey("mouse 2"))
					{
						ProcessTouches_smb = true;
						opened_or_closed = true;
					}
				}

				// drag and drop?
				if (touchDragActive >= 0)
				{
					// While left is held, the dragged emulator follows the mouse in viewport
					// units. On release, a drag that began on empty space disables its touch
					// again.
					if (Input.GetKey("mouse 0"))
					{
						touchesInstances[touchDragActive].gameObject.transform.position = new Vector3(posx/Screen.width, posy/Screen.height, touchesInstances[touchDragActive].gameObject.transform.position.z);
					}
					else {
						if (touchDragActiveTemporal)
						{
							touchDragActiveTemporal = false; //disable temporal dragging
							touchesInstances[touchDragActive].touchEnabled = false;
						}
						touchesInstances[touchDragActive].ChangeAspect(touchesInstances[touchDragActive].touchEnabled,false);
						touchDragActive = -1; // drag ended
					}
				}
				else
				{
					touchCount = 0;

					// Stops at the first hit. A left press starts dragging it, a right or middle
					// press toggles it, and otherwise an enabled touch under the cursor becomes
					// Stationary.
					for (int i = 0; i <= lastTouch; i++)
					{
						if (posx >= touchesInstances[i].xmin && posx <= touchesInstances[i].xmax && posy >= touchesInstances[i].ymin && posy <= touchesInstances[i].ymax)
						{
							touchCount++;
							if (Input.GetKey("mouse 0"))
							{
								touchDragActive = i; //drag started
								touchesInstances[touchDragActive].ChangeAspect(touchesInstances[touchDragActive].touchEnabled, true);
								break;
							} 
							else
								if (opened_or_closed)
							{
								touchesInstances[i].touchEnabled = !touchesInstances[i].touchEnabled;
								touchesInstances[i].ChangeAspect(touchesInstances[i].touchEnabled, false);
								touchDragActive = -1;
								
								if (touchesInstances[i].touchEnabled)
									touchesInstances[i].phase = TouchPhase.Began;
								break;
							}
							else
							{
								if (touchesInstances[i].touchEnabled)
									touchesInstances[i].phase = TouchPhase.Stationary;
							}
						}
					}
					// A left press on empty space enables the first disabled emulator at the
					// cursor as a temporary touch that lasts until release.
					if ( (touchCount==0) && Input.GetKey("mouse 0"))
					{
						for (int i=0;i<=lastTouch;i++)
							if (!touchesInstances[i].touchEnabled)
						{
							//enable touch
							touchesInstances[i].touchEnabled = true;
							touchDragActive = i;
							touchesInstances[touchDragActive].gameObject.transform.position = new Vector3(posx/Screen.width, posy/Screen.height, touchesInstances[touchDragActive].gameObject.transform.position.z);
							touchesInstances[touchDragActive].ChangeAspect(touchesInstances[touchDragActive].touchEnabled,true);
							touchDragActiveTemporal = true;   // insta drag
							break;
						}
					}
				}

				//
				// update touch data count
				//
				touchCount = 0;
				for (int i=0;i<=lastTouch;i++)
				{
					if (touchesInstances[i].touchEnabled)
					{
						touchCount++;
						// A newly enabled touch gets the lowest id no other enabled touch holds,
						// e.g. 0 and 2 taken gives 1. With lastTouch + 1 candidates and at most
						// lastTouch others, one is always free.
						if (touchesInstances[i].touchId<0)
						{
							// A newly enabled touch begins.
							touchesInstances[i].phase = TouchPhase.Began;
							bool found = false;
							for (int j=0;j<=lastTouch;j++)
							{
								found = false;
								for (int k=0;k<=lastTouch;k++)
								{
									if (touchesInstances[k].touchEnabled)
									if (touchesInstances[k].touchId==j)
									{
										found = true; // this fingerID exists already - let it be
										break;
									}
								}
								if (!found)
								{
									touchesInstances[i].touchId = j; // whatever available will be assigned to newly created touch
									break;
								}
							}
						}
					}
					else
						touchesInstances[i].touchId = -1;

				}

				//
				// if touches array does not match number of touches, create new one
				//
				if (touches == null)
					touches = new GInputMultiTouchEmulatorTouch[touchCount];
				// The array is rebuilt only when the count changes. Its elements are replaced on
				// every pass anyway.
				if (touches.Length != touchCount)
					touches = new GInputMultiTouchEmulatorTouch[touchCount];

				//
				// create touch data
				//

				touchCount = 0;
				// The outer loop runs over ids, so touches ends up sorted by fingerId.
				for (int i=0;i<=lastTouch;i++)
					for (int j=0;j<=lastTouch;j++)
					if (touchesInstances[j].touchEnabled && (touchesInstances[j].touchId == i))
					{
						touches[touchCount] = new GInputMultiTouchEmulatorTouch();
						touches[touchCount].fingerId = touchesInstances[j].touchId;
						// Uses the position stored on the previous pass before overwriting it.
						// Positions round to whole pixels, e.g. x 0.25 on a 1920-wide screen gives
						// 480.
						touches[touchCount].deltaPosition = 
							(new Vector2(Mathf.RoundToInt(touchesInstances[j].transform.position.x * Screen.width),Mathf.RoundToInt(touchesInstances[j].transform.position.y * Screen.height))) - touchesInstances[j].position;
						touches[touchCount].position = touchesInstances[j].position = 
							new Vector2(Mathf.RoundToInt(touchesInstances[j].transform.position.x * Screen.width),Mathf.RoundToInt(touchesInstances[j].transform.position.y * Screen.height));
						touches[touchCount].deltaTime = deltaTime;
						touches[touchCount].tapCount = 0;
						touches[touchCount].phase = touchesInstances[j].phase;
						// A touch that begins has moved nowhere yet.
						if (touches[touchCount].phase == TouchPhase.Began)
							touches[touchCount].deltaPosition = Vector2.zero;
						// Stationary becomes Moved when the rounded position changed since the
						// last pass.
						if ((touches[touchCount].phase == TouchPhase.Stationary) && touches[touchCount].deltaPosition.magnitude > 0.001f)
							touches[touchCount].phase = TouchPhase.Moved;
						// Began is reported on one pass only; later passes give Stationary or Moved.
						touchesInstances[j].phase = TouchPhase.Stationary;
						touchCount++;
					}
			}
		}
		#endregion
		#region REGION_PRIVATE_FUNCTIONS
		
		/*
		 * 2015-11-04 - ChangeAspect is local function that changes look&feel based on "is being dragged" and "if enabled" parameters
		 */
		private void ChangeAspect(bool enabled, bool dragged)
		{
			if (enabled)
			{
				if (dragged)
					gameObject.GetComponent<GUITexture>().pixelInset = new Rect(-32,-32,64,64);
				else 
					gameObject.GetComponent<GUITexture>().pixelInset = new Rect(-32,-32,64,64);
			} else
			{
				// Needs a GUITexture on the object. Enabled draws 64x64 and disabled 16x16, both
				// centred.
				gameObject.GetComponent<GUITexture>().pixelInset = new Rect(-8,-8,16,16); // much smaller image
			}
		}
		
		/*
		 * 2015-11-04 - UpdateBounds local function updates bounding box
		 */
		private void UpdateBounds()
		{
			// E.g. x 0.5 on a 1920-wide screen with touchArea 64 gives 928..992.
			xmin = Mathf.RoundToInt(gameObject.transform.position.x * Screen.width - touchArea/2f);
			xmax = Mathf.RoundToInt(gameObject.transform.position.x * Screen.width + touchArea/2f);
			ymin = Mathf.RoundToInt(gameObject.transform.position.y * Screen.height - touchArea/2f);
			ymax = Mathf.RoundToInt(gameObject.transform.position.y * Screen.height + touchArea/2f);
		}
		
		#endregion


		/*
		 * All unity overloads are hidden from normal programmer view
		 */
		#region REGION_UNITY_OVERLOADS
		
		// Use this for initialization
		void Start () {

			// GInputMultiTouchEmulator is limited to editor only so that you can use Touch emulation for testing
			if (!Application.isEditor)
			{
				// Deactivated before registering, so builds never produce emulated touches.
				gameObject.SetActive(false);
				return;
			}

			UpdateBounds();
			RegisterTouch(this);
			ChangeAspect(touchEnabled,false);
			ProcessTouches();
		}
		
		// Update is called once per frame
		void Update () {
			UpdateBounds();
			ProcessTouches();
		}
		#endregion
	}
}
