using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Item definition keyed by "id.ItemType", so the same id may exist once per slot type.
/// </summary>
[System.Serializable]
public class ItemOriginalData
{
    public static Dictionary<string, ItemOriginalData> dict;
	public static List<ItemOriginalData> list;
	public static List<ItemOriginalData> riderList;
	public static List<ItemOriginalData> headList;
	public static List<ItemOriginalData> bodyList;
	public static List<ItemOriginalData> legList;

	public string id;
	public  ItemType itemType;

	public  Sprite itemSprite;	
	public  List<ItemMeshData> meshData;
  	public  RunnerStat stat;


	/// <summary>
	/// Throws if dict is still null; returns null for an unregistered id and type pair.
	/// </summary>
	public static ItemOriginalData GetItemData(string itemId, ItemType itemType)
	{
		if(dict.ContainsKey(string.Format("{0}.{1}", itemId, itemType.ToString())))
			return dict[string.Format("{0}.{1}", itemId, itemType.ToString())];

		return null;
	}
	
	
	public static ItemMeshData GetItemMeshData(string itemId, ItemType itemType, string animalID)
	{
		ItemOriginalData itemData = GetItemData(itemId, itemType);
		if(itemData != null) return itemData.GetMeshData(animalID);
		return null;
	}
	
	
	/// <summary>
	/// Falls back to the first entry when animalID is empty or has no match, so callers get some
	/// mesh whenever any exists.
	/// </summary>
	public ItemMeshData GetMeshData(string animalID)
	{
		if(meshData == null || meshData.Count == 0)
			return null;
		
		if(string.IsNullOrEmpty(animalID))
		{
			return meshData[0];
		}
		else
		{
			for(int i=0; i<meshData.Count; i++)
			{
				if(meshData[i].animalID == animalID)
					return meshData[i];
			}
			
			return meshData[0];
		}
	}
	
	
	public static bool IsNullOrEmpty(ItemOriginalData data)
	{
		// An itemType of 0 counts as empty, treating the enum's zero value as no item.
		if(data == null || string.IsNullOrEmpty(data.id) || data.itemType == 0)
			return true;
		
		return false;
	}
	

	/// <summary>
	/// Rebuilds the full list and the four per-slot lists from dict, each ordered by key; each item
	/// loader calls it as it wakes.
	/// </summary>
	public static void MakeList()
	{
		// 1) Full list
        var result = from pair in dict orderby pair.Key select pair.Value;		
			
        list = result.ToList();
		
		// 2) Sorted list
		// sort rider
		result = from pair in dict 
		orderby pair.Key
		where pair.Value.itemType == ItemType.Rider
		select pair.Value;
		riderList = result.ToList();
		
		// sort head
		result = from pair in dict 
		orderby pair.Key
		where pair.Value.itemType == ItemType.Head
		select pair.Value;
		headList = result.ToList();
		
		// sort body
		result = from pair in dict 
		orderby pair.Key
		where pair.Value.itemType == ItemType.Body
		select pair.Value;
		bodyList = result.ToList();
		
		// sort leg
		result = from pair in dict 
		orderby pair.Key
		where pair.Value.itemType == ItemType.Leg
		select pair.Value;
		legList = result.ToList();
	}
	
	
	/// <summary>
	/// Returns null for any type other than the four slots, and also before any item loader has
	/// woken.
	/// </summary>
	public static List<ItemOriginalData> GetItemList(ItemType itemType)
	{
		switch(itemType)
		{
		case ItemType.Rider: return riderList;
		case ItemType.Head: return headList;
		case ItemType.Body: return bodyList;
		case ItemType.Leg: return legList;
		}
		
		return null;
	}
}
