using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the trophy earned for the season's star total.
/// </summary>
public class SeasonTrophy : MonoBehaviour {
	
	public DCTab trophyTab;

	void OnEnable()
	{
		//	23.08.2015
		//	데이터가 넘어오지 않은 상태에서 Dimanic Load Game Scene 을 했을 경우
		//	준비동안 기다려준다.
		if (DataClass.Instance == null)
		{
			//	준비되지 않았음.
			return;
		}
		
		trophyTab.TabSelect(DCConst.GetTrophyType(DataClass.Instance.userData.seasonData.GetSeasonStarNum()));
	}
}
