using UnityEngine;

namespace com.cytanor.InputManager
{
	/// <summary>
	/// Shared code of the accelerometer axes: a reading is measured against a window [center -
	/// range, center + range] and returned as (reading - center) / range, held within -1..1.
	/// </summary>
	public class GInputInterfaceAcceleration : GInputInterfaceBase, GInputInterface
	{
		protected string configString = string.Empty;
		/// <summary>
		/// 0: the window follows a reading that leaves it, so that the reading sits on its edge.
		/// 1: the center moves toward that position through a low-pass filter. 2: the center stays.
		/// </summary>
		protected int mode = 0;
		protected float range = 0.5f;
		protected float filter = 0.1f;
		protected float center = 0f;

		protected void InputConfig_Acceleration_Shared(string inputName, string newConfigString)
		{
			if (newConfigString != null)
			{
				configString = newConfigString;

				mode = GInputHelper.configGetValueInt(newConfigString, "mode", mode);
				range = GInputHelper.configGetValueFloat(newConfigString, "range", range);
				filter = GInputHelper.configGetValueFloat(newConfigString, "filter", filter);
				center = GInputHelper.configGetValueFloat(newConfigString, "center", center);
			}
		}

		protected float shared_getAxis(float reading)
		{
			// The center that would put the reading on the window's edge, or the current one
			// while the reading is inside.
			float target = center;

			if (reading > center + range)
			{
				target = reading - range;
			}
			else if (reading < center - range)
			{
				target = reading + range;
			}

			if (mode == 0)
			{
				center = target;
			}
			else if (mode == 1)
			{
				center += filter * (target - center);
			}

			return Mathf.Clamp((reading - center) / range, -1f, 1f);
		}
	}
}
