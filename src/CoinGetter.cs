/*
 * On touching a collider tagged Coin, plays the coin sound, adds one gold to the shared game data,
 * returns the coin to its pool and spawns a pickup effect.
 */
using UnityEngine;

public class CoinGetter : MonoBehaviour {

	private GameData gd;

	void OnEnable()
	{
		if(DataClass.Instance == null)
			return;
		
		gd = DataClass.Instance.gameData;		
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "Coin")
		{
			DCUtility.soundPopAtOrigin("coin",false);
			
			gd.GoldGetNum ++;
			
			//自身のオブジェクトと、格納するプールを引数に渡す
			PoolManagerUtility.Despawn("coin", collider.transform);
			
			//effect
			PoolManagerUtility.Spawn("effect", PrefabProvider.Instance.GetPrefabObject("ptc-get"), collider.transform.position, transform.rotation);
		}
	}
}
