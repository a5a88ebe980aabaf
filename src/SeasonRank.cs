/**
 * @file SeasonRank
 * @brief Season Clear의 Rank 결과 표시 화면
 * @date 2015. 10. 06
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the trophy points gained for the season just cleared.
/// </summary>
public class SeasonRank : MonoBehaviour
{
	public Text trophyPointText;
		
	void OnEnable()
	{
		//	트로피 point.
		
		//	23.08.2015
		//	데이터가 넘어오지 않은 상태에서 Dimanic Load Game Scene 을 했을 경우
		//	준비동안 기다려준다.
		if (DataClass.Instance == null)
		{
			//	준비되지 않았음.
			return;
		}
		
		// Points come from the trophy type for the season's star total, so they match the trophy
		// that SeasonTrophy shows.
		trophyPointText.text = string.Format("+{0} pts", 
		                                     DCConst.GetTrophyReward(
		                                     DCConst.GetTrophyType(DataClass.Instance.userData.seasonData.GetSeasonStarNum())));
	}

}
