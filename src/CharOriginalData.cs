using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Playable character definition registered by id ("c00" to "c03") by CharOriginalDataLoader.
/// </summary>
[System.Serializable]
public class CharOriginalData
{
	public static Dictionary<string, CharOriginalData> dict;
	public static List<CharOriginalData> list;

	public string id;
	public RunnerStat stat;
	public GameObject showCasePrefab;	// shown in the character select
	public GameObject playModelPrefab;	// the racing car

	// Rebuilds list from dict ordered by id.
	public static void MakeList()
	{
		list = (from pair in dict orderby pair.Key select pair.Value).ToList();
	}
}
