using System;
using UnityEngine;

// The power-ups tutorial panel: texts shown one at a time.
[Serializable]
#pragma warning disable
public class takePower : MonoBehaviour
{
	// Public members
	public GameObject[] texts;
	public int count;

	// Methods
	public virtual void nextText()
	{
		count++;
		for (int i = 0; i < texts.Length; i++)
			texts[i].SetActive(i == count);
	}
}
