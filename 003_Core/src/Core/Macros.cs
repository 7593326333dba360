/*
 * Holds the local notification ID that ForceUpdate uses for its update notice.
 */
using UnityEngine;
using Core;

namespace Core
{
	public class Macros : MonoBehaviour
	{
		public const int FORCED_UPDATE_LOCAL_NOTIFICATION_ID = 1000;
	}
}
