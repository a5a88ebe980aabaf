/*
 * Spawns rows of coins ahead of the player along the "track01" path. Progress is tracked as round
 * count plus path percent, and when it passes nextCoinDist, a row is placed at a random sideways
 * offset inside the walls and the next threshold is moved one coinInterval further. StartCoinBuild
 * must run first to load the path and player.
 */
using UnityEngine;

public class CoinBuilder : MonoBehaviour 
{
	public GameObject coinPrefab;
	RankManager playerRank;
	public Vector3 coinPopOffset;
	
	public float coinInterval;
	float nextCoinDist;
	bool isStart;
	
	Vector3[] path;
	float pathLength;
	float roundCount;
	
	public float startdist;
	
	public LayerMask wallMask;
	
	//static singleton instance
	public static CoinBuilder Instance;
	
	// Use this for initialization
	void Awake ()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Searches for the path percent whose point lies distOffest away from the point at percent,
	/// both shifted sideways by hOffset. The first step is distOffest as a fraction of path length,
	/// the step halves on each try, and after 20 tries the last guess is returned even if it is
	/// outside tol.
	/// </summary>
	public float GetPointOnPathOffset(Vector3[] path, float percent, float distOffest, float hOffset, float tol = 1)
	{
		Vector3 basePos = ItweenExtend.PointOnPathHOffest(path, percent.GetRoundFloat(1), hOffset);
		float unitDist = distOffest/iTween.PathLength(path);
		int loopCnt = 20;
		float nextPercent = percent;
		bool addmode = true;
		while(loopCnt > 0)
		{
			nextPercent = (addmode)? (nextPercent + unitDist).GetRoundFloat(1): (nextPercent - unitDist).GetRoundFloat(1);
			float dist = Vector3.Distance(basePos, ItweenExtend.PointOnPathHOffest(path, nextPercent, hOffset));
			
			if(dist < distOffest + tol && dist > distOffest - tol)
			{
				return nextPercent;
			}
			// If the point is too close, the next step goes forward; if it is too far, the next
			// step goes back.
			addmode = (dist < distOffest)? true: false;
			unitDist /= 2f;
			loopCnt--;
		}
		return 
			nextPercent;
	}
	
	/// <summary>
	/// The sideways direction is the local path tangent rotated 90 degrees about up, and the ray
	/// starts from the coin height. A miss returns 20.
	/// </summary>
	public float GetDistToWall(float percent)
	{
		Quaternion rotation = Quaternion.AngleAxis(90, Vector3.up);

		Vector3 pos = iTween.PointOnPath(path, percent.GetRoundFloat(1));
		Vector3 normVec = rotation * (
			iTween.PointOnPath(path, (percent + 0.001f).GetRoundFloat(1)) - 
			pos).normalized;

		RaycastHit hit;
		if(Physics.Raycast(pos+coinPopOffset, normVec, out hit, Mathf.Infinity, wallMask))
			return hit.distance;
		return 20f;
	}
	
	public void StartCoinBuild()
	{
		playerRank = CarCollectionControl.Instance.playerControl.GetComponent<RankManager>();
		path = iTweenPath.GetPath("track01");
		pathLength = iTween.PathLength(path);
		roundCount = playerRank.currntRound;
		
		// coinInterval is a fraction of path length, so the first row falls one interval past the
		// start; adding the round count makes it comparable with round plus percent.
		nextCoinDist = GetPointOnPathOffset(path, 0, pathLength * coinInterval, 0, 0.1f) + roundCount;
		
		isStart = true;
	}
	
	public void StopCoinBuild()
	{
		isStart = false;
	}
	
	void BuildCoin(float startPercent, float startDist, int num, float interval)
	{
		float percent = GetPointOnPathOffset(path, startPercent, startDist, 0, 0.01f);
		
		float wallDist = GetDistToWall(percent);
		// The wall distance is measured on one side but used for both, keeping coins 3 units
		// inside it.
		float dist = Random.Range(-wallDist + 3f, wallDist - 3f);
		
		Vector3 basePos = Vector3.zero;
		// All coins in the row share the same sideways offset, and each one is placed interval
		// units further along the path than the one before.
		for(int i = 0; i < num; i++)
		{
			basePos = ItweenExtend.PointOnPathHOffest(path, percent, dist);
			PoolManagerUtility.Spawn("coin", coinPrefab, basePos + coinPopOffset, Quaternion.identity);
			percent = GetPointOnPathOffset(path, percent, interval, dist, 0.01f);
		}
	}
	
	void OnDisable()
	{
		isStart = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(!isStart || (playerRank == null))
			return;
		
		if (playerRank.currentPercent + playerRank.currntRound > nextCoinDist)
		{
			// Rows have 5 coins 3 units apart, and the first coin is startdist ahead of the
			// player.
			BuildCoin(
				(playerRank.currentPercent + 
				playerRank.currntRound).GetRoundFloat(1), startdist, 5, 3);
			float start = GetPointOnPathOffset(path, playerRank.currentPercent, pathLength * coinInterval, 0, 0.1f);
			// If the next point has wrapped past the path end, the round count advances so the
			// threshold keeps growing. For example, a threshold of 0.95 and start 0.05 give round
			// 1 and a new threshold of 1.05.
			if( start + roundCount < nextCoinDist)
				roundCount++;
			nextCoinDist = roundCount + start;
		}
	}
}
