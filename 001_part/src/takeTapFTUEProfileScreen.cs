using System;
using UnityEngine;

// The profile screen's first-time hint; displayNo is the hint to show.
[Serializable]
#pragma warning disable
public class takeTapFTUEProfileScreen : MonoBehaviour
{
	// Public members
	public int displayNo;
}
