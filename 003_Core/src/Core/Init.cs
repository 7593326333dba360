/*
 * Reads the Instance of FrameRate, IAPManager, BuildInfo and ForceUpdate when this component
 * awakes, and discards the results.
 */
using UnityEngine;
using Core;

namespace Core
{
	public class Init  : MonoBehaviour
{
		
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected void Awake()
	{
		FrameRate frameRate = Singleton<FrameRate>.Instance;
		IAPManager iap = Singleton<IAPManager>.Instance;
		BuildInfo buildInfo = Singleton<BuildInfo>.Instance;
		ForceUpdate forceUpdate = Singleton<ForceUpdate>.Instance;
	}
}
}
