/*
 * Describes one opponent racer: its animal, the item id in each of four slots, display assets and
 * base stats, registered in a shared dictionary by loader objects as they wake. Item ids become
 * lookups into the item dictionary under "id.Type" keys, so the referenced items must be
 * registered before stats or item data are read. UpdateFinalStat adds the four summed item stats
 * to the base stats, and GetAnimalPrefab maps the animal id to a prefab.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class OppCharOriginalData
{
    /// <summary>
    /// Keyed by opponent id; the loader adds only the first entry per id, and list is rebuilt from
    /// it after every add.
    /// </summary>
    public static Dictionary<string, OppCharOriginalData> dict;
	public static List<OppCharOriginalData> list;
	
	public  string id;
	public  string animalID;
	/// <summary>
	/// Slot fields hold bare item ids; null or empty marks an empty slot.
	/// </summary>
	public  string riderItem;
	public  string headItem;
	public  string bodyItem;
	public  string legItem;
	public  Material riderMat;
	public  string fullName;
	
	public  Sprite oppSprite;
	public  GameObject oppNormalPrefab;
	public  GameObject oppLosePrefab;
	
	public  RunnerStat stat;
	
	private RunnerStat finalStat;
	
	
	/// <summary>
	/// Rebuilds list from dict ordered by id; each loader calls it as it wakes.
	/// </summary>
	public static void MakeList()
	{
		// Sorts by string key, so an id like "opp10" lands before "opp2".
		list = (from pair in dict orderby pair.Key select pair.Value).ToList();
	}
	
	
	public void UpdateFinalStat()
	{
		// For example, base speed 10 with a rider item of 1.5 and a leg item of 0.5 gives 12.
		finalStat.speed = stat.speed + GetItemSpeedStat();
		finalStat.accel = stat.accel + GetItemAccelStat();
		finalStat.turbo = stat.turbo + GetItemTurboStat();
		finalStat.handle = stat.handle + GetItemHandleStat();
	}
	
	
	/// <summary>
	/// Appends the slot type name to the item id, so riderItem "r01" is read under "r01.Rider", the
	/// key format the item loader uses. The indexer throws if that key is absent, whereas
	/// ItemOriginalData.GetItemData returns null.
	/// </summary>
	public ItemOriginalData GetItemData(ItemType iType)
	{
		switch(iType)
		{
		case ItemType.Rider:
			if(string.IsNullOrEmpty(riderItem)) return null;
			return ItemOriginalData.dict[riderItem+"."+iType.ToString()];
		case ItemType.Body:
			if(string.IsNullOrEmpty(bodyItem)) return null;
			return ItemOriginalData.dict[bodyItem+"."+iType.ToString()];
		case ItemType.Leg:
			if(string.IsNullOrEmpty(legItem)) return null;
			return ItemOriginalData.dict[legItem+"."+iType.ToString()];
		case ItemType.Head:
			if(string.IsNullOrEmpty(headItem)) return null;
			return ItemOriginalData.dict[headItem+"."+iType.ToString()];
		}
		
		// Any type other than the four slots returns null.
		return null;
	}
	
	
	/// <summary>
	/// Each of the four stat getters adds one field from every filled slot's item; empty slots add
	/// nothing, so an opponent with no items gets 0.
	/// </summary>
	public float GetItemSpeedStat() 
	{
		float s = 0f;
		
		// Rider speed
		if(!string.IsNullOrEmpty(riderItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", riderItem, ItemType.Rider.ToString())].stat.speed;
		
		// head speed
		if(!string.IsNullOrEmpty(headItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", headItem, ItemType.Head.ToString())].stat.speed;
		
		// body speed
		if(!string.IsNullOrEmpty(bodyItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", bodyItem, ItemType.Body.ToString())].stat.speed;
		
		// leg speed
		if(!string.IsNullOrEmpty(legItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", legItem, ItemType.Leg.ToString())].stat.speed;
		
		return s;
	}
	
	
	public float GetItemAccelStat() 
	{
		float s = 0f;
		
		// Rider accel
		if(!string.IsNullOrEmpty(riderItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", riderItem, ItemType.Rider.ToString())].stat.accel;
		
		// head accel
		if(!string.IsNullOrEmpty(headItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", headItem, ItemType.Head.ToString())].stat.accel;
		
		// body accel
		if(!string.IsNullOrEmpty(bodyItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", bodyItem, ItemType.Body.ToString())].stat.accel;
		
		// leg accel
		if(!string.IsNullOrEmpty(legItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", legItem, ItemType.Leg.ToString())].stat.accel;
		
		return s;
	}
	
	
	public float GetItemTurboStat() 
	{
		float s = 0f;
		
		// Rider turbo
		if(!string.IsNullOrEmpty(riderItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", riderItem, ItemType.Rider.ToString())].stat.turbo;
		
		// head turbo
		if(!string.IsNullOrEmpty(headItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", headItem, ItemType.Head.ToString())].stat.turbo;
		
		// body turbo
		if(!string.IsNullOrEmpty(bodyItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", bodyItem, ItemType.Body.ToString())].stat.turbo;
		
		// leg turbo
		if(!string.IsNullOrEmpty(legItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", legItem, ItemType.Leg.ToString())].stat.turbo;
		
		return s;
	}
	
	
	public float GetItemHandleStat() 
	{
		float s = 0f;
		
		// Rider handle
		if(!string.IsNullOrEmpty(riderItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", riderItem, ItemType.Rider.ToString())].stat.handle;
		
		// head handle
		if(!string.IsNullOrEmpty(headItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", headItem, ItemType.Head.ToString())].stat.handle;
		
		// body handle
		if(!string.IsNullOrEmpty(bodyItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", bodyItem, ItemType.Body.ToString())].stat.handle;
		
		// leg handle
		if(!string.IsNullOrEmpty(legItem))
			s += ItemOriginalData.dict[string.Format("{0}.{1}", legItem, ItemType.Leg.ToString())].stat.handle;
		
		return s;
	}
	
	
	public GameObject GetAnimalPrefab()
	{
		// Only these four animal ids are mapped; any other returns null.
		switch(animalID)
		{
		case "mb01": return PrefabProvider.Instance.GetPrefabObject("opp01");
		case "mb02": return PrefabProvider.Instance.GetPrefabObject("opp02");
		case "mb03": return PrefabProvider.Instance.GetPrefabObject("opp03");
		case "mb04": return PrefabProvider.Instance.GetPrefabObject("opp04");
		}
		
		return null;
	}
}
