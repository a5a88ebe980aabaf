using System.Collections.Generic;
using UnityEngine;

// Holds every car's RankManager so a rank can be mapped back to its car.
public class GameTestControl : MonoBehaviour
{
	public List<RankManager> carObject = new List<RankManager>();

	// Returns null when no car holds that rank.
	public RankManager GetRanker(int pos)
	{
		for (int i = 0; i < carObject.Count; i++)
		{
			if (carObject[i] != null && carObject[i].rankingNumber == pos)
				return carObject[i];
		}

		return null;
	}
}
