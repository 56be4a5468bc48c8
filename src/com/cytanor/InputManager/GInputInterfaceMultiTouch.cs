/*
 * Tracks touch fingers for many touch-axis instances through one static registry that all of them
 * share. Each subclass GetAxis registers its instance and calls analyzeInputTouches, which polls
 * the emulator or Unity touches at most once per analyzeInputLapse. A new finger is given to the
 * highest-priority registered instance whose screen area contains it and that has a free slot.
 * Later polls move that instance's positions, and a finger missing from a poll is released. An
 * instance with a configured pair copies its finger ids, active flag and positions onto that pair
 * after each change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.cytanor.InputManager {
	/// <summary>
	/// InputInterface for Touch by pixels. Provides up to two points of contact, can fall back to internal touch emulation for development simulation.
	/// </summary>
	public class GInputInterfaceMultiTouch: GInputInterfacePointer, GInputInterface {

		// general fields

		protected const int DEBUG_LOG_TOUCH_EVENTS = 20;
		/// <summary>
		/// The event log is a ring of DEBUG_LOG_TOUCH_EVENTS entries, and debugGetLogEvents adds a
		/// line break after every DEBUG_LOG_TOUCH_EVENTS_PER_LINE entries it prints.
		/// </summary>
		protected const int DEBUG_LOG_TOUCH_EVENTS_PER_LINE = 10;
		/// <summary>
		/// These flags are set by the subclass entry points so that Get2f can cast to the right
		/// subclass when it needs a fresh GetAxis.
		/// </summary>
		protected bool isGInputInterfaceMultiTouchX = false;
		protected bool isGInputInterfaceMultiTouchY = false;
		/// <summary>
		/// This is the pair name seen on the last rebindPair call, and it is compared with
		/// touchPairName to notice a renamed pair.
		/// </summary>
		protected string lastPairName = null;
		protected string touchName = null;
		protected GInputInterfaceMultiTouch touchPair = null;
		protected string touchPairName = null;

		// instance config

		protected bool gesturesEnabled = false;
		/// <summary>
		/// When set and a second finger is down, fingerPosition becomes the midpoint of both
		/// fingers instead of the primary finger's position.
		/// </summary>
		protected bool middlePositionEnabled = false;
		/// <summary>
		/// The id stays -1 until registerInstance runs, and after that it is this instance's index
		/// in instances.
		/// </summary>
		protected int id = -1;
		protected bool isHorizontal = true;
		/// <summary>
		/// When set, a second finger landing on a gesture instance sets isActive to false.
		/// </summary>
		protected bool gesturesDisableActive = true;

		// instance runtime

		protected int fingerId = -1;
		/// <summary>
		/// fingerId is the finger that drives fingerPosition, and _start sets finger1Id to the same
		/// value; -1 means the slot is free.
		/// </summary>
		protected int finger1Id = -1;
		protected int finger2Id = -1;
		protected Vector2 fingerPosition = Vector2.zero;
		protected Vector2 finger1Position = Vector2.zero;
		protected Vector2 finger2Position = Vector2.zero;

		// static (all instances) non config

		protected static string[] debugLogEvents = null;
		/// <summary>
		/// This is the next ring slot to write, so the newest entry sits just before it.
		/// </summary>
		protected static int debugLogEventsIndex = -1;
		protected static int debugLogEventsCount = 0;
		/// <summary>
		/// The internal emulator replaces Unity touches by default only in the editor.
		/// </summary>
		protected static bool useEmulatorInternal = Application.isEditor;
		/// <summary>
		/// It starts at -1 so the first registered instance gets id 0.
		/// </summary>
		protected static int instancesCount = -1;
		protected static GInputInterfaceMultiTouch[] instances = null;
		/// <summary>
		/// The per-finger tables are sized by this value too, and a finger id indexes them
		/// directly.
		/// </summary>
		protected static int maxInstances = 50;
		/// <summary>
		/// Polling is throttled to 1/60 s, about 16.7 ms, and the throttle is shared by all
		/// instances.
		/// </summary>
		protected static float analyzeInputLapse = 1.0f/60.0f;
		protected static float analyzeInputLastTime = 0.0f;
		/// <summary>
		/// This maps a finger id to an instance index: -1 means unseen or released, and -2 means
		/// seen but not claimed by any instance until the finger lifts.
		/// </summary>
		protected static int[] inputFingerIds = null;
		/// <summary>
		/// This holds the poll time at which each finger was last reported, and it is used to
		/// detect released fingers.
		/// </summary>
		protected static float[] inputFingerIdsLastUpdate = null;
		/// <summary>
		/// This is the highest finger id seen so far, and it bounds the release scan.
		/// </summary>
		protected static int maxFingerId = -1;


		// debug

		public static string debugGetInstances() {
			// The result has one line per registered instance: its index, active flag, then id and
			// position for the primary, first and second finger.
			string ret = string.Empty;
			if (instances != null) {
				for (int i=0; i<instances.Length; i++) {
					if (instances[i] != null) {
						ret += "(" + i + ": " + (instances[i].isActive ? "1" : "0") + ", " + instances[i].fingerId + "_" + instances[i].fingerPosition + "_, " + instances[i].finger1Id + "_" + instances[i].finger1Position + "_, " + instances[i].finger2Id + "_" + instances[i].finger2Position + "_)\n";
					}
				}
			}
			return ret;
		}

		/// debuglog for tracking some exceptional target finger change sequences
		/// call with GInputInterfaceMultiTouch.debugGetLogEvents()
		public static string debugGetLogEvents() {
			// The walk goes backwards from the newest entry. For example, after 3 events index
			// starts at 3, so entries 2, 1, 0 are read and then 19 down to 3, which are still
			// empty strings.
			string ret = string.Empty;
			if (debugLogEvents != null) {
				int index=debugLogEventsIndex;
				int linei=DEBUG_LOG_TOUCH_EVENTS_PER_LINE;
				for (int i=0; i<DEBUG_LOG_TOUCH_EVENTS; i++) {
					index--;
					linei--;
					if (index < 0){
						index=DEBUG_LOG_TOUCH_EVENTS-1;
					}
					if (debugLogEvents[index] != null) {
						ret += debugLogEvents[index];
					}
					if (linei <= 0) {
						linei = DEBUG_LOG_TOUCH_EVENTS_PER_LINE;
						ret += "\n";
					}
				}
			}
			return ret;
		}

		/// debuglog for tracking some exceptional target finger change sequences
		/// call with GInputInterfaceMultiTouch.debugSetLogEvent(...your string..)
		public static bool debugSetLogEvent(string eventMessage) {
			// The count keeps growing across ring wraps, so each entry's prefix shows its absolute
			// order.
			debugLogEventsCount++;
			if (debugLogEvents == null) {
				// The ring is allocated on first use and filled with empty strings so that readers
				// can concatenate without gaps.
				debugLogEvents = new string[DEBUG_LOG_TOUCH_EVENTS];
				for (int i = 0; i < DEBUG_LOG_TOUCH_EVENTS; i++) {
					debugLogEvents[i] = string.Empty;
				}
				debugLogEventsIndex = 0;
			}
			if (debugLogEventsIndex >= DEBUG_LOG_TOUCH_EVENTS) {
				debugLogEventsIndex = 0;
			}
			debugLogEvents[debugLogEventsIndex] = "(" + debugLogEventsCount + ")" + eventMessage;
			debugLogEventsIndex++;
			// The method always returns true.
			return true;
		}

		/// <summary>
		/// Rebinds the paired touch instance from its configured name
		/// </summary>
		protected void rebindPair() {
			// release old pair if the pair name has changed

			if (lastPairName != null && !lastPairName.Equals(touchPairName) && touchPair != null) {
				// The old partner is deactivated because it no longer receives mirrored state from
				// this instance.
				touchPair.isActive = false;
				touchPair = null;
			}

			// drop pair if no pair name is configured

			if (touchPairName == null) {
				touchPair = null;
			}

			// no pair or we need refresh

			if (touchPair == null && touchPairName != null) {
				// The lookup returns null while the named instance has not registered yet, so the
				// bind is retried on each later call until it succeeds.
				touchPair = getInstanceByName(touchPairName);
			}

			// remember current pair name
			
			lastPairName = touchPairName;

		}


		/// <summary>
		/// Shared functions (instance level)
		/// </summary>
		protected void InputConfig_MultiTouch_Shared(string inputName, string newConfigString) {

			if (newConfigString != null) {
				configString = newConfigString;

				// The current values serve as defaults, so a config without "pair" or "gestures"
				// keeps the earlier setting.
				touchPairName = GInputHelper.configGetValueString(newConfigString, "pair", touchPairName);
				gesturesEnabled = GInputHelper.configGetValueBool(newConfigString, "gestures", gesturesEnabled);
			
				// An empty pair value is turned into null, so that "pair=" removes the pair in
				// rebindPair.
				if (touchPairName != null && touchPairName.Length == 0) {
					touchPairName = null;
				}
				rebindPair();
			}
		}

		// shared X

		protected void InputConfig_MultiTouchX_Shared(string inputName, string newConfigString) {

			if (newConfigString != null) {

			}
		}
		
		// shared Y

		protected void InputConfig_MultiTouchY_Shared(string inputName, string newConfigString) {

			if (newConfigString != null) {

			}
		}


		// static helpers

		protected bool registerInstance(string inputName, bool horizontal) {
			// An instance that is already registered returns false right away, so calling this
			// from every GetAxis is harmless.
			if (id >= 0) return false;

			if (instances == null) {
				instances = new GInputInterfaceMultiTouch[maxInstances];
			}

			// The counter advances even past capacity. For example, the 51st registration gets id
			// 50, is not stored and returns false.
			id = ++instancesCount;
			touchName = inputName;
			isHorizontal = horizontal;

			if (id < maxInstances) {
				instances[id] = this;
			} else {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// This is a linear scan that returns the first instance whose touchName matches.
		/// </summary>
		protected static GInputInterfaceMultiTouch getInstanceByName(string instanceName) {
			if (instances == null) return null;
			if (instanceName == null) return null;
			for (int i=0; i<instances.Length; i++) {
				if (instances[i] != null && instanceName.Equals(instances[i].touchName)) {
					return instances[i];
					}				
			}
			return null;
		}

		/// <summary>
		/// An instance is a candidate if it has no primary finger, or if gestures are enabled and
		/// its second slot is free. A strictly higher priority wins, so ties go to the lowest
		/// index. The method returns -2 when no instance qualifies.
		/// </summary>
		protected static int findFreeInterfaceByPos(Vector2 position) {
			int bestPriority = LOWEST_PRIORITY;
			int bestInstance = -2;
			for (int i=0; i <= instancesCount && i < instances.Length; i++) {
				if (instances[i] != null) {
					if (instances[i].fingerId < 0 || (instances[i].gesturesEnabled && instances[i].finger2Id < 0)) {
						if (instances[i].isPositionInside(position) && instances[i].priority > bestPriority) {
							bestPriority = instances[i].priority;
							bestInstance = i;
						}
					}
				}
			}
			return bestInstance;
		}
		
		/// <summary>
		/// Positions are normalized by screen size. For example, x=540 on a 1080-wide screen gives
		/// 0.5, which is checked against inputAreaMin..inputAreaMax when horizontal. Each range is
		/// tested only if its flag is set, so with neither set every point is inside.
		/// </summary>
		protected bool isPositionInside(Vector2 position)
		{
			bool ok = true;
			if (isHorizontal) {
				if (inputAreaMinMax) {
					ok = ok && (position.x/Screen.width >= inputAreaMin && position.x/Screen.width <= inputAreaMax);
				}
				if (inputAreaMinMaxOther) {
					ok = ok && (position.y/Screen.height >= inputAreaMinOther && position.y/Screen.height <= inputAreaMaxOther);
				}
			} else {
				if (inputAreaMinMax) {
					ok = ok && (position.y/Screen.height >= inputAreaMin && position.y/Screen.height <= inputAreaMax);
				}
				if (inputAreaMinMaxOther) {
					ok = ok && (position.x/Screen.width >= inputAreaMinOther && position.x/Screen.width <= inputAreaMaxOther);
				}
			}
			return ok;
		}
		
		/// <summary>
		/// Returns true only when a poll actually ran in this call. Otherwise it returns false and
		/// leaves all state as it was.
		/// </summary>
		protected static bool analyzeInputTouches() {
			if (Time.time - analyzeInputLastTime > analyzeInputLapse) {
				analyzeInputLastTime = Time.time;

				int fingerId;
				Vector2 position;
				
				if (inputFingerIds == null) {
					analyzeInputTouches_init();
				}

				if (useEmulatorInternal) {

					for (int i = 0; i < GInputMultiTouchEmulator.touchCount; i++) {
						GInputMultiTouchEmulatorTouch touch = GInputMultiTouchEmulator.GetTouch(i);
						fingerId = touch.fingerId;
						position = touch.position;
						
						// A finger at -1 is new, so _start assigns it. If no instance takes it, it
						// becomes -2, which also skips the move below.
						if (inputFingerIds[fingerId] == -1) {
							analyzeInputTouches_start(fingerId, position);
						}
						if (inputFingerIds[fingerId] >= 0) {
							analyzeInputTouches_move(fingerId, position);
						}
						
						inputFingerIdsLastUpdate[fingerId] = analyzeInputLastTime;
					}


				} else if ((GInput.globalStatus & 2u) != 0) {
					for (int i = 0; i < Input.touchCount; i++) {
						UnityEngine.Touch touch = Input.GetTouch(i);
						fingerId = touch.fingerId;
						position = touch.position;
						
						if (inputFingerIds[fingerId] == -1) {
							analyzeInputTouches_start(fingerId, position);
						}
						if (inputFingerIds[fingerId] >= 0) {
							analyzeInputTouches_move(fingerId, position);
						}
						
						inputFingerIdsLastUpdate[fingerId] = analyzeInputLastTime;
					}
					
				}
				
				// remove old fingers (if the device detect release touch)
				for (int i = 0; i <= maxFingerId; i++) {
					if (inputFingerIds[i] != -1 && inputFingerIdsLastUpdate[i] < analyzeInputLastTime) {
						if (inputFingerIds[i] >= 0) {
							if (instances[inputFingerIds[i]] != null) {
								analyzeInputTouches_del(i);
							}
						} else if (inputFingerIds[i] < -1) {
							inputFingerIds[i] = -1;
						}
					}
				}
				
				return true;
				
			}
			return false;
		}
		
		/// <summary>
		/// Every finger starts unseen (-1) with a last update time of 0.
		/// </summary>
		protected static void analyzeInputTouches_init() {
			inputFingerIds = new int[maxInstances];
			inputFingerIdsLastUpdate = new float[maxInstances];
			for (int i=0; i<maxInstances; i++) {
				inputFingerIds[i] = -1;
			}
			for (int i=0; i<maxInstances; i++) {
				inputFingerIdsLastUpdate[i] = 0.0f;
			}
		}
		
		/// <summary>
		/// The "I" event is logged for every new finger, even one that no instance claims.
		/// </summary>
		protected static void analyzeInputTouches_start(int fingerId, Vector2 position) {
				debugSetLogEvent("I" + fingerId + " ");
				
				if (fingerId > maxFingerId) {
					maxFingerId = fingerId;
				}
				inputFingerIds[fingerId] = findFreeInterfaceByPos(position);

				if (inputFingerIds[fingerId] >= 0 && instances[inputFingerIds[fingerId]] != null) {

					// An empty instance takes the finger as its primary and becomes active.
					// Otherwise the finger fills the gesture's second slot.
					if (instances[inputFingerIds[fingerId]].fingerId < 0)
					{
						instances[inputFingerIds[fingerId]].isActive = true;
						instances[inputFingerIds[fingerId]].fingerId = instances[inputFingerIds[fingerId]].finger1Id = fingerId;
					} else if ((instances[inputFingerIds[fingerId]].gesturesEnabled)  && (instances[inputFingerIds[fingerId]].finger2Id < 0))
					{
						if (instances[inputFingerIds[fingerId]].gesturesDisableActive) {
							instances[inputFingerIds[fingerId]].isActive = false;
						}
						instances[inputFingerIds[fingerId]].finger2Id = fingerId;
					}
				
					// The pair is re-resolved first, so that state is copied to the current
					// partner.
					instances[inputFingerIds[fingerId]].rebindPair();
					if (instances[inputFingerIds[fingerId]].touchPair != null) {
						instances[inputFingerIds[fingerId]].touchPair.isActive = instances[inputFingerIds[fingerId]].isActive;
						instances[inputFingerIds[fingerId]].touchPair.fingerId = instances[inputFingerIds[fingerId]].fingerId;
						instances[inputFingerIds[fingerId]].touchPair.finger1Id = instances[inputFingerIds[fingerId]].finger1Id;
						instances[inputFingerIds[fingerId]].touchPair.finger2Id = instances[inputFingerIds[fingerId]].finger2Id;
					}
				}
		}
		
		/// <summary>
		/// Only called for fingers whose table entry is a valid instance index.
		/// </summary>
		protected static void analyzeInputTouches_move(int fingerId, Vector2 position) {
				if (instances[inputFingerIds[fingerId]] != null) {
					if (fingerId == instances[inputFingerIds[fingerId]].fingerId) {
						instances[inputFingerIds[fingerId]].finger1Position = position;
						if (instances[inputFingerIds[fingerId]].middlePositionEnabled && (instances[inputFingerIds[fingerId]].finger2Id >= 0) ) {
							// The midpoint is the average of the two positions. For example,
							// (100,200) and (300,400) give (200,300).
							instances[inputFingerIds[fingerId]].fingerPosition = (instances[inputFingerIds[fingerId]].finger1Position + instances[inputFingerIds[fingerId]].finger2Position)*0.5f;
						} else {
							instances[inputFingerIds[fingerId]].fingerPosition = position;
						}
						
						instances[inputFingerIds[fingerId]].rebindPair();
						if (instances[inputFingerIds[fingerId]].touchPair != null) {
							instances[inputFingerIds[fingerId]].touchPair.finger1Position = instances[inputFingerIds[fingerId]].finger1Position;
							instances[inputFingerIds[fingerId]].touchPair.fingerPosition = instances[inputFingerIds[fingerId]].fingerPosition;
						}
						
					} else if (fingerId == instances[inputFingerIds[fingerId]].finger2Id) {
						instances[inputFingerIds[fingerId]].finger2Position = position;
						// Without middlePositionEnabled the second finger only updates
						// finger2Position and leaves fingerPosition alone.
						if (instances[inputFingerIds[fingerId]].middlePositionEnabled) {
							if (instances[inputFingerIds[fingerId]].fingerId >= 0) {
								instances[inputFingerIds[fingerId]].fingerPosition = (instances[inputFingerIds[fingerId]].finger1Position + instances[inputFingerIds[fingerId]].finger2Position)*0.5f;
							} else {
								instances[inputFingerIds[fingerId]].fingerPosition = position;	
							}
						}
						
						instances[inputFingerIds[fingerId]].rebindPair();
						if (instances[inputFingerIds[fingerId]].touchPair != null) {
							instances[inputFingerIds[fingerId]].touchPair.finger2Position = instances[inputFingerIds[fingerId]].finger2Position;
							instances[inputFingerIds[fingerId]].touchPair.fingerPosition = instances[inputFingerIds[fingerId]].fingerPosition;
						}
						
					}
				}
		}
		
		protected static void analyzeInputTouches_del(int fingerId) {
				debugSetLogEvent("D" + fingerId + " ");
				bool had = false;
				
				// When the primary finger lifts while a second finger is down, the second finger
				// is promoted to primary, takes over its position and keeps the instance active.
				if (fingerId == instances[inputFingerIds[fingerId]].fingerId) {
						
					if (instances[inputFingerIds[fingerId]].finger2Id < 0) {
						instances[inputFingerIds[fingerId]].isActive = false;
						instances[inputFingerIds[fingerId]].fingerId = -1;
						instances[inputFingerIds[fingerId]].finger1Id = -1;
						had = true;
					} else {
						instances[inputFingerIds[fingerId]].fingerId = instances[inputFingerIds[fingerId]].finger1Id = instances[inputFingerIds[fingerId]].finger2Id;
						instances[inputFingerIds[fingerId]].fingerPosition = instances[inputFingerIds[fingerId]].finger1Position = instances[inputFingerIds[fingerId]].finger2Position;
						instances[inputFingerIds[fingerId]].finger2Id = -1;
						instances[inputFingerIds[fingerId]].isActive = true;
						had = true;
					}
					
				} else if (fingerId == instances[inputFingerIds[fingerId]].finger2Id) {
						
					instances[inputFingerIds[fingerId]].finger2Id = -1;
					had = true;
					
				}
				
				if (had) {
						
					instances[inputFingerIds[fingerId]].rebindPair();
					// The partner gets the ids, the active flag and the primary positions, but not
					// finger2Position.
					if (instances[inputFingerIds[fingerId]].touchPair != null) {
						instances[inputFingerIds[fingerId]].touchPair.isActive = instances[inputFingerIds[fingerId]].isActive;
						instances[inputFingerIds[fingerId]].touchPair.fingerId = instances[inputFingerIds[fingerId]].fingerId;
						instances[inputFingerIds[fingerId]].touchPair.finger1Id = instances[inputFingerIds[fingerId]].finger1Id;
						instances[inputFingerIds[fingerId]].touchPair.finger2Id = instances[inputFingerIds[fingerId]].finger2Id;
						instances[inputFingerIds[fingerId]].touchPair.fingerPosition = instances[inputFingerIds[fingerId]].fingerPosition;
						instances[inputFingerIds[fingerId]].touchPair.finger1Position = instances[inputFingerIds[fingerId]].finger1Position;
					}
					
				}
				
				// The finger is always unassigned at the end, even when it matched neither slot.
				inputFingerIds[fingerId] = -1;
		}


		/// <summary>
		/// Implements GetIsActive() and returns isActive
		/// </summary>
		public bool getIsActive(string inputName) {
			return isActive;
		}

		// standard operations through GetXYX typed methods
		// GetAxis(), Getb(), Geti(), GetStr(), Get2f()
		// and extended operations
		// Get2i() Get3i() Get3f() Get4i() Get4f()
		// GetArray(), SetArray() SetAxis() Setb(), Seti(), SetStr(), Set2i(), Set2f(), Set3i(), Set3f(), Set4i(), Set4f()

		/// <summary>
		/// This interface answers Getb() calls
		/// </summary>
		public bool implementsGetb(string inputName, int attributeId) {
			return true;
		}

		/// <summary>
		/// Getb(atribute 555,556) returns true if finger1Id, finger2Id is in use, false if not.
		/// </summary>
		public bool Getb(string inputName, int attributeId) {
			switch (attributeId) {
			case 555:
				return finger1Id >= 0;
			case 556:
				return finger2Id >= 0;
			default:
				return false;
			}
		}

		/// <summary>
		/// This interface answers Geti() calls
		/// </summary>
		public bool implementsGeti(string inputName, int attributeId) {
			return true;
		}
		
		/// <summary>
		/// Geti(atribute 555,556) returns finger1Id, finger2Id.
		/// </summary>
		public int Geti(string inputName, int attributeId) {
			switch (attributeId) {
			case 555:
				return finger1Id;
			case 556:
				return finger2Id;
			default:
				return 0;
			}
		}

		/// <summary>
		/// This interface answers Get2f() calls
		/// </summary>
		public bool implementsGet2f(string inputName, int attributeId) {
			return true;
		}
		
		/// <summary>
		/// Get2f(atribute 555,556) returns finger1Position, finger2Position.
		/// </summary>
		public Vector2 Get2f(string inputName, int attributeId) {
			// A stale value triggers a refresh before reading. The cast calls the subclass
			// GetAxis, which registers the instance and polls touches.
			if (Time.time - lastTime > timeThreshold) {
				if (isGInputInterfaceMultiTouchX) {
					((GInputInterfaceMultiTouchX)this).GetAxis(inputName);
				} else if (isGInputInterfaceMultiTouchY) {
					((GInputInterfaceMultiTouchY)this).GetAxis(inputName);
				} else {
					GetAxis(inputName);
				}
			}
				
			switch (attributeId) {
			case 555:
				return finger1Position;
			case 556:
				return finger2Position;
			default:
				return Vector2.zero;
			}
		}
	}
}
