// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform). It is not the engine: it keeps one scene list and
// delivers messages by name so that a host program can drive the project's scripts.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// A missing object reads as false, as in <c>if (!gameObject.GetComponent("GUIText"))</c>.
		/// </summary>
		public static implicit operator bool(Object exists)
		{
			return (object)exists != null;
		}

		/// <summary>
		/// Clones the original's GameObject with all its components into the scene and returns the
		/// copy of the same kind.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Component component = original as Component;
			GameObject copy = (component != null) ? component.gameObject.Clone() : ((GameObject)original).Clone();
			copy.name += "(Clone)";
			return (component != null) ? copy.components[component.gameObject.components.IndexOf(component)] : copy;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		/// <summary>
		/// Active objects and components of the scene, in an array of the asked type.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject gameObject in GameObject.scene)
			{
				if (!gameObject.activeInHierarchy)
				{ continue; }
				if (type.IsInstanceOfType(gameObject))
				{ found.Add(gameObject); }
				foreach (Component component in gameObject.components)
				{
					if (type.IsInstanceOfType(component))
					{ found.Add(component); }
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{ result.SetValue(found[i], i); }
			return (Object[])result;
		}
	}

	public class GameObject : Object
	{
		/// <summary>
		/// The scene: every GameObject made belongs to it.
		/// </summary>
		public static List<GameObject> scene = new List<GameObject>();

		public string name;
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
				{ return (T)(object)component; }
			}
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component component in components)
			{
				if (component.GetType().Name == type)
				{ return component; }
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public void SendMessage(string methodName)
		{
			Deliver(methodName, new object[0]);
		}

		public void SendMessage(string methodName, object value)
		{
			Deliver(methodName, new object[] { value });
		}

		/// <summary>
		/// Calls the method, public or not, on each component that has it. Every component is
		/// reached; the first exception a script threw is thrown again afterwards.
		/// </summary>
		private void Deliver(string methodName, object[] args)
		{
			ExceptionDispatchInfo failure = null;
			foreach (Component component in components.ToArray())
			{
				for (Type type = component.GetType(); type != null; type = type.BaseType)
				{
					MethodInfo method = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == methodName && m.GetParameters().Length == args.Length);
					if (method == null)
					{ continue; }
					try
					{
						method.Invoke(component, args);
					}
					catch (TargetInvocationException e)
					{
						if (failure == null)
						{ failure = ExceptionDispatchInfo.Capture(e.InnerException); }
					}
					break;
				}
			}
			if (failure != null)
			{ failure.Throw(); }
		}

		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.active = active;
			copy.components.Clear();
			foreach (Component component in components)
			{
				Component clone = component.CloneInto(copy);
				copy.components.Add(clone);
				if (clone is Transform)
				{ copy.transform = (Transform)clone; }
			}
			copy.transform.CloneAtRoot(transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal Component CloneInto(GameObject owner)
		{
			Component clone = (Component)MemberwiseClone();
			clone.gameObject = owner;
			return clone;
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>
	/// Position and rotation are kept relative to the parent: rotation = parent's rotation x
	/// localRotation.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		private Transform parentTransform;
		private List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{ parentTransform.children.Remove(this); }
				parentTransform = value;
				if (value != null)
				{ value.children.Add(this); }
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// A clone stands at the root of the scene where its original stood, without children.
		/// </summary>
		internal void CloneAtRoot(Transform original)
		{
			children = new List<Transform>();
			parentTransform = null;
			localPosition = original.position;
			localRotation = original.rotation;
		}
	}
}
