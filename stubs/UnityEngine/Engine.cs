// Stands in for the Unity engine: the player loop. Step, Quit, Reset and SetTouches are the
// stand-in's own calls, made by whoever plays the Unity player's part (the start, the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static long frame;

		/// <summary>Raised by Reset and Quit, so the SDK stand-ins drop their state too.</summary>
		internal static event Action OnReset;

		internal static IEnumerable<GameObject> Objects
		{
			get { return objects.Where(go => !go.destroyed).ToList(); }
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		/// <summary>Runs one frame of the given length in seconds: Start, Update, coroutines, LateUpdate, then destroys.</summary>
		public static void Step(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in Behaviours())
			{
				if (!b.started && b.enabled && b.gameObject.Live && !b.destroyed)
				{
					b.started = true;
					// A Start that returns IEnumerator is not started as a coroutine here, because
					// this overload passes false for startCoroutines, so its body never runs;
					// Unity runs such a Start as a coroutine.
					Message(b, "Start");
				}
			}
			if (frame == 1)
			{
				Broadcast("OnApplicationPause", false);
				Broadcast("OnApplicationFocus", true);
			}
			foreach (Behaviour b in Behaviours())
			{
				if (b.started && b.enabled && b.gameObject.Live && !b.destroyed)
				{
					Message(b, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
				}
				else if (frame > c.resumeFrame && Time.time >= c.resumeAt && (null == c.waitFor || c.waitFor.done))
				{
					Advance(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Behaviour b in Behaviours())
			{
				if (b.started && b.enabled && b.gameObject.Live && !b.destroyed)
				{
					Message(b, "LateUpdate");
				}
			}
			ProcessDestroys();
			Input.touches = new Touch[0];
		}

		/// <summary>The player quits: OnApplicationQuit to every script, every object destroyed, PlayerPrefs saved. A new launch may follow.</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
			foreach (GameObject go in Objects)
			{
				toDestroy.Add(go);
			}
			ProcessDestroys();
			PlayerPrefs.Save();
			Clear();
			PlayerPrefs.Unload();
		}

		/// <summary>Forgets every object, the time, the input and PlayerPrefs (the saved file too), for tests.</summary>
		public static void Reset()
		{
			Clear();
			PlayerPrefs.DeleteAll();
			if (System.IO.File.Exists(PlayerPrefs.FilePath))
			{
				System.IO.File.Delete(PlayerPrefs.FilePath);
			}
		}

		static void Clear()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			frame = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.touches = new Touch[0];
			if (null != OnReset)
			{
				OnReset();
			}
		}

		/// <summary>The touches the next frame reports.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.touches = touches;
		}

		static List<Behaviour> Behaviours()
		{
			return objects.Where(go => !go.destroyed).SelectMany(go => go.components.OfType<Behaviour>()).ToList();
		}

		static void Broadcast(string message, object value)
		{
			foreach (Behaviour b in Behaviours())
			{
				if (b.awoken && b.gameObject.Live && !b.destroyed)
				{
					Message(b, message, value == null ? new object[0] : new[] { value }, false);
				}
			}
		}

		internal static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Message(b, "Awake");
			}
			if (b.enabled && b.gameObject.Live && !b.destroyed)
			{
				Message(b, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToList())
			{
				if (c is Behaviour b && !b.destroyed)
				{
					if (nowActive)
					{
						Wake(b);
					}
					else if (b.awoken && b.enabled)
					{
						Message(b, "OnDisable");
					}
				}
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				if (child.gameObject.activeSelf)
				{
					ActivationChanged(child.gameObject, nowActive);
				}
			}
		}

		internal static bool Message(Behaviour b, string name)
		{
			return Message(b, name, new object[0], false);
		}

		/// <summary>Calls a message method of the most derived class, at any access level. Exceptions are logged, as Unity logs them.</summary>
		internal static bool Message(Behaviour b, string name, object[] args, bool startCoroutines)
		{
			MethodInfo method = Find(b.GetType(), name, args.Length);
			if (null == method)
			{
				return false;
			}
			try
			{
				object result = method.Invoke(b, args);
				if (startCoroutines && result is IEnumerator routine && b is MonoBehaviour mb)
				{
					StartCoroutine(mb, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + name + ")\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name, int arguments)
		{
			if (!methods.TryGetValue((type, name, arguments), out MethodInfo found))
			{
				for (Type t = type; null == found && null != t && t != typeof(Behaviour); t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
				}
				methods[(type, name, arguments)] = found;
			}
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + c.owner.GetType().Name + ")\n" + e.StackTrace);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			c.resumeFrame = frame;
			c.resumeAt = float.NegativeInfinity;
			c.waitFor = null;
			if (c.routine.Current is WaitForSeconds wait)
			{
				c.resumeAt = Time.time + wait.seconds;
			}
			else if (c.routine.Current is Coroutine other)
			{
				c.waitFor = other;
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (null != (object)obj)
			{
				toDestroy.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			while (toDestroy.Count > 0)
			{
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (obj.destroyed)
				{
					continue;
				}
				if (obj is GameObject go)
				{
					DestroyTree(go);
					go.transform.SetParentRaw(null);
				}
				else if (obj is Component c && !(obj is Transform))
				{
					DestroyComponent(c);
					c.gameObject.components.Remove(c);
				}
				else
				{
					// A Transform lands here and is only marked destroyed, while Unity refuses to
					// destroy a Transform and logs an error instead.
					obj.destroyed = true;
				}
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToList())
			{
				DestroyTree(child.gameObject);
			}
			foreach (Component c in go.components.ToList())
			{
				DestroyComponent(c);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.awoken)
			{
				if (b.enabled && b.gameObject.Live)
				{
					Message(b, "OnDisable");
				}
				Message(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>Points a copied script's references at the copies of what it referenced.</summary>
		internal static void RemapFields(Component component, Dictionary<Object, Object> map)
		{
			for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && null != t; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object copy))
					{
						field.SetValue(component, copy);
					}
				}
			}
		}
	}
}
