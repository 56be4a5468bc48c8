// The example host: plays the engine's part. It builds a scene in code, reads device input and
// commands from standard input, and runs the scripts frame by frame through the engine stand-in
// in stubs/UnityEngine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using com.cytanor.InputManager;

public class Host
{
	/// <summary>
	/// Objects that have already had Awake and Start; each joins before its Awake, so it is never
	/// awoken twice, and one activated later is picked up by the next Frame.
	/// </summary>
	private static HashSet<GameObject> started = new HashSet<GameObject>();
	/// <summary>
	/// Set by the Application.quitting handler; it ends the command loop and any frames still left
	/// in a step command.
	/// </summary>
	private static bool quit;
	/// <summary>
	/// Set when a command throws and turns the exit code into 1; script exceptions caught in Send
	/// leave it unset.
	/// </summary>
	private static bool failed;

	public static int Main(string[] args)
	{
		// --editor counts only after the scene name, since index 0 is the scene itself; an unknown
		// scene makes Build return false, so the host prints its usage and exits with 2.
		if (args.Length < 1 || !Scenes.Build(args[0], Array.IndexOf(args, "--editor") > 0))
		{
			Console.WriteLine("usage: SCENE [--editor] < SCRIPT, with SCENE one of: " + string.Join(", ", Scenes.names));
			return 2;
		}
		Application.quitting += () => quit = true;
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length > 0 && !line.StartsWith("#"))
			{ Run(line); }
		}
		return failed ? 1 : 0;
	}

	/// <summary>
	/// One frame: Awake and Start for objects not yet started, Update on every active object,
	/// rigidbodies move by velocity x deltaTime, then time advances.
	/// </summary>
	public static void Frame()
	{
		// The list is taken before any Awake runs, so objects created during Awake or Start wait
		// for the next frame, and all Awakes finish before the first Start.
		List<GameObject> fresh = GameObject.scene.FindAll(o => o.activeInHierarchy && !started.Contains(o));
		foreach (GameObject o in fresh)
		{
			started.Add(o);
			Send(o, "Awake", null);
		}
		foreach (GameObject o in fresh)
		{ Send(o, "Start", null); }
		// A snapshot, so Update may create objects such as clones without breaking the loop; the
		// new ones are awoken and updated next frame.
		foreach (GameObject o in GameObject.scene.ToArray())
		{
			if (o.activeInHierarchy)
			{ Send(o, "Update", null); }
		}
		foreach (GameObject o in GameObject.scene)
		{
			Rigidbody body = o.GetComponent<Rigidbody>();
			if (o.activeInHierarchy && body != null && !body.isKinematic)
			{ o.transform.position = o.transform.position + body.velocity * Time.deltaTime; }
		}
		Time.Advance();
	}

	/// <summary>
	/// A script's exception is printed and the run goes on, as the engine does.
	/// </summary>
	private static void Send(GameObject o, string message, object value)
	{
		try
		{
			// A null value picks the no-argument SendMessage, so a message cannot be sent with
			// null as its argument.
			if (value == null)
			{ o.SendMessage(message); }
			else
			{ o.SendMessage(message, value); }
		}
		catch (Exception e)
		{
			Console.WriteLine("[" + o.name + "] " + message + ": " + e.GetType().Name + ": " + e.Message);
		}
	}

	public static void Run(string line)
	{
		List<string> words = new List<string>();
		// Each token is a double-quoted run, kept without its quotes, or a run of non-space
		// characters: key "left shift" gives two words, key left shift gives three, and rest joins
		// both into left shift.
		foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
		{ words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value); }
		string rest = string.Join(" ", words.GetRange(1, words.Count - 1));
		try
		{
			switch (words[0])
			{
				case "step":
					// step alone runs one frame, and step 5 runs five, stopping early once
					// quitting is set.
					for (int i = words.Count > 1 ? int.Parse(words[1]) : 1; i > 0 && !quit; i--)
					{ Frame(); }
					break;
				case "key":
				case "button":
					Input.Hold(rest, true);
					break;
				case "release":
					Input.Hold(rest, false);
					break;
				case "axis":
					// The axis name is every word but the last and the value is the last word:
					// axis Mouse X 2 sets Mouse X to 2.
					Input.SetAxis(string.Join(" ", words.GetRange(1, words.Count - 2)), Number(words[words.Count - 1]));
					break;
				case "mouse":
					Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
					break;
				case "accel":
					Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
					break;
				case "touch":
					Input.SetTouch(int.Parse(words[1]), Number(words[2]), Number(words[3]));
					break;
				case "lift":
					Input.Lift(int.Parse(words[1]));
					break;
				case "enter":
					// Taken out of the scene, this tagged object gets no frames and cannot be
					// found by name; only its Collider reaches OnTriggerEnter.
					GameObject other = new GameObject("contact");
					GameObject.scene.Remove(other);
					other.tag = words[2];
					Send(Find(words[1]), "OnTriggerEnter", other.AddComponent<Collider>());
					break;
				case "click":
					Send(Find(words[1]), "OnMouseDown", null);
					break;
				case "set":
					// In set NAME Component.field VALUE, the part before the dot names the
					// component and the part after it a public field; every word from the fourth
					// on forms the value.
					string[] member = words[2].Split('.');
					object component = Find(words[1]).GetComponent(member[0]);
					FieldInfo field = component.GetType().GetField(member[1]);
					field.SetValue(component, Convert(string.Join(" ", words.GetRange(3, words.Count - 3)), field.FieldType));
					break;
				case "call":
					Call(words[1], words.GetRange(2, words.Count - 2));
					break;
				case "show":
					Show(Find(words[1]));
					break;
				default:
					throw new ArgumentException("unknown command");
			}
		}
		catch (Exception e)
		{
			failed = true;
			// Errors from Call's reflective invoke arrive wrapped, so the inner message is shown;
			// the failure is recorded and the next line still runs.
			Console.WriteLine("cannot run \"" + line + "\": " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
	}

	private static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	private static GameObject Find(string name)
	{
		// With duplicate names the first object in the scene list wins.
		GameObject found = GameObject.scene.Find(o => o.name == name);
		if (found == null)
		{ throw new ArgumentException("no object " + name); }
		return found;
	}

	/// <summary>
	/// Enums parse by member name, the literal null becomes a null string, and anything else goes
	/// through ChangeType, so "3" fills an int and "true" a bool.
	/// </summary>
	private static object Convert(string text, Type type)
	{
		if (type.IsEnum)
		{ return Enum.Parse(type, text); }
		if (type == typeof(string))
		{ return text == "null" ? null : text; }
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	private static bool Convertible(Type type)
	{
		return type.IsEnum || type.IsPrimitive || type == typeof(string);
	}

	/// <summary>
	/// A public static method of the program's classes, chosen by its number of arguments.
	/// </summary>
	private static void Call(string target, List<string> args)
	{
		int dot = target.LastIndexOf('.');
		// Splits at the last dot: GInputManager.configInterface gives the type GInputManager and
		// the method configInterface.
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		Type type = Array.Find(typeof(GInput).Assembly.GetTypes(), t => t.Name == typeName);
		// Overloads are told apart only by argument count; the first public static method with
		// that count and only convertible parameters is taken.
		MethodInfo method = Array.Find(type.GetMethods(BindingFlags.Public | BindingFlags.Static), m => m.Name == methodName && m.GetParameters().Length == args.Count && Array.TrueForAll(m.GetParameters(), p => Convertible(p.ParameterType)));
		if (method == null)
		{ throw new ArgumentException("no public static " + target + " with " + args.Count + " arguments"); }
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[parameters.Length];
		for (int i = 0; i < values.Length; i++)
		{ values[i] = Convert(args[i], parameters[i].ParameterType); }
		object result = method.Invoke(null, values);
		Console.WriteLine(target + " = " + (method.ReturnType == typeof(void) ? "done" : (result ?? "null")));
	}

	private static void Show(GameObject o)
	{
		string text = "[" + o.name + "] active " + o.activeSelf + ", position " + o.transform.position + ", rotation " + o.transform.rotation.eulerAngles;
		if (o.GetComponent<Rigidbody>() != null)
		{ text += ", velocity " + o.GetComponent<Rigidbody>().velocity; }
		if (o.GetComponent<GUIText>() != null)
		{ text += ", text " + (o.GetComponent<GUIText>().text ?? string.Empty).TrimEnd('\n').Replace("\n", " | "); }
		if (o.GetComponent<GUITexture>() != null)
		{ text += ", pixelInset " + o.GetComponent<GUITexture>().pixelInset; }
		Console.WriteLine(text);
	}
}
