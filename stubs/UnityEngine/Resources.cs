// Stands in for the Unity engine: loads the prefabs that ship with the game in Resources/, in a
// plain text form. Each line is an object's path from the root, then a colon and its components:
//   MysteryBoxUI: Animator MysteryBoxUI inactive
//   MysteryBoxUI/Canvas/Panel/Reward/RewardAmount: Text
// "inactive" leaves the object inactive. A reference field that the prefab leaves empty is filled
// with the prefab's object of that field's name, else with its first component of the field's type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out GameObject asset))
			{
				return asset;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
			if (!File.Exists(file))
			{
				return null;
			}
			GameObject root = null;
			List<GameObject> all = new List<GameObject>();
			foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
			{
				string[] parts = line.Split(':');
				string[] names = parts[0].Trim().Split('/');
				GameObject go = new GameObject(names[names.Length - 1], true);
				if (null == root)
				{
					root = go;
				}
				else
				{
					go.transform.SetParentRaw(root.transform.Find(string.Join("/", names.Skip(1).Take(names.Length - 2))) ?? root.transform);
				}
				foreach (string word in parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0])
				{
					if (word == "inactive")
					{
						go.SetActive(false);
					}
					else
					{
						go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(word) ?? a.GetType("UnityEngine." + word) ?? a.GetType("UnityEngine.UI." + word)).First(t => null != t));
					}
				}
				all.Add(go);
			}
			foreach (Component c in all.SelectMany(g => g.components).ToList())
			{
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && null != t; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && typeof(Object).IsAssignableFrom(f.FieldType) && null == f.GetValue(c))
						{
							GameObject named = all.FirstOrDefault(g => g.name == f.Name);
							object value = f.FieldType == typeof(GameObject) ? named
								: (object)named?.GetComponent(f.FieldType) ?? all.Select(g => g.GetComponent(f.FieldType)).FirstOrDefault(x => null != x);
							f.SetValue(c, value);
						}
					}
				}
			}
			loaded[path] = root;
			return root;
		}
	}
}
