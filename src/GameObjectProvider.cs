/*
 * Finds scene objects by name in the objects array, opens and closes them, and remembers which
 * ones were opened. Instance is set in Awake, so other scripts can reach it only after that has
 * run. StartupObject activates an object and records it. QuitObject forgets the object, then hands
 * it to its DCAnimateClose component's Close when it has one and is active in the hierarchy;
 * otherwise it deactivates the object at once. The bulk methods act on every recorded object whose
 * name is not excepted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The scene's named objects, and the ones started (opened) through it.
public class GameObjectProvider : MonoBehaviour
{
	public static GameObjectProvider Instance;

	public GameObject[] objects;

	List<GameObject> actived = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The first object with a matching name wins, so later objects with the same name are never
	/// returned.
	/// </summary>
	public GameObject GetObject(string name)
	{
		if(objects == null)
			return null;
		foreach(GameObject go in objects)
		{
			if(go != null && go.name == name)
				return go;
		}
		return null;
	}

	public PlayMakerFSM GetFSM(string name)
	{
		GameObject go = GetObject(name);
		return go == null ? null : go.GetComponent<PlayMakerFSM>();
	}

	public void StartupObject(string name, Action onEnd = null)
	{
		StartupObject(GetObject(name), onEnd);
	}

	public void StartupObject(GameObject go, Action onEnd = null)
	{
		if(go == null)
			return;
		// Cancels a close still waiting to finish.
		DCAnimation.Stop(go);
		go.SetActive(true);
		if(!actived.Contains(go))
			actived.Add(go);
		// onEnd runs at once, before this method returns, not after any animation.
		if(onEnd != null)
			onEnd();
	}

	public void QuitObject(string name)
	{
		QuitObject(GetObject(name));
	}

	public void QuitObject(GameObject go)
	{
		if(go == null)
			return;
		actived.Remove(go);
		DCAnimateClose closer = go.GetComponent<DCAnimateClose>();
		if(closer != null && go.activeInHierarchy)
			closer.Close();
		else
			go.SetActive(false);
	}

	public void QuitAllActivedObject(string[] except)
	{
		// Others returns a new list, so QuitObject can remove entries from actived while this loop
		// runs.
		foreach(GameObject go in Others(except))
			QuitObject(go);
	}

	public void DisableAllActivedObject(string[] except)
	{
		foreach(GameObject go in Others(except))
		{
			actived.Remove(go);
			go.SetActive(false);
		}
	}

	// Started objects still alive whose names are not in except.
	List<GameObject> Others(string[] except)
	{
		actived.RemoveAll(go => go == null);
		// A null except keeps every object. Names must match exactly to be excepted.
		return actived.FindAll(go => except == null || Array.IndexOf(except, go.name) < 0);
	}
}
