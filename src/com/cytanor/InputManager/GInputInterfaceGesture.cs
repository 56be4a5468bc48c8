/*
 * Turns two-finger touch data from another input interface into per-call deltas. It tracks the
 * fingers' mean x (yaw), their mean y (pitch), the angle of the line between them (roll) and their
 * distance (scale). InputConfig names the source interface, which is then queried with Geti and
 * Get2f using fixed finger attribute ids. updateGesture computes one axis's delta into the shared
 * gestureAxisValue field, which GetAxis and Get4f read right after calling it. Each axis keeps its
 * own last value and validity flag, so the first sample after both fingers touch yields 0, and
 * lifting either finger invalidates all four.
 */
using UnityEngine;

namespace com.cytanor.InputManager 
{
    public class GInputInterfaceGesture : GInputInterfaceBase,GInputInterface
    {
        /// <summary>
        /// Attribute ids requested from the source device for the first and second finger; a Geti
        /// result below 0 is treated as that finger being absent.
        /// </summary>
        private const int FirstFingerTouch = 555;
        private const int SecondFingerTouch = 556;

        // configuration-based constants, variables
        protected string configString = string.Empty;
        protected int axis = 3; //0: pitch, 1: yaw, 2: roll, 3: scale
        protected int mode = 0;
        protected string source = string.Empty;

        /// <summary>
        /// Output of the most recent updateGesture call; callers read it immediately after each
        /// call.
        /// </summary>
        protected float gestureAxisValue = 0;

        /// <summary>
        /// A false flag means the next sample of that axis has no predecessor and yields a delta of
        /// 0.
        /// </summary>
        protected bool lastGestureValue_pitch_isValid = false;
        protected bool lastGestureValue_yaw_isValid = false;
        protected bool lastGestureValue_roll_isValid = false;
        protected bool lastGestureValue_scale_isValid = false;

        protected float lastGestureValue_pitch = 0f;
        protected float lastGestureValue_yaw = 0;
        protected float lastGestureValue_roll = 0;
        protected float lastGestureValue_scale = 0;

        /// <summary>
        /// Resolved from source in InputConfig, and again by updateGesture whenever its
        /// updateDevice argument is true.
        /// </summary>
        protected GInputInterface sourceDevice = null;


        // constructors
        public GInputInterfaceGesture()
        {
        }

        public bool implementsInputConfig(string inputName)
        {
            return true;
        }

        /**
         * @param inputName The interface name.
         * @param newConfigString new configuration. If 'null', the function will only return the new configuration.
         * @return returns the current configuration string.
         */
        public string InputConfig(string inputName, string newConfigString)
        {
            // save configuration:
            if (newConfigString != null)
            {
                this.configString = newConfigString;
                // Current values are passed as defaults, so they serve as fallbacks for keys that
                // are not found.
                mode = GInputHelper.configGetValueInt(newConfigString, "mode", mode);
                axis = GInputHelper.configGetValueInt(newConfigString, "axis", axis);
                source = GInputHelper.configGetValueString(newConfigString, "source", source);
                // Resolving here lets GetButton work before any GetAxis or Get4f call has
                // refreshed the device.
                sourceDevice = GInput.getInterface(this.source);
            }

            // return result:
            configString = GInputHelper.configExtract(configString, "type;mode");
            string returnValue =
                "type=gesture" +
                ";mode=" + mode;

            return GInputHelper.configMerge(returnValue, configString);
        }


        public bool implementsGetButton(string inputName)
        {
            return true;
        }

        public bool GetButton(string inputName)
        {
            // True only while both fingers report non-negative ids; false while no source device is
            // resolved.
            return (sourceDevice != null) && ((sourceDevice.Geti(source, FirstFingerTouch) >= 0) && (sourceDevice.Geti(source, SecondFingerTouch) >= 0));
        }


        public bool implementsGetAxis(string inputName)
        {
            return true;
        }
        public float GetAxis(string inputName)
        {
            // Each call stores the new last value, so a second call with unchanged touches returns
            // 0.
            updateGesture(axis, true);
            return gestureAxisValue;
        }


        public bool implementsGet4f(string inputName, int attributeId)
        {
            return true;
        }
        public Vector4 Get4f(string inputName, int attributeId)
        {
            // Only the first update refreshes the device; the others reuse it. Each component
            // moves its axis's stored last value, so calling both Get4f and GetAxis on one axis
            // splits the movement between the two callers.
            Vector4 returnValue;

            // compute deltas
            updateGesture(1, true); // yaw
            {
                returnValue.x = gestureAxisValue;
            }
            updateGesture(0, false); // pitch
            {
                returnValue.y = gestureAxisValue;
            }
            updateGesture(2, false); // roll
            {
                returnValue.z = gestureAxisValue;
            }
            updateGesture(3, false); // scale
            {
                returnValue.w = gestureAxisValue;
            }

            return returnValue;
        }


