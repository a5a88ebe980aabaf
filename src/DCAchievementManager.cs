using System.Collections.Generic;
using UnityEngine;

public class DCAchievementManager : MonoBehaviour
{
	public static DCAchievementManager Instance;

	// Each is reached once: clearing season 1, 5, 10 or 50, and a season with a gold trophy.
	public List<DCAchievementEntity> entities = new List<DCAchievementEntity>
	{
		new DCAchievementEntity("season1", 1),
		new DCAchievementEntity("season5", 1),
		new DCAchievementEntity("season10", 1),
		new DCAchievementEntity("season50", 1),
		new DCAchievementEntity("goldTrophy", 1),
	};

	void Awake()
	{
		Instance = this;
	}

	public DCAchievementEntity GetAchieveEntityByName(string name)
	{
		return entities.Find(e => e.name == name);
	}
}
