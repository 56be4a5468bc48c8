using UnityEngine;

namespace com.cytanor.InputManager {
	/// <summary>
	/// InputInterface for Touch Y by pixels. Provides up to two points of contact, can fall back to internal touch emulation for development simulation.
	/// </summary>
	public class GInputInterfaceMultiTouchY : GInputInterfaceMultiTouch, GInputInterface {

		/// <summary>
		/// Must return true if the input interface is able to answer to InputConfig() type calls
		/// This interface answers
		/// </summary>
		public bool implementsInputConfig(string inputName)
		{
			// Marks the instance as the Y variant so Get2f uses this class's GetAxis.
			isGInputInterfaceMultiTouchY = true;
			return true;
		}
		
		/// <summary>
		/// Do not use directly, use GInput.setInputConfig(inputName, config) or GIinput.getInputConfig(inputName)
		/// Standard config management function, if receives a non null newConfigString sets it as config. If nulla returns the current config.
		/// Merge multiple configs breakable by ";" using an unique convention for concatenation: ((previous config) concat (new config)).
		/// every config setting is a pair of keyName=keyValue breakable by another ";". Keys are unique per calls in new config.
		/// Config(...,"all") will return all the current config, Config(...,null) return the subset of standard keys (type,mode,enabled)
		/// Denied keys as "bypassMode" are filtered to reply interface. Am implementation can return a modified version from requested newConfigString (usefull to change some settings without the instance).
		/// </summary>
		public string InputConfig(string inputName, string newConfigString)
		{
			isGInputInterfaceMultiTouchY = true;
			
			if (newConfigString != null) {

				InputConfig_Pointer_Shared(inputName, newConfigString);
				InputConfig_PointerY_Shared(inputName, newConfigString);
				InputConfig_MultiTouch_Shared(inputName, newConfigString);
				InputConfig_MultiTouchY_Shared(inputName, newConfigString);

			}
			
			// The stored type and mode are dropped and the fixed ones merged in front; the other
			// keys, enabled among them, are kept.
			configString = GInputHelper.configExtract(configString, "type;mode");
			string addConfigString = "type=touchy"+";mode="+mode;
			return GInputHelper.configMerge(addConfigString, configString);
		}
		
		/// <summary>
		/// Must return true is the input interface is able to answer to GetAxis() type calls
		/// This interface answers, implements as float range from inputMin to inputMax. Attributes for choosing the axis besides method.
		/// </summary>
		public bool implementsGetAxis(string inputName)
		{
			isGInputInterfaceMultiTouchY = true;
			return true;
		}
		
		/// <summary>
		/// The GetAxis() implementation returns the GInput current value for that axis, if it is its only type.
		/// Otherwise, you can implement in the same class a subset of standar operations with separated methods as GetiAgainstAxis(), Get2fAgainstAxis(), etc.
		/// </summary>
		public float GetAxis(string inputName)	
		{
			isGInputInterfaceMultiTouchY = true;

			// Polls closer together than timeThreshold return the cached value without sampling
			// touches.
			if (Time.time - lastTime > timeThreshold) {
				lastTime = Time.time;
				
			} else {
				return lastPos * lastPosMultiplier;
			}
			
			// Registers as vertical, so isPositionInside tests inputAreaMin/Max against y and the
			// other bounds against x.
			this.registerInstance(inputName, false);
			GInputInterfaceMultiTouch.analyzeInputTouches();
			
			if (isActive)  {
				
				// Unity screen y grows upward, so a finger at the bottom gives inputMin, e.g.
				// y=1440 of 1920 with a range of 0..1 gives 0.75.
				float moveValue = inputMin + (inputMax - inputMin) * fingerPosition.y/Screen.height;

				// The first active poll after a release stores the reference position before any
				// movement is applied.
				if (!wasActive) {
					this.setBegin(moveValue, false);
				}
				
				if (startedInsideArea) {
					this.shared_setMove(moveValue, false);
				} else {
					this.setEnd();
				}
				wasActive = true;
			} else {
				this.setEnd();
			}
			
			// The clamp is applied on both the active and the released path.
			this.shared_applyClamp();
			
			return lastPos * lastPosMultiplier;
		}
		

		/// <sumary>
		/// Reset actual touch conditions for new introductions, after release or at start
		/// </sumary>
		protected void setBegin(float pos, bool horizontal) {
			// touchDown
			
			lastReferencePos = pos;
			// setBegin always sets this flag, so the setEnd branch in GetAxis is only reached if
			// base code clears it.
			startedInsideArea = true;
		}
		
		protected void setEnd() {
			// touchUp
			
			if (zeroWhenReleased) {
				// Without zeroWhenReleased the last value is held after the finger lifts.
				lastPos = 0;
			}
			wasActive = false;
		}
		
	}
}
