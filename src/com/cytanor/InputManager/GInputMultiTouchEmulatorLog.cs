using UnityEngine;



namespace com.cytanor.InputManager
{
	/// <summary>
	/// Draws a log of the touches in the input manager on the attached gameobject as GUIText.
	/// </summary>
	public class GInputMultiTouchEmulatorLog : MonoBehaviour
	{



		/// <summary>
		/// Should the multi-touch emulator be used instead of the Unity Input-class?
		/// </summary>
	 public bool       useEmulator        = true;

		/// <summary>
		/// Should the gameobject be placed at the very left top corner?
		/// </summary>
	 public bool       placeAtLeftTopCorner   = true;



		public GInputMultiTouchEmulatorLog()
		{
		}



		// Use this for initialization
		void Start()
		{
			// The GUIText is added here only if missing, so Update can read it back every frame; a
			// GUIText already on the object is reused, not duplicated.
			if (!gameObject.GetComponent("GUIText"))
				gameObject.AddComponent<GUIText>();
		}



		// Update is called once per frame
		void Update()
		{
			// The text is rebuilt from scratch each frame, so it shows only the touches of the
			// current frame.
			string str = string.Empty;

			if (useEmulator)
			{
				str = str + "Multi-Touch Enabled: " + GInputMultiTouchEmulator.multiTouchEnabled + ", Touch Count: " + GInputMultiTouchEmulator.touchCount + "\n";

				if (GInputMultiTouchEmulator.touchCount == 0)
					str = str + "(no touches in list)\n";

				for (int i = 0; i < GInputMultiTouchEmulator.touchCount; i++)
				{
					GInputMultiTouchEmulatorTouch touch = GInputMultiTouchEmulator.GetTouch(i);

					// The phase is printed by its enum name, for example "Began" rather than 0.
					str = str + "Touch #" + i + ": id: " + touch.fingerId + ", phase: " + System.Enum.GetName(typeof(TouchPhase), touch.phase)
						+ ", position: " + touch.position + ", tapCount: " + touch.tapCount + ", deltaPosition: " + touch.deltaPosition + ", deltaTime: " + touch.deltaTime + "\n";
				}

				// A trailing blank line separates this log from any text after it.
				str = str + "\n";
			}
			else
			{
				str = str + "Multi-Touch Enabled: " + Input.multiTouchEnabled + ", Touch Count: " + Input.touchCount + "\n";

				if (Input.touchCount == 0)
					str = str + "(no touches in list)\n";

				for (int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);

					str = str + "Touch #" + i + ": id: " + touch.fingerId + ", phase: " + System.Enum.GetName(typeof(TouchPhase), touch.phase)
						+ ", position: " + touch.position + ", tapCount: " + touch.tapCount + ", deltaPosition: " + touch.deltaPosition + ", deltaTime: " + touch.deltaTime + "\n";
				}

				str = str + "\n";
			}

			gameObject.GetComponent<GUIText>().text = str;

			// GUIText positions in viewport space, where (0, 1) is the top-left of the screen; it
			// is reset every frame, so any move made elsewhere is overwritten.
			if (placeAtLeftTopCorner)
				gameObject.transform.position = new Vector3(0.0f, 1.0f, 0.0f);
		}
	}



}
