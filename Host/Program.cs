// The start: plays the Unity player's part. It builds the scene, steps frames at 1/60 s and reads
// one command a line from standard input until the input ends, then quits as the player quits.
using System;
using System.Collections;
using System.Reflection;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// One frame at 60 frames per second; every step the host takes uses this fixed delta.
	/// </summary>
	const float Frame = 1f / 60f;

	public static void Main()
	{
		Scene.Build();
		// One frame is stepped before the first command is read, so commands meet a scene that has
		// already run once.
		Engine.Step(Frame);
		string line;
		while (null != (line = Console.ReadLine()))
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped without an echo; every other line
			// is echoed, trimmed, before it runs.
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			// A failing command prints its message and the loop moves on to the next line, so one
			// bad command does not end the session.
			try
			{
				Run(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		Engine.Quit();
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "frames":
				Frames(int.Parse(words[1]));
				break;
			case "swipe":
				Vector2 start = new Vector2(Screen.width / 2, Screen.height / 2);
				// Any direction word other than left, right or up counts as down. The swipe starts
				// at the screen centre and moves 100 pixels.
				Vector2 delta = words[1] == "left" ? new Vector2(-100, 0) : words[1] == "right" ? new Vector2(100, 0) : words[1] == "up" ? new Vector2(0, 100) : new Vector2(0, -100);
				// A swipe spans three frames: the touch begins, moves and ends, each on its own
				// frame.
				Gesture(new Touch { position = start, phase = TouchPhase.Began, tapCount = 1 },
					new Touch { position = start + delta, phase = TouchPhase.Moved, tapCount = 1 },
					new Touch { position = start + delta, phase = TouchPhase.Ended, tapCount = 1 });
				break;
			case "tap":
				// With no count this is a single tap; "tap 2" sends a tapCount of 2 on both of its
				// frames.
				int count = words.Length > 1 ? int.Parse(words[1]) : 1;
				Vector2 at = new Vector2(Screen.width / 2, Screen.height / 2);
				Gesture(new Touch { position = at, phase = TouchPhase.Began, tapCount = count },
					new Touch { position = at, phase = TouchPhase.Ended, tapCount = count });
				break;
			case "click":
				// The words after the method name become the method's arguments; a frame then runs
				// so the call's effects can show.
				Click(Find(words[1]), words[2], words.Skip(3).ToArray());
				Frames(1);
				break;
			case "open":
				Find(words[1]).SetActive(true);
				Frames(1);
				break;
			case "close":
				Find(words[1]).SetActive(false);
				Frames(1);
				break;
			case "touch":
				Collider other = Find(words[2]).GetComponent<Collider>();
				// The first object gets OnTriggerEnter with the second object's collider, one
				// frame runs, and then it gets OnTriggerExit. Objects with no such method are
				// passed over silently.
				Find(words[1]).SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
				Frames(1);
				Find(words[1]).SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
				break;
			case "notify":
				UTNotifications.Manager.Instance.Click(int.Parse(words[1]));
				Frames(1);
				break;
			case "show":
				GameObject shown = Find(words[1]);
				Console.WriteLine("  " + shown.name + (shown.activeInHierarchy ? "" : " (hidden)") + " at " + shown.transform.position + ", " + shown.transform.childCount + " children");
				// Prints the public primitive and string fields of each script, leaving out
				// Transform and Text; Show below prints the texts.
				foreach (Component c in shown.GetComponents<Component>().Where(c => !(c is Transform) && !(c is Text)))
				{
					Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(" ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
						.Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string))
						.Select(f => f.Name + "=" + Convert.ToString(f.GetValue(c), CultureInfo.InvariantCulture))));
				}
				Show(shown.transform, "");
				break;
			default:
				Console.WriteLine("commands: frames N | swipe left|right|up|down | tap [COUNT] | click OBJECT METHOD [ARG] | open OBJECT | close OBJECT | touch OBJECT OTHER | notify ID | show OBJECT");
				break;
		}
	}

	static GameObject Find(string name)
	{
		GameObject go = Scene.Get(name);
		if (!go)
		{
			// An unknown name throws, and the loop in Main prints it as an error line.
			throw new ArgumentException("no object " + name);
		}
		return go;
	}

	/// <summary>Calls the method on the object's scripts, as SendMessage does, and prints what it returns.</summary>
	static void Click(GameObject target, string method, string[] args)
	{
		bool received = false;
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
		{
			// Walks from the script's own type up to MonoBehaviour, so a method declared on a base
			// script is found too. Private methods count, and the first method with the right name
			// and argument count wins.
			for (Type t = script.GetType(); null != t && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (null == m)
				{
					continue;
				}
				// A ParseConfig parameter is filled by fetching the config and waiting on its
				// result. Every other parameter is converted from its word with the invariant
				// culture, for example "3" to the int 3.
				object[] values = m.GetParameters().Select((p, i) => p.ParameterType == typeof(Parse.ParseConfig)
					? Parse.ParseConfig.GetAsync().Result
					: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				object result;
				try
				{
					result = m.Invoke(script, values);
				}
				catch (TargetInvocationException e)
				{
					// Rethrows the method's own exception, so the printed error carries its
					// message and not the reflection wrapper's.
					throw e.InnerException;
				}
				// A returned IEnumerator is started as a coroutine on that script rather than
				// printed. Other collections are printed item by item, and strings are printed
				// whole.
				if (result is IEnumerator routine)
				{
					script.StartCoroutine(routine);
				}
				else if (result is IEnumerable items && !(result is string))
				{
					Console.WriteLine("  = " + string.Join(" ", items.Cast<object>()));
				}
				else if (m.ReturnType != typeof(void))
				{
					Console.WriteLine("  = " + result);
				}
				received = true;
				// The break ends only the type walk for this script, so every script on the object
				// that has a match is called.
				break;
			}
		}
		if (!received)
		{
			Console.WriteLine("no method " + method + " with " + args.Length + " arguments on " + target.name);
		}
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Step(Frame);
		}
	}

	static void Gesture(params Touch[] frames)
	{
		foreach (Touch touch in frames)
		{
			// Each touch is set before its own frame is stepped, one touch per frame.
			Engine.SetTouches(touch);
			Engine.Step(Frame);
		}
	}

	/// <summary>Prints the texts shown under an object, by path.</summary>
	static void Show(Transform t, string path)
	{
		path = path + t.name;
		// A hidden object and everything under it are skipped; each printed path names all
		// parents, in the form a/b/c.
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		Text text = t.GetComponent<Text>();
		if (text)
		{
			Console.WriteLine("  " + path + ": " + text.text);
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Show(t.GetChild(i), path + "/");
		}
	}
}
