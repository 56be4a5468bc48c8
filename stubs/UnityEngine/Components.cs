// Stand-in for the engine's components. It is not the engine: nothing is drawn, simulated or
// played; what the engine would show is printed, one line each, naming the object.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
	}

	/// <summary>
	/// Mass 1 and no gravity; the host moves the body by velocity x deltaTime each frame.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic)
			{ velocity = velocity + force * Time.deltaTime; }
		}
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
			Console.WriteLine("[" + gameObject.name + "] animator trigger " + name);
		}
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
			Console.WriteLine("[" + gameObject.name + "] sound played");
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first active camera of the scene.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject gameObject in GameObject.scene)
				{
					if (gameObject.activeInHierarchy && gameObject.GetComponent<Camera>() != null)
					{ return gameObject.GetComponent<Camera>(); }
				}
				return null;
			}
		}

		/// <summary>
		/// A plain mapping: world x and y are taken as pixels.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}

	public class Renderer : Component
	{
		public Bounds bounds;
	}

	public class GUIText : Behaviour
	{
		private string shown;

		public string text
		{
			get { return shown; }
			set
			{
				if (value != shown)
				{ Console.WriteLine("[" + gameObject.name + "] text: " + (value ?? string.Empty).TrimEnd('\n').Replace("\n", " | ")); }
				shown = value;
			}
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;

		/// <summary>
		/// The pixel inset moved by the object's position (a screen fraction) x the screen size.
		/// </summary>
		public Rect GetScreenRect()
		{
			return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}
}
