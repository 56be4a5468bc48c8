/*
 * Horizontal pointer axis. It maps the pointer's x across Screen.width onto inputMin..inputMax and
 * runs the shared move and clamp steps. Static fields are shared by every instance of this class
 * but not with the vertical class. They number the instances and record which one owns the current
 * press: setBegin hands ownership out by priority on each press edge, and setEnd gives it back.
 * GetAxis is throttled by timeThreshold and returns the cached scaled value between updates.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.cytanor.InputManager
{
	public class GInputInterfacePointerX : GInputInterfacePointer, GInputInterface
	{
		/// <summary>
		/// Ids come from this counter and start at 0; the array holds maxInstances slots.
		/// </summary>
		protected static int instancesCount = -1;
		protected static int maxInstances = 50;
		protected static int activeId = -1;
		protected static int activeIdPriority = LOWEST_PRIORITY;
		protected static GInputInterfacePointerX[] instances;
		protected int id = -1;
		
		private bool registerInstance(string inputName)
		{
			// Registration happens once, on the first processed GetAxis call; ids of 50 and above
			// are assigned but get no slot.
			if (id >= 0)
			{ return false; }
			if (instances == null)
			{ instances = new GInputInterfacePointerX[maxInstances]; }
			id = ++instancesCount;
			if (id < maxInstances)
			{ instances[id] = this; }
			else
			{ return false; } // not enough slots to store additional instance
			return true;
		}
		
		public bool implementsInputConfig(string inputName)
		{
			return true;
		}
		
		/// <summary>
		/// Applies a non-null config through the shared and horizontal readers. It then returns
		/// configMerge of a fixed type plus the current mode with the stored string after
		/// configExtract; a null argument only rebuilds that result.
		/// </summary>
		public string InputConfig(string inputName, string newConfigString)
		{
			if (newConfigString != null)
			{
				InputConfig_Pointer_Shared(inputName, newConfigString);
				InputConfig_PointerX_Shared(inputName, newConfigString);
			}
			
			configString = GInputHelper.configExtract(configString, "type;mode");
			
			string tempConfigString;
			tempConfigString = "type=pointerx;mode="+mode;
			
			return GInputHelper.configMerge(tempConfigString, configString);
		}
		
		public bool implementsGetAxis(string inputName)
		{
			return true;
		}
		
		public float GetAxis(string inputName)
		{
			// Samples within timeThreshold (default 0.02 s) of the last processed one return the
			// cached value without reading input.
			if (Time.time - lastTime > timeThreshold)
			{ lastTime = Time.time; }
			else
			{ return lastPos*lastPosMultiplier; }
			
			registerInstance(inputName);
			
			shared_setActiveState();
			
			if (isActive)
			{
				// With the default range -1..1 and Screen.width 1000, x = 750 maps to -1 + 2 *
				// 0.75 = 0.5.
				float inputPos = inputMin+(inputMax-inputMin)*Input.mousePosition.x/Screen.width;
				if (!wasActive)
				{ setBegin(inputPos, true); }
				if (startedInsideArea)
				{ shared_setMove(inputPos, true); }
				else
				{ setEnd(); }
				// This also runs after setEnd, so a press that lost at its start stays inactive
				// until release instead of retrying every sample.
				wasActive = true;
			}
			else
			{
				setEnd();
			}
			
			shared_applyClamp();
			return lastPos*lastPosMultiplier;
		}
		
		/// <summary>
		/// Stores the reference, tests the area, then claims ownership only with a strictly greater
		/// priority. An owner at 0 keeps the pointer against a new press at 0; a press at 5 takes
		/// over and clears the old owner's startedInsideArea.
		/// </summary>
		protected void setBegin(float pos, bool horizontal)
		{
			lastReferencePos = pos;
			
			startedInsideArea = true;
			if (horizontal)
			{
				if (inputAreaMinMax)
				{ startedInsideArea = startedInsideArea && Input.mousePosition.x / Screen.width >= inputAreaMin && Input.mousePosition.x / Screen.width <= inputAreaMax; }
				if (inputAreaMinMaxOther)
				{ startedInsideArea = startedInsideArea && Input.mousePosition.y / Screen.height >= inputAreaMinOther && Input.mousePosition.y / Screen.height <= inputAreaMaxOther; }
			}
			else // vertical
			{
				if (inputAreaMinMax)
				{ startedInsideArea = startedInsideArea && Input.mousePosition.y / Screen.height >= inputAreaMin && Input.mousePosition.y / Screen.height <= inputAreaMax; }
				if (inputAreaMinMaxOther)
				{ startedInsideArea = startedInsideArea && Input.mousePosition.x / Screen.width >= inputAreaMinOther && Input.mousePosition.x / Screen.width <= inputAreaMaxOther; }
			}
			
			if (startedInsideArea)
			{
				if (priority > activeIdPriority)
				{
					if (instances != null && activeId >= 0 && activeId < maxInstances && instances[activeId] != null)
					{
						instances[activeId].startedInsideArea = false; // kill previous active instance
					}
					
					activeIdPriority = priority;
					activeId = id;
				}
				else
				{
					startedInsideArea = false;
				}
			}
		}
		
		/// <summary>
		/// Zeroes the output when zeroWhenReleased is set, clears wasActive, and releases ownership
		/// only if this instance holds it.
		/// </summary>
		protected void setEnd()
		{
			if (zeroWhenReleased)
			{ lastPos = 0; }
			wasActive = false;
			if (activeId == id)
			{
				activeId = -1;
				activeIdPriority = LOWEST_PRIORITY;
			}
		}
	}
}
