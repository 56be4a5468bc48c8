using UnityEngine;

namespace com.cytanor.InputManager
{
	/// <summary>
	/// The menu state that the examples and lockCursorManager read. As a component, escape opens
	/// and closes the menu.
	/// </summary>
	public class GInputMenu : MonoBehaviour
	{
		public static bool menuOpened = false;

		public static bool allowLockMouse = true;

		/// <summary>
		/// Set when escape closed the menu; lockCursorManager clears it on the next click.
		/// </summary>
		public static bool menuClosedByKey = false;

		void Update()
		{
			if (Input.GetKeyDown("escape"))
			{
				menuOpened = !menuOpened;

				if (!menuOpened)
				{
					menuClosedByKey = true;
				}
			}
		}
	}
}
