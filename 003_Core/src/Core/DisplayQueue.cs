/*
 * Shows queued GameObjects one at a time. Add enqueues an object. Each frame, Update activates the
 * next one when nothing is showing or the current one has been deactivated, so each display ends
 * by deactivating itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Core
{
public class DisplayQueue : Singleton<DisplayQueue> 
{

	public delegate void QueueState();
	public event QueueState OnInActive;

	public void Add(GameObject display)
	{
		displayQueue.Enqueue(display);
	}

	private void Update()
	{
		if (displayQueue.Count > 0)
		{
			if (null == currentDisplayObject)
			{
				currentDisplayObject = displayQueue.Dequeue();
				currentDisplayObject.SetActive(true);
				return;
			}

			if (false == currentDisplayObject.activeInHierarchy)
			{
				currentDisplayObject = displayQueue.Dequeue();
				currentDisplayObject.SetActive(true);
			}
		}
	}

	Queue<GameObject> displayQueue = new Queue<GameObject>();
	GameObject currentDisplayObject;
	bool isShowing = false;

}
}
