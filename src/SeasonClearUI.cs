using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Season clear result screen; counts up the stars earned, shows trophy points and progresses
/// season achievements.
/// </summary>
public class SeasonClearUI : MonoBehaviour
{

	public Text seasonNumText;				//	season 정보 text
	public Text finalGetStarText;			//	You get xx stars text
	public GameObject finalGetStarEffect;	//	별개수 표시 이펙트 오브젝트.
	public Text getPointText;				//	트로피 획득 포인트 text

	public GameObject[] starObj;//	최종결과 별모양 배열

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

		// Stops any count animation left over from an earlier showing before starting a new one.
		DCAnimation.Stop(gameObject);
		finalGetStarEffect.SetActive(false);

		//	획득한 별 개수.
		int seasonStarNum = DataClass.Instance.userData.seasonData.GetSeasonStarNum();

		seasonNumText.text = (DataClass.Instance.userData.seasonData.seasonNum + 1).ToString();
		getPointText.text = string.Format("{0} pts", 
		                                  DCConst.GetTrophyReward( 
		                                  DCConst.GetTrophyType(seasonStarNum)));

		//	초기 활성화 된 게 없도록 초기화 한다.
		for (int i = 0; i < starObj.Length; i++)
		{
			starObj[i].SetActive(false);
		}

		// With zero stars there is nothing to animate, so the text is set directly and the
		// storyboard advances at once instead of waiting for FinalStarCount.
		if (seasonStarNum == 0)
		{
			//	9월 15일 조건값 = 0
			UpdateStartCount(0);
			GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("NEXT");
		}
		else
		{
			// Counts from 0 up to the star total, taking 0.2 seconds per star; for example, 5
			// stars take 1 second. FinalStarCount runs at the end and advances the storyboard.
			DCAnimation.AddCountAnim(gameObject,
			                  0, seasonStarNum, seasonStarNum, seasonStarNum * 0.2f,
			                  UpdateStartCount, FinalStarCount, true);
		}

		//	Achievement
		if (DataClass.Instance.userData.seasonData.seasonNum + 1== 1 && 
		    !DCAchievementManager.Instance.GetAchieveEntityByName("season1").isComplete)
		{
			//	season 1 clear
			DCAchievementManager.Instance.GetAchieveEntityByName("season1").Increase(1);
		}
		
		// Each milestone achievement increases only on clearing exactly that season (1, 5, 10, 50)
		// and only while not yet complete, so replaying a season does not count twice.
		if (DataClass.Instance.userData.seasonData.seasonNum + 1== 5 && 
		    !DCAchievementManager.Instance.GetAchieveEntityByName("season5").isComplete)
		{
			//	season 5 clear
			DCAchievementManager.Instance.GetAchieveEntityByName("season5").Increase(1);
		}
		
		if (DataClass.Instance.userData.seasonData.seasonNum + 1== 10 && 
		    !DCAchievementManager.Instance.GetAchieveEntityByName("season10").isComplete)
		{
			//	season 10 clear
			DCAchievementManager.Instance.GetAchieveEntityByName("season10").Increase(1);
		}
		
		if (DataClass.Instance.userData.seasonData.seasonNum + 1== 50 && 
		    !DCAchievementManager.Instance.GetAchieveEntityByName("season50").isComplete)
		{
			//	season 50 clear
			DCAchievementManager.Instance.GetAchieveEntityByName("season50").Increase(1);
		}

		//	모든 시즌클리어 3성 이상 클리어.
		if (DCConst.GetTrophyType(DataClass.Instance.userData.seasonData.GetSeasonStarNum()) == 0 && 
		    !DCAchievementManager.Instance.GetAchieveEntityByName("goldTrophy").isComplete)
		{
			//	모든 시즌클리어 3성 이상 클리어.
			DCAchievementManager.Instance.GetAchieveEntityByName("goldTrophy").Increase(1);
		}	
	}
	
	//	애니메이션 발생 중 별 개수에 대한 콜백
	void UpdateStartCount(long num)
	{
		// Called for each counted value; star num lights the star at index num-1.
		finalGetStarText.text = string.Format("YOU GET <color=yellow>{0}</color> STARTS", num);

		// A count of 0, or one above the number of star objects, lights no star but still updates
		// the text.
		if (num - 1 < 0 || num -1 >= starObj.Length) return;

		starObj[num - 1].SetActive(true);
	}

	//	최종결과 나왔을 경우의 처리.
	void FinalStarCount()
	{
		finalGetStarEffect.SetActive(true);
		GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("NEXT");
	}

	//	팝업 오픈 상태일 때 -> 보너스 스타 결과 화면에서 마지막 별 정보 바로 출력할 수 있도록 한다.
	public void StarNumComplete()
	{
		// Skips the animation and shows the final state: the first seasonStarNum stars lit and the
		// effect on.
		int seasonStarNum = DataClass.Instance.userData.seasonData.GetSeasonStarNum();

		for (int i = 0; i < starObj.Length; i++)
		{
			starObj[i].SetActive(( i < seasonStarNum) ? true : false);
		}

		//	결과 처리
		finalGetStarEffect.SetActive(true);
		finalGetStarText.text = string.Format("YOU GET <color=yellow>{0}</color> STARTS", seasonStarNum);
	
	}
}
