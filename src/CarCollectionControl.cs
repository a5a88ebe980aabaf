/*
 * Spawns the opponents and the player car for a race and switches their control on and off. Init
 * picks anchor points by game mode, spawns AI cars first and the player second, and parents all of
 * them under this object. EnableCarControl and DisableCarControl act on the carControl list and
 * playerControl that Init fills, so Init has to run first. When a GameTestControl exists, each
 * racer's RankManager is added to it, and RemoveOppChar uses it to find a racer by rank.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarCollectionControl : MonoBehaviour 
{
	public static CarCollectionControl Instance;
	
	public GameObject[] carPrefabs;
	
	[HideInNormalInspector]
	public List<CarAIControl> carControl;
	[HideInNormalInspector]
	public CarMainControl playerControl;
	[HideInNormalInspector]
	public RankManager playerRnakInfo;

	public void Init()
	{
		// With no game data the method returns before anything is spawned, and Instance keeps its
		// old value.
		if (DataClass.Instance == null)
			return;

		Instance = this;

		transform.ClearChild();
		
		// Fills the static 1000-point sample table for "track01" before any racer is placed.
		iTweenPathExtand.MakePathMap("track01");
		
		// A fresh list is made because InstanceCar only appends to it. The AI cars then sit in
		// anchor-child order, which EnableCarControl relies on for its speed stagger.
		carControl = new List<CarAIControl>();
		InstanceCar();
		InstancePlayer();
	}

	void InstancePlayer()
	{
		GameData gd = DataClass.Instance.gameData;

		var posAnchor = gd.currentGameMode == GameMode.ChampionShip ? TrackControl.Instance.GetChampionModePlayerPosAnchor() : TrackControl.Instance.GetRacingModePlayerPosAnchor();

		var charObject = Instantiate(DataClass.Instance.userData.GetCurrentCharData().GetOriginal().playModelPrefab, posAnchor.position, posAnchor.rotation) as GameObject;

		charObject.transform.SetParent(transform);
		playerControl = charObject.GetComponent<CarMainControl>();
		playerRnakInfo = charObject.GetComponent<RankManager>();

		// InitStat sets maxSpeed to speed * 0.6 and Acceleration to accel * 0.1.
		playerControl.InitStat(DataClass.Instance.gameData.finalStat);
		
		GameTestControl gameTester = FindObjectOfType<GameTestControl>();

		if (gameTester != null)
			gameTester.carObject.Add(charObject.GetComponent<RankManager>());
	}
	
	void InstanceCar()
	{
		GameData gd = DataClass.Instance.gameData;

		var posAnchor = gd.currentGameMode == GameMode.ChampionShip ? TrackControl.Instance.GetChampionModeCarPosAnchor() : TrackControl.Instance.GetRacingModeCarPosAnchor();

		Transform eachPos;
		GameObject instObj;
		GameTestControl gameTester = FindObjectOfType<GameTestControl>();

		OppCharOriginalData challengerChar = null;

		// A challenger is looked up only when a challenger name is set.
		if (!string.IsNullOrEmpty(gd.currentChallenger))
			challengerChar = OppCharOriginalData.dict[gd.currentChallenger];

		for (int i = 0; i < posAnchor.childCount; i++)
		{
			eachPos = posAnchor.GetChild(i);

			// With 6 anchors and a challenger, anchors 0 to 4 get random prefabs and anchor 5 gets
			// the challenger. That puts the challenger last in carControl.
			if (i == posAnchor.childCount - 1 && challengerChar != null)
			{
				// 마지막 순서에 챌린저 출현
				instObj = Instantiate(challengerChar.GetAnimalPrefab(), eachPos.position, eachPos.rotation) as GameObject;

				// DontRequireReceiver avoids an error when no component on the challenger handles
				// Equip.
				instObj.BroadcastMessage("Equip", challengerChar, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				// The integer Random.Range excludes its upper bound, so the index runs from 0 to
				// Length - 1.
				instObj = Instantiate(carPrefabs[Random.Range(0, carPrefabs.Length)], eachPos.position, eachPos.rotation) as GameObject;
			}

			instObj.transform.SetParent(transform);

			if (gameTester != null)
				gameTester.carObject.Add(instObj.GetComponent<RankManager>());

			carControl.Add(instObj.GetComponent<CarAIControl>());
		}
	}

	public void DisableCarControl()
	{
		for (int i = 0; i < carControl.Count; i++)
		{
			carControl[i].enabled = false;
		}

		playerControl.enabled = false;
	}
	
	public void EnableCarControl()
	{
		GameData gd = DataClass.Instance.gameData;

		for (int i = 0; i < carControl.Count; i++)
		{
			carControl[i].enabled = true;
			carControl[i].InitStat(gd.oppStat);

			// Each AI car gets 0.25 more speed per list index. With 5 cars the offsets are 0,
			// 0.25, 0.5, 0.75 and 1.0.
			carControl[i].originalSpeed += 0.25f * i;

			// The challenger is the last entry, so in that example it ends at 1.0 + 5 = 6.0 above
			// the base.
			if (!string.IsNullOrEmpty(gd.currentChallenger) && i == carControl.Count - 1)
			{
				carControl[i].originalSpeed += 5;
			}
		}

		// Enabling the player runs its OnEnable, which resets the side lean, hides the turbo
		// effects and reloads the path.
		playerControl.enabled = true;

		// BroadcastMessage reaches this object and every spawned racer under it.
		BroadcastMessage("RaceStart", SendMessageOptions.DontRequireReceiver);
	}

	public int GetRacerCount()
	{
		// The + 1 counts the player, who is not in carControl.
		return carControl.Count + 1;
	}

	public int GetPlayerPos()
	{
		// 99 is returned as a fallback rank when the player has no RankManager.
		if (playerRnakInfo != null)
			return playerRnakInfo.rankingNumber;
		else
			return 99;
	}

	public float GetPlayerStreetDistance()
	{
		if (playerRnakInfo != null)
			return playerRnakInfo.streetDistance;
		else
			return 99;
	}

	/// <summary>
	/// Needs a GameTestControl to map the rank pos to a racer. Without one, or when that racer has
	/// no CarAIControl, nothing happens.
	/// </summary>
	public void RemoveOppChar(int pos)
	{
		GameTestControl gameTester = FindObjectOfType<GameTestControl>();
		
		if (gameTester == null)
			return;

		GameObject targetCarObj = gameTester.GetRanker(pos).gameObject;

		CarAIControl findTarget = targetCarObj.GetComponent<CarAIControl>();

		if (findTarget == null)
			return;

		DCUtility.soundPop("explo", targetCarObj.transform.position, 1f, false);

		PoolManagerUtility.Spawn("effect", PrefabProvider.Instance.GetPrefabObject("ptc-explo"), targetCarObj.transform.position, targetCarObj.transform.rotation);

		for (int i = 0; i < carControl.Count; i++)
		{
			if (carControl[i] == findTarget)
			{
				// Only the list entry that matches the hit car is bumped, and the loop stops at
				// the first match.
				carControl[i].BumpUp(0.5f);

				break;
			}
		}
	}
}
