/*
 * Reads the device's acceleration x through the axis handling shared with
 * GInputInterfaceAcceleration, and reports its config with type=accelx and the current mode in
 * front.
 */
using UnityEngine;

namespace com.cytanor.InputManager
{
	/// <summary>
	/// Accelerometer axis over the device's acceleration x.
	/// </summary>
	public class GInputInterfaceAccelerationX : GInputInterfaceAcceleration, GInputInterface
	{
		public bool implementsInputConfig(string inputName)
		{
			// Answers for every input name; the name is never consulted.
			return true;
		}

		public string InputConfig(string inputName, string newConfigString)
		{
			InputConfig_Acceleration_Shared(inputName, newConfigString);

			configString = GInputHelper.configExtract(configString, "type;mode");

			return GInputHelper.configMerge("type=accelx;mode=" + mode, configString);
		}

		public bool implementsGetAxis(string inputName)
		{
			return true;
		}

		public float GetAxis(string inputName)
		{
			return shared_getAxis(Input.acceleration.x);
		}
	}
}
