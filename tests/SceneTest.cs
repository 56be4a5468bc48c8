using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using com.cytanor.InputManager;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: puts the static state of the program, the engine stand-in and the host
/// back as it was before the first test, and captures what the run prints.
/// </summary>
public abstract class SceneTest : IDisposable
{
	private static List<KeyValuePair<FieldInfo, object>> initial;
	private StringWriter output = new StringWriter();
	private TextWriter console = Console.Out;

	protected SceneTest()
	{
		if (initial == null)
		{
			initial = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Assembly assembly in new[] { typeof(GInput).Assembly, typeof(GameObject).Assembly, typeof(Host).Assembly })
			{
				foreach (Type type in assembly.GetTypes())
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsLiteral && !field.IsInitOnly && !type.ContainsGenericParameters)
						{ initial.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null))); }
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in initial)
		{
			bool collection = field.Value is IEnumerable && !(field.Value is Array) && !(field.Value is string);
			field.Key.SetValue(null, collection ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
		}
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	/// <summary>
	/// What the run printed so far.
	/// </summary>
	protected string Printed
	{
		get { return output.ToString(); }
	}

	protected int Count(string text)
	{
		return Regex.Matches(Printed, Regex.Escape(text)).Count;
	}

	protected static GameObject Find(string name)
	{
		return GameObject.scene.Find(o => o.name == name);
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{ Host.Frame(); }
	}

	/// <summary>
	/// Holds a key or a button for a frame, then lets it go for a frame.
	/// </summary>
	protected static void Press(string key)
	{
		Input.Hold(key, true);
		Frames(1);
		Input.Hold(key, false);
		Frames(1);
	}

	/// <summary>
	/// The collider of an object tagged as given, for OnTriggerEnter.
	/// </summary>
	protected static Collider Contact(string tag)
	{
		GameObject other = new GameObject("contact");
		other.tag = tag;
		return other.AddComponent<Collider>();
	}

	protected static GInputManager Manager(params string[] entries)
	{
		List<GInputManager.GInputManagerArrayElement> elements = new List<GInputManager.GInputManagerArrayElement>();
		for (int i = 0; i < entries.Length; i += 3)
		{
			GInputManager.GInputManagerArrayElement element = new GInputManager.GInputManagerArrayElement();
			element.interfaceName = entries[i];
			element.interfaceType = (GInputManager.GInputManagerTypeOfArrayElement)Enum.Parse(typeof(GInputManager.GInputManagerTypeOfArrayElement), entries[i + 1]);
			element.interfaceConfigString = entries[i + 2];
			elements.Add(element);
		}
		GInputManager manager = new GameObject("manager").AddComponent<GInputManager>();
		manager.registeredInterfaces = elements.ToArray();
		return manager;
	}

	/// <summary>
	/// Reads an axis after time moved on, as the interfaces sample at most once per short lapse.
	/// </summary>
	protected static float Later(string axis)
	{
		Time.Advance();
		return GInput.GetAxis(axis);
	}
}

/// <summary>
/// An interface of a test's own: answers GetAxis with a value it is given, keeps its config and
/// counts the calls and the configs written to it.
/// </summary>
public class Probe : GInputInterfaceBase, GInputInterface
{
	public float value;
	public int calls;
	public int configs;
	public string config = string.Empty;

	public bool implementsInputConfig(string inputName)
	{
		return true;
	}

	public string InputConfig(string inputName, string newConfigString)
	{
		if (newConfigString != null)
		{
			configs++;
			config = newConfigString;
		}
		return config;
	}

	public bool implementsGetAxis(string inputName)
	{
		return true;
	}

	public float GetAxis(string inputName)
	{
		calls++;
		return value;
	}
}
