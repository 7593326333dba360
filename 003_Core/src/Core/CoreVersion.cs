/*
 * Exposes the core library's fixed version string, "0.2", as a static property.
 */
using UnityEngine;

namespace Core
{
	public class CoreVersion : MonoBehaviour
	{
		private const string version = "0.2";
		
		public static string Version
		{
			get { return version; }
		}
	}
}
