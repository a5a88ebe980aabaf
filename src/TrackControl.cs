using UnityEngine;

// The track's start places for each game mode. A car anchor's children are the opponents' places.
public class TrackControl : MonoBehaviour
{
	public static TrackControl Instance;

	public Transform racingModePlayerPosAnchor;
	public Transform racingModeCarPosAnchor;
	public Transform championModePlayerPosAnchor;
	public Transform championModeCarPosAnchor;

	void Awake()
	{
		Instance = this;
	}

	public Transform GetRacingModePlayerPosAnchor()
	{
		return racingModePlayerPosAnchor;
	}

	public Transform GetRacingModeCarPosAnchor()
	{
		return racingModeCarPosAnchor;
	}

	public Transform GetChampionModePlayerPosAnchor()
	{
		return championModePlayerPosAnchor;
	}

	public Transform GetChampionModeCarPosAnchor()
	{
		return championModeCarPosAnchor;
	}
}
