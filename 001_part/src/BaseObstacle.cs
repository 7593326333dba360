/*
 * Base for pooled track objects. free puts the object back under the container given to
 * setContainer, or at the scene root when none was set, then deactivates it and clears
 * overrideDestroy so the next use starts from the default.
 */
using System;
using UnityEngine;

[Serializable]
#pragma warning disable
public class BaseObstacle : MonoBehaviour
{	
	// protected Members
	protected GameObject hierarchyContainer;

	// Public Members
	public bool overrideDestroy;
	public bool template;

    // Methods
    public virtual void Start()
	{}

	public virtual void free()
	{
		if (hierarchyContainer)
			transform.parent = hierarchyContainer.transform;
		else
			transform.parent = null;

    	gameObject.SetActive(false);
		overrideDestroy = false;
	}

	public virtual void setContainer(GameObject container)
	{
		hierarchyContainer = container;
	}
}
