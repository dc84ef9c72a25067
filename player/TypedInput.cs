// The player's input: each typed line stands in for a touch, a key or a look at the screen, since there is no
// device here. An EventSystem raycast is replaced by naming the object. See README, "Start the game".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TypedInput
{
	float waitUntil;
	readonly Queue<Action> gesture = new Queue<Action>();

	/// <summary>False while a `wait` or a gesture runs.</summary>
	public bool Ready
	{
		get { return Time.time >= waitUntil && gesture.Count == 0; }
	}

	/// <summary>Runs the next frame's part of a gesture, if one is under way.</summary>
	public void Step()
	{
		if (gesture.Count > 0)
			gesture.Dequeue()();
	}

	/// <summary>Runs one line; a line that can't run says why in one line, and the game goes on.</summary>
	public void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		try
		{
			switch (words[0])
			{
				case "tap":
					Tap(Named(words, 2), words.Length > 3 ? new Vector2(Number(words[2]), Number(words[3])) : new Vector2(Screen.width / 2f, Screen.height / 2f));
					break;
				case "drag":
					Drag(Named(words, 4), new Vector2(Number(words[2]), Number(words[3])));
					break;
				case "type":
					InputField field = Named(words, 3).GetComponent<InputField>();
					if (field == null)
						throw new ArgumentException(words[1] + " has no InputField");
					field.text = line.Trim().Substring(line.Trim().IndexOf(words[1]) + words[1].Length).Trim();
					break;
				case "key":
					Driver.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					break;
				case "wait":
					waitUntil = Time.time + Number(words[1]);
					break;
				case "screen":
					ShowScreen();
					break;
				default:
					Call(words);
					break;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
		{
			Console.WriteLine("Can't run '" + line.Trim() + "': " + e.Message);
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>The active object that a line names (by name or path), the line having at least that many words.</summary>
	static GameObject Named(string[] words, int count)
	{
		if (words.Length < count)
			throw new ArgumentException("too few words");
		GameObject found = GameObject.Find(words[1]);
		if (found == null)
			throw new ArgumentException("no live object named " + words[1]);
		return found;
	}

	/// <summary>`Class.Method args` or `Class#N.Method args`: the public handler on the N-th live object of that class (an
	/// argument left out takes its default).</summary>
	static void Call(string[] words)
	{
		int dot = words[0].LastIndexOf('.');
		if (dot <= 0)
			throw new ArgumentException("no such command");
		string className = words[0].Substring(0, dot), methodName = words[0].Substring(dot + 1);
		int index = 0, hash = className.IndexOf('#');
		if (hash >= 0)
		{
			index = int.Parse(className.Substring(hash + 1), CultureInfo.InvariantCulture);
			className = className.Substring(0, hash);
		}
		Type type = new[] { typeof(GameController).Assembly, typeof(Component).Assembly }
			.SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && (t.Name == className || t.FullName == className));
		if (type == null)
			throw new ArgumentException("no class named " + className);
		UnityEngine.Object[] live = UnityEngine.Object.FindObjectsOfType(type);
		if (index >= live.Length)
			throw new ArgumentException("no live " + className + (index > 0 ? " #" + index : ""));
		string[] args = words.Skip(1).ToArray();
		foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == methodName
			&& m.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= m.GetParameters().Length))
		{
			object[] values;
			try
			{
				values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
			{
				continue;
			}
			Handle(() => method.Invoke(live[index], values));
			return;
		}
		throw new ArgumentException("no public " + className + "." + methodName + " takes " + args.Length + " such argument(s)");
	}

	static object Convert(string word, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, word, true);
		if (type == typeof(string))
			return word;
		return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Runs a handler as the event system does: an exception it throws is logged and the game goes on.</summary>
	static void Handle(Action handler)
	{
		try
		{
			handler();
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>Sends an event to the handlers of the nearest object, from the named one up, that has one, as the event
	/// system does; returns that object.</summary>
	static GameObject Send<T>(GameObject target, Action<T> send) where T : class
	{
		for (Transform t = target.transform; t != null; t = t.parent)
		{
			T[] handlers = t.gameObject.GetComponents<T>();
			if (handlers.Length == 0)
				continue;
			foreach (T handler in handlers)
				Handle(() => send(handler));
			return t.gameObject;
		}
		return null;
	}

	static PointerEventData Press(Vector2 at)
	{
		Driver.PointerPosition = at;
		Driver.PressKey(KeyCode.None);
		return new PointerEventData { pressPosition = at };
	}

	static void Tap(GameObject target, Vector2 at)
	{
		PointerEventData data = Press(at);
		Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
		Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
		Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
	}

	/// <summary>Over three frames: down and begin-drag; the pointer moves by the delta and one drag; end-drag, up, and the
	/// click when the object pressed is the one dragged, as the event system sends it.</summary>
	void Drag(GameObject target, Vector2 delta)
	{
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		PointerEventData data = Press(start);
		GameObject pressed = Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
		Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
		GameObject dragged = null;
		gesture.Enqueue(() =>
		{
			Driver.PointerPosition = start + delta;
			data.delta = delta;
			dragged = Send<IDragHandler>(target, h => h.OnDrag(data));
		});
		gesture.Enqueue(() =>
		{
			Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
			Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			if (pressed != null && pressed == dragged)
				Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
		});
	}

	/// <summary>What the screen shows: the path and text of each active Text and TextMesh that has a text, the path of
	/// each active Button, Toggle (on or off) and InputField.</summary>
	static void ShowScreen()
	{
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
		{
			if (c is Text text && text.isActiveAndEnabled && text.text != "")
				Console.WriteLine(Path(c) + ": " + text.text);
			else if (c is TextMesh mesh && mesh.text != "")
				Console.WriteLine(Path(c) + ": " + mesh.text);
			else if (c is InputField input && input.isActiveAndEnabled)
				Console.WriteLine(Path(c) + " [InputField]: " + input.text);
			else if (c is Button button && button.isActiveAndEnabled)
				Console.WriteLine(Path(c) + " [Button]");
			else if (c is Toggle toggle && toggle.isActiveAndEnabled)
				Console.WriteLine(Path(c) + " [Toggle]: " + (toggle.isOn ? "on" : "off"));
		}
	}

	static string Path(Component c)
	{
		var names = new List<string>();
		for (Transform t = c.transform; t != null; t = t.parent)
			names.Insert(0, t.name);
		return string.Join("/", names);
	}
}