        /// <summary>
        /// Returns the direction of v in degrees within [-90, 270): for x &lt; 0, 180 is added to
        /// the arctangent, so (-1, 1) gives 135; a zero-length vector gives -90.
        /// </summary>
        protected float getAngle(Vector2 v)
        {
            if (v.x > 0)
                return Mathf.Atan(v.y / v.x) * 180.0f / Mathf.PI;
            if (v.x < 0)
                return (Mathf.PI + Mathf.Atan(v.y / v.x)) * 180.0f / Mathf.PI;
            if (v.y > 0) // x = 0
                return 90.0f;
            return -90.0f; // x = 0 and y <= 0
        }

        /// <summary>
        /// Shifts angle by whole turns until it lies within 180 degrees of reference, so roll
        /// deltas do not jump by 360 at the wrap; e.g. angle -175 against reference 170 becomes
        /// 185, a delta of 15.
        /// </summary>
        protected float closestAngle(float angle, float reference)
        {
            while (angle > reference + 180.0f)
                angle -= 360.0f;
            while (angle < reference - 180.0f)
                angle += 360.0f;
            return angle;
        }

        protected void updateGesture(int axis, bool updateDevice)
        {
            // With no source name configured, the method returns without changing any state, so
            // gestureAxisValue keeps its previous value.
            if (source != null)
                if (source.Length > 0)
                {
                    if (updateDevice)
                    {
                        this.sourceDevice = GInput.getInterface(this.source);
                    }

                    if (this.sourceDevice != null)
                    {
                        if ((sourceDevice.Geti(source, FirstFingerTouch) >= 0) && (sourceDevice.Geti(source, SecondFingerTouch) >= 0))
                        {
                            Vector2 finger1 = sourceDevice.Get2f(source, FirstFingerTouch);
                            Vector2 finger2 = sourceDevice.Get2f(source, SecondFingerTouch);
                            // The axis parameter, not the field of the same name, selects the
                            // case.
                            switch (axis)
                            {
                                case 3: // scale
                                    // Scale is the distance between the fingers, so its delta is
                                    // positive while they spread apart.
                                    float scale = (finger1 - finger2).magnitude;
                                    if (lastGestureValue_scale_isValid)
                                        gestureAxisValue = scale - lastGestureValue_scale;
                                    else
                                        gestureAxisValue = 0;
                                    lastGestureValue_scale = scale;
                                    lastGestureValue_scale_isValid = true;
                                    break;
                                case 2: // roll
                                    // The new angle is unwrapped against the last roll before the
                                    // delta is taken.
                                    float roll = closestAngle(getAngle(finger1 - finger2), lastGestureValue_roll);
                                    if (lastGestureValue_roll_isValid)
                                        gestureAxisValue = roll - lastGestureValue_roll;
                                    else
                                        gestureAxisValue = 0;
                                    lastGestureValue_roll = roll;
                                    lastGestureValue_roll_isValid = true;
                                    break;
                                case 1: // yaw
                                    float yaw = (finger1.x + finger2.x) * 0.5f;
                                    if (lastGestureValue_yaw_isValid)
                                        gestureAxisValue = yaw - lastGestureValue_yaw;
                                    else
                                        gestureAxisValue = 0;
                                    lastGestureValue_yaw = yaw;
                                    lastGestureValue_yaw_isValid = true;
                                    break;
                                case 0: // pitch
                                    float pitch = (finger1.y + finger2.y) * 0.5f;
                                    if (lastGestureValue_pitch_isValid)
                                        gestureAxisValue = pitch - lastGestureValue_pitch;
                                    else
                                        gestureAxisValue = 0;
                                    lastGestureValue_pitch = pitch;
                                    lastGestureValue_pitch_isValid = true;
                                    break;
                            }
                        }
                        else // no gesture touches
                        { 
                            // Releasing either finger invalidates every axis, so the next
                            // two-finger contact starts all deltas at 0.
                            lastGestureValue_pitch_isValid = false;
                            lastGestureValue_yaw_isValid = false;
                            lastGestureValue_roll_isValid = false;
                            lastGestureValue_scale_isValid = false;
                            gestureAxisValue = 0;
                        }
                    }
                    else // sourceDevice == null
                        gestureAxisValue = 0;
                }
        }
    }
}
