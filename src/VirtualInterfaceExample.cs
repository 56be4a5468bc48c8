using UnityEngine;
using com.cytanor.InputManager;


/// <summary>
/// Sample virtual device: GetAxis gives a time-based on/off value, and config keys user1 and user2
/// are read from config strings.
/// </summary>
public class VirtualInterfaceExample: GInputInterfaceBase,GInputInterface
{
	#region createConfig
	
	// The variables are used in InputConfig. 
	// InputConfig should take user configurations from configString.
	// The configurations can be obtained using:

	// GInputHelper.configGetValueInt - to return integers. 
	// GInputHelper.configGetValueNonNegativeInt - to return integer value that's always non-negative. 
	// GInputHelper.configGetValueBool - to return boolean value.
	// GInputHelper.configGetValueFloat - to return float value.
	// GInputHelper.configGetValueString - to return string value.

	// See VirtualInterfaceExampleLogger.cs for more info
	private string configString = "user1=value1;user2=2"; 
	private string uservariable1="value1";
	private int uservariable2=2;

	/* 
	 * 
	 * implementsInputConfig tells Axis Input that the 
	 * virtual device may override default configString
	 * 
	 * 
	 * returning TRUE = the virtual device supports
	 * 					the InputConfig
	 * 
	 * returning FALSE = the virtual device uses 
	 * 					default configuration, InputConfig
	 * 					will never change the configuration of 
	 * 					this virtual device
	 */
	#region implementsConfig
	
	public bool  implementsInputConfig(string inputName) {
		// True for every inputName, so InputConfig is used for every axis of this device.
		return true;
	}
	
	// InputConfig should return the variable holding
	// all the configuration strings, and override
	// default values.
	// 
	public string  InputConfig(string inputName, string newConfigString) {
		
		if (newConfigString!=null)
		{			
// changing variables
			uservariable1 = GInputHelper.configGetValueString(newConfigString,"user1",uservariable1);
			// The current value is passed as default, so a key missing from newConfigString keeps
			// its value. A null string changes nothing and just returns the stored one.
			uservariable2 = GInputHelper.configGetValueInt(newConfigString,"user2",uservariable2);

// Saving to configString
			configString = newConfigString;
		}

	// Returning full config string
		return configString;
	}
	#endregion

	#endregion

	/* 
	 * 
	 * implementsGetAxis tells Axis Input that the 
	 * virtual device implements GetAxis function
	 * 
	 * 
	 * returning TRUE 	= the virtual device supports
	 * 					the GetAxis, GetButton
	 * 
	 * returning FALSE = the virtual device does not 
	 * 					implement the GetAxis function, 
	 * 					but another, for example, Get.
	 * 
	 */
	#region implementsGetAxis
	// Kind of obvious - virtual device must 
	// support the return of a value
	// when GetAxis call was triggered
	public bool  implementsGetAxis(string inputName) {
		// True for every inputName, so GetAxis below serves every axis of this device.
		return true;
	}
	#endregion

	#region GetAxis
	/// <summary>
	/// inputName is ignored, so every axis on this device reads the same. The fraction of
	/// Time.time/5 cycles every 5 s: 1 for the first 2.5 s and 0 for the rest, e.g. Time.time 3.0
	/// -&gt; 0.6 -&gt; 0.
	/// </summary>
	public float  GetAxis(string inputName) {
		
		float returnValue;
		
		// Add your device-specific code here
		
		float dontCare = Time.time/5.0f;
		
		// if implementsGetAxis returned true, then there 
		// was a call to GetAxis upstream
		if (dontCare-Mathf.Floor(dontCare)>0.5f)    
			returnValue = 0;// Default return 0 (no key pressed!)
		else
			returnValue = 1;
		
		return returnValue;
	}
	#endregion

	#region Get
	/* 
	 *
	 * Implementing other virtual functions 
	 * is not so different either. Please refer 
	 * to com.cytanor.InputManager.GInputInterface
	 * and implement signatures that return
	 * true on "implementsGet".
	 *
	 */


	#endregion

}
