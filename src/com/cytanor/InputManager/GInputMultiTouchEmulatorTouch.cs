using UnityEngine;



namespace com.cytanor.InputManager
{
	/// <summary>
	/// Holds the data of a single emulated touch.
	/// </summary>
	public class GInputMultiTouchEmulatorTouch : Object
	{
		/// <summary>
		/// These fields use the same names as UnityEngine.Touch, so the log prints both sources
		/// with the same line format.
		/// </summary>
		public int       fingerId;
		public Vector2   position;
		public Vector2   deltaPosition;
		public float     deltaTime;
		public int       tapCount;
		public TouchPhase   phase;



		public GInputMultiTouchEmulatorTouch()
		{
		}
	}



}
