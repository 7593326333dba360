// Stands in for the Unity engine: components, behaviours, scripts and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return go.GetComponent(type);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; null != (object)t; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (null != c)
				{
					return c;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			go.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled)
				{
					return;
				}
				isEnabled = value;
				if (awoken && gameObject.Live)
				{
					Engine.Message(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Only the world position is kept across the reparenting, while Unity's parent
				// setter also keeps world rotation and scale.
				Vector3 world = position;
				bool before = gameObject.Live;
				SetParentRaw(value);
				position = world;
				if (before != gameObject.Live)
				{
					Engine.ActivationChanged(gameObject, gameObject.Live);
				}
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (null != (object)parentTransform)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (null != (object)value)
			{
				value.children.Add(this);
			}
		}

		internal void TakePlaceOf(Transform old)
		{
			CopyLocal(old);
			Transform oldParent = old.parentTransform;
			if (null != (object)oldParent)
			{
				oldParent.children[oldParent.children.IndexOf(old)] = this;
				parentTransform = oldParent;
			}
			foreach (Transform child in old.children)
			{
				child.parentTransform = this;
				children.Add(child);
			}
		}

		internal void CopyLocal(Transform other)
		{
			local = other.local;
			localEulerAngles = other.localEulerAngles;
			localScale = other.localScale;
		}

		public Vector3 localPosition
		{
			get { return local; }
			set { local = value; }
		}

		/// <summary>World position: the parents' positions added up (rotation and scale are left out).</summary>
		public Vector3 position
		{
			get { return null == (object)parentTransform ? local : parentTransform.position + local; }
			set { local = null == (object)parentTransform ? value : value - parentTransform.position; }
		}

		public Vector3 forward
		{
			// Only the y angles of this transform and its parents are summed, so pitch and roll
			// are ignored, unlike Unity, which uses the full rotation; a total yaw of 90 gives (1,
			// 0, 0).
			get
			{
				float yaw = 0;
				for (Transform t = this; null != (object)t; t = t.parentTransform)
				{
					yaw += t.localEulerAngles.y;
				}
				return new Vector3(Mathf.Sin(yaw * Mathf.Deg2Rad), 0, Mathf.Cos(yaw * Mathf.Deg2Rad));
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A child by name or path such as "Canvas/Panel", active or not.</summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (!child.destroyed && child.gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (null == (object)next)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal float resumeAt = float.NegativeInfinity;
		internal long resumeFrame;
		internal Coroutine waitFor;
	}
}
