/*
 * Finds a prefab by name in the prefabs array, taking the first match, and instantiates it under a
 * parent. Instance is set in Awake.
 */
using UnityEngine;

public class PrefabProvider : MonoBehaviour
{
	public static PrefabProvider Instance;

	public GameObject[] prefabs;

	void Awake()
	{
		Instance = this;
	}

	public GameObject GetPrefabObject(string name)
	{
		if(prefabs == null)
			return null;
		foreach(GameObject go in prefabs)
		{
			if(go != null && go.name == name)
				return go;
		}
		return null;
	}

	// Instantiates under parent or, when parent is null, under GameObjectProvider's object anchorName.
	public GameObject InstancePrefab(string name, Transform parent, string anchorName)
	{
		GameObject prefab = GetPrefabObject(name);
		if(prefab == null)
			return null;
		if(parent == null)
			parent = GameObjectProvider.Instance.GetObject(anchorName).transform;
		GameObject go = Instantiate(prefab);
		// Passing false keeps the prefab's local position and rotation relative to the new parent.
		go.transform.SetParent(parent, false);
		return go;
	}
}
