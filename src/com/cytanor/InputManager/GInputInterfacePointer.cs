/*
 * Holds the state and steps shared by the pointer-driven axis classes. A reader fills the fields
 * from a key/value config string. An activation rule queries Unity key state, a position step
 * turns a mapped pointer coordinate into an absolute, drag-relative or per-sample value, and a
 * clamp step bounds it. Each subclass sample runs shared_setActiveState, then shared_setMove while
 * it owns the press, then shared_applyClamp, and returns lastPos times lastPosMultiplier. All
 * results live in instance fields, so each sample depends on the previous one as well as on the
 * current pointer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace com.cytanor.InputManager
{
	public class GInputInterfacePointer : GInputInterfaceBase, GInputInterface
	{
		/// <summary>
		/// The subclasses use LOWEST_PRIORITY to mean that no instance owns the pointer, so any
		/// configured priority above it can claim ownership.
		/// </summary>
		protected const int LOWEST_PRIORITY = -999999999;
		protected const int HIGHEST_PRIORITY = 999999999;
				
		// Config
		protected bool isActive = false;
		/// <summary>
		/// Activation from the previous processed sample; the subclasses compare it with isActive
		/// to detect the press edge that starts a new gesture.
		/// </summary>
		protected bool wasActive = false;
		/// <summary>
		/// 0 measures from the position at press start, 1 measures the change since the previous
		/// processed sample, and 2 passes the mapped position through unchanged (see
		/// shared_setMove).
		/// </summary>
		protected int mode = 0;
		/// <summary>
		/// 0 is active while conditionEnable is held, 1 is always active and 2 toggles; any other
		/// value behaves like 0.
		/// </summary>
		protected int conditionMode = 0;
		protected bool conditionWasToggled = false;
		/// <summary>
		/// Time of the last processed sample. A toggle in shared_setActiveState pushes it
		/// conditionDelay into the future, and the subclasses' timeThreshold check turns that into
		/// a pause in updates.
		/// </summary>
		protected float lastTime = 0f;
		protected string configString = String.Empty;
		protected string conditionEnable = "mouse 0";
		protected string conditionDisable = "mouse 0";
		protected float conditionDelay = 0.3f;
		/// <summary>
		/// Position that the relative modes subtract from; it is set at press start and, in mode 1,
		/// after every sample.
		/// </summary>
		protected float lastReferencePos = 0f;
		protected float lastPos = 0f;
		protected bool zeroWhenReleased = true;
		protected float timeThreshold = 0.02f;
		/// <summary>
		/// Set false when a press starts outside the area or loses the priority contest, and also
		/// when a higher-priority instance takes over; getIsActive then reports inactive.
		/// </summary>
		protected bool startedInsideArea = true;
		protected float lastPosMultiplier = 1f;
		protected bool inputAreaMinMax = true;
		protected float inputAreaMin = 0f;
		protected float inputAreaMax = 1f;
		protected bool inputAreaMinMaxOther = true;
		protected float inputAreaMinOther = 0f;
		protected float inputAreaMaxOther = 1f;
		protected float inputDead = 0f;
		protected bool inputMinMax = true;
		protected float inputMin = -1f;
		protected float inputMax = 1f;
		protected int priority = 0;
		protected bool testIsInside = false;
		/// <summary>
		/// Result of the last area test in shared_setMove; it keeps its previous value while
		/// testIsInside is false.
		/// </summary>
		protected bool bIsInside = true;
		protected bool outputMinMax = true;
		protected float outputMin = -1f;
		protected float outputMax = 1f;
		
		public GInputInterfacePointer()
		{
		}
		
		/// <summary>
		/// Reads the settings that do not depend on the axis. Each lookup passes the current field
		/// as its fallback. The alias read later is taken last, so it wins when both are given
		/// (keyenable over key, multiplier over mult). A null string changes nothing, not even
		/// configString.
		/// </summary>
		protected void InputConfig_Pointer_Shared(string inputName, string newConfigString)
		{
			if (newConfigString != null)
			{
				configString = newConfigString;
				
				mode = GInputHelper.configGetValueInt(newConfigString, "mode", mode);
				conditionMode = GInputHelper.configGetValueInt(newConfigString, "trigger", conditionMode);
				isActive = GInputHelper.configGetValueBool(newConfigString, "enabled", isActive);
				// "key" sets only the enable key; with the defaults, enable and disable are the
				// same button.
				conditionEnable = GInputHelper.configGetValueString(newConfigString, "key", conditionEnable);
				conditionEnable = GInputHelper.configGetValueString(newConfigString, "keyenable", conditionEnable);
				conditionDisable = GInputHelper.configGetValueString(newConfigString, "keydisable", conditionDisable);
				conditionDelay = GInputHelper.configGetValueFloat(newConfigString, "keydelay", conditionDelay);
				zeroWhenReleased = GInputHelper.configGetValueBool(newConfigString, "zero", zeroWhenReleased);
				timeThreshold = GInputHelper.configGetValueFloat(newConfigString, "timethreshold", timeThreshold);
				lastPosMultiplier = GInputHelper.configGetValueFloat(newConfigString, "mult", lastPosMultiplier);
				lastPosMultiplier = GInputHelper.configGetValueFloat(newConfigString, "multiplier", lastPosMultiplier);
				priority = GInputHelper.configGetValueInt(newConfigString, "priority", priority);
				testIsInside = GInputHelper.configGetValueBool(newConfigString, "testinside", testIsInside);
				
				// Dead
				inputDead = GInputHelper.configGetValueFloat(newConfigString, "dead", inputDead);
				// "deadzone" is read after "dead", so it decides when both are present.
				inputDead = GInputHelper.configGetValueFloat(newConfigString, "deadzone", inputDead);
				
				// Input
				inputMinMax = GInputHelper.configGetValueBool(newConfigString, "clampinput", inputMinMax);
				outputMinMax = GInputHelper.configGetValueBool(newConfigString, "clampoutput", outputMinMax);
				// "clamp" is read after "clampoutput", so it decides output clamping when both
				// appear.
				outputMinMax = GInputHelper.configGetValueBool(newConfigString, "clamp", outputMinMax);
				inputMin = GInputHelper.configGetValueFloat(newConfigString, "inputmin", inputMin);
				inputMax = GInputHelper.configGetValueFloat(newConfigString, "inputmax", inputMax);
				inputMin = GInputHelper.configGetValueFloat(newConfigString, "mininput", inputMin);
				inputMax = GInputHelper.configGetValueFloat(newConfigString, "maxinput", inputMax);
				// Any explicit input bound forces input clamping on, whatever "clampinput" says.
				inputMinMax = inputMinMax || GInputHelper.configHasValue(newConfigString, "inputmin") || GInputHelper.configHasValue(newConfigString, "inputmax") || GInputHelper.configHasValue(newConfigString, "mininput") || GInputHelper.configHasValue(newConfigString, "maxinput");
				
				// Output
				outputMin = GInputHelper.configGetValueFloat(newConfigString, "outputmin", outputMin);
				outputMax = GInputHelper.configGetValueFloat(newConfigString, "outputmax", outputMax);
				outputMin = GInputHelper.configGetValueFloat(newConfigString, "minoutput", outputMin);
				outputMax = GInputHelper.configGetValueFloat(newConfigString, "maxoutput", outputMax);
				// Any explicit output bound likewise forces output clamping on.
				outputMinMax = outputMinMax || GInputHelper.configHasValue(newConfigString, "outputmin") || GInputHelper.configHasValue(newConfigString, "outputmax") || GInputHelper.configHasValue(newConfigString, "minoutput") || GInputHelper.configHasValue(newConfigString, "maxoutput");
			}
		}
		
		/// <summary>
		/// Area settings for a horizontal axis. inputAreaMin and inputAreaMax bound x as a fraction
		/// of Screen.width, and the Other fields bound y as a fraction of Screen.height. "area"
		/// sets both test flags, "areax" sets only the x flag and "areay" only the y flag. "areaxy"
		/// is read last, so it overrides them.
		/// </summary>
		protected void InputConfig_PointerX_Shared(string inputName, string newConfigString)
		{
			if (newConfigString != null)
			{
				inputAreaMinMax = GInputHelper.configGetValueBool(newConfigString, "area", inputAreaMinMax);
				inputAreaMinMaxOther = GInputHelper.configGetValueBool(newConfigString, "area", inputAreaMinMaxOther);
				inputAreaMinMax = GInputHelper.configGetValueBool(newConfigString, "areax", inputAreaMinMax);
				inputAreaMinMaxOther = GInputHelper.configGetValueBool(newConfigString, "areay", inputAreaMinMaxOther);
				inputAreaMinMax = GInputHelper.configGetValueBool(newConfigString, "areaxy", inputAreaMinMax);
				inputAreaMinMaxOther = GInputHelper.configGetValueBool(newConfigString, "areaxy", inputAreaMinMaxOther);
				// Plain min/max enable only the x test. Any x- or y-prefixed bound enables both
				// tests, so setting only ymin also turns on the x test with its current range.
				inputAreaMinMax = inputAreaMinMax || GInputHelper.configHasValue(newConfigString, "min") || GInputHelper.configHasValue(newConfigString, "max");
				inputAreaMinMax = inputAreaMinMax || GInputHelper.configHasValue(newConfigString, "xmin") || GInputHelper.configHasValue(newConfigString, "xmax") || GInputHelper.configHasValue(newConfigString, "minx") || GInputHelper.configHasValue(newConfigString, "maxx");
				inputAreaMinMax = inputAreaMinMax || GInputHelper.configHasValue(newConfigString, "ymin") || GInputHelper.configHasValue(newConfigString, "ymax") || GInputHelper.configHasValue(newConfigString, "miny") || GInputHelper.configHasValue(newConfigString, "maxy");
				inputAreaMinMaxOther = inputAreaMinMaxOther || GInputHelper.configHasValue(newConfigString, "xmin") || GInputHelper.configHasValue(newConfigString, "xmax") || GInputHelper.configHasValue(newConfigString, "minx") || GInputHelper.configHasValue(newConfigString, "maxx");
				inputAreaMinMaxOther = inputAreaMinMaxOther || GInputHelper.configHasValue(newConfigString, "ymin") || GInputHelper.configHasValue(newConfigString, "ymax") || GInputHelper.configHasValue(newConfigString, "miny") || GInputHelper.configHasValue(newConfigString, "maxy");
				// Plain min/max fill the x range, and the x-prefixed forms read afterwards take
				// precedence over them.
				inputAreaMin = GInputHelper.configGetValueFloat(newConfigString, "min", inputAreaMin);
				inputAreaMax = GInputHelper.configGetValueFloat(newConfigString, "max", inputAreaMax);
				inputAreaMin = GInputHelper.configGetValueFloat(newConfigString, "xmin", inputAreaMin);
				inputAreaMax = GInputHelper.configGetValueFloat(newConfigString, "xmax", inputAreaMax);
				inputAreaMin = GInputHelper.configGetValueFloat(newConfigString, "minx", inputAreaMin);
				inputAreaMax = GInputHelper.configGetValueFloat(newConfigString, "maxx", inputAreaMax);
				inputAreaMinOther = GInputHelper.configGetValueFloat(newConfigString, "ymin", inputAreaMinOther);
				inputAreaMaxOther = GInputHelper.configGetValueFloat(newConfigString, "ymax", inputAreaMaxOther);
				inputAreaMinOther = GInputHelper.configGetValueFloat(newConfigString, "miny", inputAreaMinOther);
				inputAreaMaxOther = GInputHelper.configGetValueFloat(newConfigString, "maxy", inputAreaMaxOther);
			}
		}
		
		/// <summary>
		/// Mirror of the horizontal reader for a vertical axis. The primary range bounds y as a
		/// fraction of Screen.height and the Other range bounds x, so "areay" and "areax" swap
		/// roles. Any prefixed bound again enables both tests.
		/// </summary>
		protected void InputConfig_PointerY_Shared(string inputName, string newConfigString)
		{
			if (newConfigString != null)
			{
				inputAreaMinMax = GInputHelper.configGetValueBool(newConfigString, "area", inputAreaMinMax);
				inputAreaMinMaxOther = GInputHelper.configGetValueBool(newConfigString, "area", inputAreaMinMaxOther);
				inputAreaMinMax = GInputHelper.configGetValueBool(newConfigString, "areay", inputAreaMinMax);
				inputAreaMinMaxOther = GInputHelper.configGetValueBool(newConfigString, "areax", inputAreaMinMaxOther);
				inputAreaMinMax = GInputHelper.configGetValueBool(newConfigString, "areaxy", inputAreaMinMax);
				inputAreaMinMaxOther = GInputHelper.configGetValueBool(newConfigString, "areaxy", inputAreaMinMaxOther);
				inputAreaMinMax = inputAreaMinMax || GInputHelper.configHasValue(newConfigString, "min") || GInputHelper.configHasValue(newConfigString, "max");
				inputAreaMinMax = inputAreaMinMax || GInputHelper.configHasValue(newConfigString, "ymin") || GInputHelper.configHasValue(newConfigString, "ymax") || GInputHelper.configHasValue(newConfigString, "miny") || GInputHelper.configHasValue(newConfigString, "maxy");
				inputAreaMinMax = inputAreaMinMax || GInputHelper.configHasValue(newConfigString, "xmin") || GInputHelper.configHasValue(newConfigString, "xmax") || GInputHelper.configHasValue(newConfigString, "minx") || GInputHelper.configHasValue(newConfigString, "maxx");
				inputAreaMinMaxOther = inputAreaMinMaxOther || GInputHelper.configHasValue(newConfigString, "ymin") || GInputHelper.configHasValue(newConfigString, "ymax") || GInputHelper.configHasValue(newConfigString, "miny") || GInputHelper.configHasValue(newConfigString, "maxy");
				inputAreaMinMaxOther = inputAreaMinMaxOther || GInputHelper.configHasValue(newConfigString, "xmin") || GInputHelper.configHasValue(newConfigString, "xmax") || GInputHelper.configHasValue(newConfigString, "minx") || GInputHelper.configHasValue(newConfigString, "maxx");
				// Here plain min/max fill the y range, and the y-prefixed forms read afterwards
				// take precedence.
				inputAreaMin = GInputHelper.configGetValueFloat(newConfigString, "min", inputAreaMin);
				inputAreaMax = GInputHelper.configGetValueFloat(newConfigString, "max", inputAreaMax);
				inputAreaMin = GInputHelper.configGetValueFloat(newConfigString, "ymin", inputAreaMin);
				inputAreaMax = GInputHelper.configGetValueFloat(newConfigString, "ymax", inputAreaMax);
				inputAreaMin = GInputHelper.configGetValueFloat(newConfigString, "miny", inputAreaMin);
				inputAreaMax = GInputHelper.configGetValueFloat(newConfigString, "maxy", inputAreaMax);
				inputAreaMinOther = GInputHelper.configGetValueFloat(newConfigString, "xmin", inputAreaMinOther);
				inputAreaMaxOther = GInputHelper.configGetValueFloat(newConfigString, "xmax", inputAreaMaxOther);
				inputAreaMinOther = GInputHelper.configGetValueFloat(newConfigString, "minx", inputAreaMinOther);
				inputAreaMaxOther = GInputHelper.configGetValueFloat(newConfigString, "maxx", inputAreaMaxOther);
			}
		}
		
		/// <summary>
		/// Sets isActive for this sample from Unity key state, according to conditionMode.
		/// </summary>
		protected void shared_setActiveState()
		{
			switch (conditionMode)
			{
				default:
				case 0: isActive = Input.GetKey(conditionEnable);
					break;
				case 1: isActive = true;
					break;
				// Toggle mode. After a flip, conditionWasToggled stays set until neither key is
				// held. With the default single button for enable and disable, one press therefore
				// flips the state once instead of on every sample.
				case 2: if (conditionWasToggled)
					{
						conditionWasToggled = Input.GetKey(conditionEnable) || Input.GetKey(conditionDisable);
					}
					else if (!isActive)
					{
						if (Input.GetKey(conditionEnable))
						{
							isActive = true;
							conditionWasToggled = true;
							// Moving lastTime ahead makes the subclasses skip updates until
							// conditionDelay plus timeThreshold has passed; with the defaults (0.3
							// + 0.02) that is about 0.32 s.
							lastTime = Time.time + conditionDelay;
						}
					}
					else
					{
						if (Input.GetKey(conditionDisable))
						{
							isActive = false;
							conditionWasToggled = true;
							lastTime = Time.time + conditionDelay;
						}
					}
					
					break;
			}
		}
		
		/// <summary>
		/// Turns the mapped value pos into lastPos. When testIsInside is set, it first stores in
		/// bIsInside whether the raw pointer lies in the configured area; that test does not change
		/// lastPos. horizontal chooses which screen axis the primary range applies to.
		/// </summary>
		protected void shared_setMove(float pos, bool horizontal)
		{
			if (testIsInside)
			{
				bIsInside = true;
				
				if (horizontal)
				{
					if (inputAreaMinMax)
					{ bIsInside = bIsInside && Input.mousePosition.x / Screen.width >= inputAreaMin && Input.mousePosition.x / Screen.width <= inputAreaMax; }
					if (inputAreaMinMaxOther)
					{ bIsInside = bIsInside && Input.mousePosition.y / Screen.height >= inputAreaMinOther && Input.mousePosition.y / Screen.height <= inputAreaMaxOther; }
				}
				else // vertical
				{
					if (inputAreaMinMax)
					{ bIsInside = bIsInside && Input.mousePosition.y / Screen.height >= inputAreaMin && Input.mousePosition.y / Screen.height <= inputAreaMax; }
					if (inputAreaMinMaxOther)
					{ bIsInside = bIsInside && Input.mousePosition.x / Screen.width >= inputAreaMinOther && Input.mousePosition.x / Screen.width <= inputAreaMaxOther; }
				}
			}
			
			// Apply Relative or Absolute Position
			if (mode == 2)
			{
				// Mode 2 is absolute: a pos of 0.5 yields 0.5.
				lastPos = pos;
			}
			else
			{
				// Modes 0 and 1 subtract the reference. In mode 0 a press at 0.2 with the pointer
				// now at 0.5 gives 0.3, measured from the press point for the whole drag.
				lastPos = pos - lastReferencePos;
			}
			
			// Mode 1 moves the reference to every sample, so a run of 0.50 then 0.55 yields 0.05.
			if (mode == 1) // always track relative
			{ lastReferencePos = pos; }
		}
		
		/// <summary>
		/// Bounds lastPos in three steps: it clamps to the input range, applies
		/// GInputHelper.sourceWithDeadZone over inputMin..inputMax with inputDead, then clamps to
		/// the output range.
		/// </summary>
		protected void shared_applyClamp()
		{
			// Clamps only when inputMinMax is set; the dead-zone step that follows runs either
			// way.
			if (inputMinMax && lastPos < inputMin)
			{
				lastPos = inputMin;
			}
			else if (inputMinMax && lastPos > inputMax)
			{
				lastPos = inputMax;
			}
			lastPos = GInputHelper.sourceWithDeadZone(lastPos, inputMin, inputMax, inputDead);
			
			// The output bounds apply to the scaled value, so the limit is divided back by the
			// multiplier. With multiplier 2, outputMax 1 and lastPos 0.8, the scaled 1.6 exceeds
			// 1, so lastPos becomes 0.5 and the caller returns 1.0.
			if (outputMinMax && lastPos * lastPosMultiplier < outputMin)
			{
				lastPos = outputMin / lastPosMultiplier;
			}
			else if (outputMinMax && lastPos * lastPosMultiplier > outputMax)
			{
				lastPos = outputMax / lastPosMultiplier;
			}
		}
		
		/// <summary>
		/// True only while the activation condition holds and this instance still owns its press.
		/// </summary>
		public bool getIsActive(string inputName)
		{
			return this.isActive && this.startedInsideArea;
		}
		
		/// <summary>
		/// Refreshed only inside shared_setMove when testIsInside is on.
		/// </summary>
		public bool isInside()
		{
			return bIsInside;
		}
	}
}
