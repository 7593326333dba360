using UnityEngine;
using Core;

namespace Core
{
/// <summary>
/// Reports fixed build constants; the version and build number here are compared against stored
/// values by ForceUpdate and FrameRate.
/// </summary>
public class BuildInfo : Singleton<BuildInfo> 
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Core.BuildInfo"/> class.
	/// </summary>
	private BuildInfo()
	{
	}

	public float GetVersion()
	{
		return 1.6f;
	}

	public int GetBuildNumber()
	{
		return 441;
	}

	public string GetVersionString()
	{
		// Must match GetVersion and GetBuildNumber, which are separate hard-coded values.
		return "1.6 (441)";
	}

	public string GetTextureFormat()
	{
		return "ASTC";
	}

	public string GetBuildType()
	{
		return "Release";
	}
}
}
