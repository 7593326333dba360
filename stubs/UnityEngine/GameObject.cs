// Stands in for the Unity engine: scene objects, their components, activation and lookup.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool isAsset;
		bool active = true;

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag is set that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			this.isAsset = isAsset;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			if (!isAsset)
			{
				Engine.Register(this);
			}
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !active)
				{
					return false;
				}
				Transform parent = transform.parent;
				return null == (object)parent || parent.gameObject.activeInHierarchy;
			}
		}

		internal bool Live
		{
			get { return !isAsset && activeInHierarchy; }
		}

		public void SetActive(bool value)
		{
			if (value == active)
			{
				return;
			}
			bool before = Live;
			active = value;
			if (before != Live)
			{
				Engine.ActivationChanged(this, Live);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (null == GetComponent(require.type))
				{
					AddComponent(require.type);
				}
			}

			if (typeof(Transform).IsAssignableFrom(type))
			{
				Transform old = transform;
				if (type.IsInstanceOfType(old))
				{
					return old;
				}
				Transform replacement = (Transform)Activator.CreateInstance(type, true);
				replacement.go = this;
				replacement.TakePlaceOf(old);
				components[0] = replacement;
				return replacement;
			}

			Component component = (Component)Activator.CreateInstance(type, true);
			component.go = this;
			components.Add(component);
			if (component is Behaviour behaviour && Live)
			{
				Engine.Wake(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				for (Type t = c.GetType(); !c.destroyed && t != null; t = t.BaseType)
				{
					if (t.Name == type)
					{
						return c;
					}
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>Calls the method of that name, at any access level, on each script of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour behaviour && !c.destroyed)
				{
					received |= Engine.Message(behaviour, methodName, value == null ? new object[0] : new[] { value }, true);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>An active object by name, or by a path such as "GameScreen/Panel".</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split(new[] { '/' }, 2);
			foreach (GameObject go in Engine.Objects)
			{
				if (go.activeInHierarchy && go.name == path[0])
				{
					if (path.Length == 1)
					{
						return go;
					}
					Transform found = go.transform.Find(path[1]);
					if (null != found && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that no object carries gives an empty array here, and FindGameObjectWithTag gives
		/// null, even when that tag is not defined. Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Objects.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}

		/// <summary>Copies this object and its children, pointing references inside it at the copies.</summary>
		internal override Object Clone()
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Value is Component component && !(component is Transform))
				{
					Engine.RemapFields(component, map);
				}
			}
			copy.SetActive(active);
			return copy;
		}

		GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(name);
			copy.active = null != (object)parent && active;
			copy.tag = tag;
			copy.layer = layer;
			map[this] = copy;
			if (transform.GetType() != typeof(Transform))
			{
				copy.AddComponent(transform.GetType());
			}
			copy.transform.CopyLocal(transform);
			map[transform] = copy.transform;
			if (null != (object)parent)
			{
				copy.transform.SetParentRaw(parent);
			}
			foreach (Component c in components.Skip(1))
			{
				Component cc = (Component)c.Clone();
				cc.go = copy;
				if (cc is Behaviour b)
				{
					b.awoken = false;
					b.started = false;
				}
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.CloneTree(copy.transform, map);
			}
			return copy;
		}
	}
}
