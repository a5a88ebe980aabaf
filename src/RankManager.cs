using System.Collections.Generic;
using UnityEngine;

// On every car: its progress along track01 and its place among the enabled cars.
public class RankManager : MonoBehaviour
{
	public static List<RankManager> enabledCars = new List<RankManager>();

	public float currentPercent;
	public int currntRound;
	public float streetDistance;
	public int rankingNumber = 1;

	Vector3[] path;
	float pathLength;
	bool isTracking;

	void OnEnable()
	{
		enabledCars.Add(this);
	}

	void OnDisable()
	{
		enabledCars.Remove(this);
	}

	void Update()
	{
		Track();

		rankingNumber = 1;
		for (int i = 0; i < enabledCars.Count; i++)
		{
			RankManager other = enabledCars[i];
			if (other != this && other != null && other.streetDistance > streetDistance)
				rankingNumber++;
		}

		// The player's car keeps the game data's place and racer count.
		if (GetComponent<CarMainControl>() != null)
		{
			DataClass.Instance.gameData.PlayerPos = rankingNumber;
			DataClass.Instance.gameData.racerCount = enabledCars.Count;
		}
	}

	void Track()
	{
		if (!IsReady())
			return;

		float newPercent = NearestSample() / 1000f;

		if (!isTracking)
		{
			// A start in the back half of the lap lies before the line, so crossing it begins
			// round 0.
			currntRound = newPercent > 0.5f ? -1 : 0;
			isTracking = true;
		}
		// A jump of more than half a lap is a wrap: forward past 1 to 0, or backward past 0 to 1.
		else if (newPercent - currentPercent < -0.5f)
			currntRound++;
		else if (newPercent - currentPercent > 0.5f)
			currntRound--;

		currentPercent = newPercent;
		streetDistance = (currntRound + currentPercent) * pathLength;
	}

	bool IsReady()
	{
		if (path == null)
		{
			path = iTweenPath.GetPath("track01");
			if (path != null)
				pathLength = iTween.PathLength(path);
		}

		return path != null && iTweenPathExtand.pathMap != null;
	}

	int NearestSample()
	{
		Vector3[] map = iTweenPathExtand.pathMap;
		int nearest = 0;
		float best = float.MaxValue;

		for (int i = 0; i < map.Length; i++)
		{
			float dist = SqrDist(map[i]);
			if (dist < best)
			{
				best = dist;
				nearest = i;
			}
		}

		return nearest;
	}

	float SqrDist(Vector3 point)
	{
		Vector3 d = point - transform.position;
		return d.x * d.x + d.y * d.y + d.z * d.z;
	}

	static float Wrap(float percent)
	{
		return percent - Mathf.Floor(percent);
	}

	// Coarse to fine: each of up to `steps` passes samples the window (range samples either side of
	// the nearest one) at `steps` intervals, then narrows it to one interval either side of the
	// best, until an interval is no wider than 1/resolution.
	public float GetPreciselyPercent(int resolution, int range, int steps)
	{
		if (!IsReady())
			return currentPercent;

		float best = NearestSample() / 1000f;
		float bestDist = SqrDist(iTween.PointOnPath(path, best));
		float half = range / 1000f;
		int count = Mathf.Max(steps, 3);

		for (int pass = 0; pass < count; pass++)
		{
			float interval = half * 2f / count;
			float center = best;

			for (int k = 0; k <= count; k++)
			{
				float percent = center - half + k * interval;
				float dist = SqrDist(iTween.PointOnPath(path, Wrap(percent)));
				if (dist < bestDist)
				{
					bestDist = dist;
					best = percent;
				}
			}

			if (interval <= 1f / resolution)
				break;
			half = interval;
		}

		return Wrap(Mathf.Round(best * resolution) / resolution);
	}
}
