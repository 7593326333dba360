// Stands in for the Unity engine: a plain physics with box colliders and rays, and the plain
// holders for animation, sound and effects.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The box around the object's position that a ray can hit.</summary>
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider on an active object in the mask whose box the ray crosses within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			Vector3 d = direction / direction.magnitude;
			foreach (GameObject go in Engine.Objects)
			{
				Collider c = go.GetComponent<Collider>();
				if (null == c || !c.enabled || !go.activeInHierarchy || 0 == (layerMask & (1 << go.layer)))
				{
					continue;
				}
				Vector3 min = go.transform.position - c.size / 2, max = go.transform.position + c.size / 2;
				// Since near starts at 0, a ray whose origin lies inside a box hits that box at
				// the origin. Unity does not report colliders that a ray starts inside.
				float near = 0, far = maxDistance;
				bool crosses = Slab(origin.x, d.x, min.x, max.x, ref near, ref far)
					&& Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
					&& Slab(origin.z, d.z, min.z, max.z, ref near, ref far);
				if (crosses && near < best)
				{
					best = near;
					hitInfo.collider = c;
					hitInfo.point = origin + d * near;
				}
			}
			return null != (object)hitInfo.collider;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-6f)
			{
				return o >= min && o <= max;
			}
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}

	public class Animator : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
	}

	public class AudioSource : Behaviour
	{
		public int playCount;
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true until Stop is called, since no clip plays out here. In Unity it
		/// turns false when the clip ends.
		/// </summary>
		public void Play()
		{
			playCount++;
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
	}

	public class Renderer : Component { }

	public class Animation : Behaviour { }

	public class Material : Object { }
}
