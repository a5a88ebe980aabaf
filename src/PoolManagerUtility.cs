/*
 * Keeps spawned instances per pool name and reuses an inactive instance of the same prefab before
 * creating a new one. Despawn only deactivates an instance, and that is what frees it for the next
 * Spawn.
 */
using System.Collections.Generic;
using UnityEngine;

// Named pools of reusable instances; an inactive instance is free.
public static class PoolManagerUtility
{
	class Item
	{
		public GameObject prefab;
		public Transform t;
	}

	static Dictionary<string, List<Item>> pools = new Dictionary<string, List<Item>>();

	public static Transform Spawn(string pool, GameObject prefab, Vector3 position, Quaternion rotation)
	{
		List<Item> items;
		if(!pools.TryGetValue(pool, out items))
			pools[pool] = items = new List<Item>();
		// Destroyed instances (a scene unload) are gone.
		items.RemoveAll(i => i.t == null);
		// Instances are matched by prefab reference, not by name. An instance that is active
		// itself but sits under an inactive parent is still taken.
		Item item = items.Find(i => i.prefab == prefab && !i.t.gameObject.activeSelf);
		if(item == null)
		{
			item = new Item { prefab = prefab, t = Object.Instantiate(prefab, position, rotation).transform };
			items.Add(item);
		}
		// Reused instances keep their last place, so the position and rotation are set again here.
		item.t.position = position;
		item.t.rotation = rotation;
		item.t.gameObject.SetActive(true);
		return item.t;
	}

	public static void Despawn(string pool, Transform t)
	{
		if(t != null)
			t.gameObject.SetActive(false);
	}
}
