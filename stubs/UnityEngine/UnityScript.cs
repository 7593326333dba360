// Stands in for the Unity engine: the UnityScript runtime that converted scripts use.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>A list that grows when an index past its end is set.</summary>
	public class Array
	{
		readonly List<object> items = new List<object>();

		public object this[int index]
		{
			get { return index < items.Count ? items[index] : null; }
			set
			{
				while (items.Count <= index)
				{
					items.Add(null);
				}
				items[index] = value;
			}
		}
	}
}

public static class UnityBuiltins
{
	public static int parseInt(float value)
	{
		return (int)value;
	}
}
