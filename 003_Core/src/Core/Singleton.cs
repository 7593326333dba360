using UnityEngine;

namespace Core
{
	/// <summary>
	/// Lazily attaches T to the scene object named "Core", creating it if needed. A created Core
	/// survives scene loads, so the instance stays the same across scenes.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (null == instance)
				{
					GameObject core = GameObject.Find("Core");
					if (null == core)
					{
						core = new GameObject();
						core.name = "Core";
						DontDestroyOnLoad(core);
					}

					instance = core.AddComponent<T>();
				}

				return instance;
			}
		}
	}
}
