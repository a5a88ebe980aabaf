using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Track definition registered by id (AppData.seasonTrackIds) by TrackOriginalDataLoader.
/// </summary>
[System.Serializable]
public class TrackOriginalData
{
	public static Dictionary<string, TrackOriginalData> dict;
	public static List<TrackOriginalData> list;

	public string id;
	public Sprite trackSprite;

	// Rebuilds list from dict ordered by id.
	public static void MakeList()
	{
		list = (from pair in dict orderby pair.Key select pair.Value).ToList();
	}
}
