/**
 * @file TrophyRecordUI   Trophy Record Screen User Interface Program
 * @brief Trophy Record Screen의 User Interface를 처리하는 프로그램
 * @date 2015.08.06
 */

using UnityEngine;
using UnityEngine.UI;

public class TrophyRecordUI : MonoBehaviour
{
	public RecordEntity[] rankEntity;
	public DCTab socialTab;
	/**
	 * @brief 초기화 함수
	 */
	public void OnEnable()
	{
		// Connected players submit right away, a pending connection shows tab 1, and any other
		// state shows tab 3.
		if( GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED )
		{
			UploadScore();
		}
		else if( GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING )
		{
			socialTab.TabSelect(1);
		}
		else
		{
			socialTab.TabSelect(3);
		}
	}
	
	void UploadScore()
	{
		// Tab 2 stays up while the submit is pending, and RecieveLeaderboard replaces it with tab
		// 0 or tab 4.
		socialTab.TabSelect(2);
		GameRecord gRecord = DataClass.Instance.userData.gameRecord;
		GPSubmitScoreListHandler scoreListHandler = GPSubmitScoreListHandler.NewGPSubmitScoreHandler(2, RecieveLeaderboard);
		scoreListHandler.SubmitScore(gRecord.GetSeasonTrophyScore());
	}
	
	void RecieveLeaderboard(int type, GPLeaderBoard leaderboard)
	{
		if( leaderboard == null )
		{
			socialTab.TabSelect(4);
			return;
		}
		socialTab.TabSelect(0);
		
		int stRank = 1;
		GPScore score = leaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
		if( score == null )
		{
			stRank = 1;
		}
		else
		{
			// The window starts two ranks above the player and never below 1; for example, rank 7
			// starts at 5, so rows cover ranks 5 to 9 with the player in the middle, and rank 1
			// starts at 1.
			stRank = Mathf.Clamp(score.rank - 2, 1, score.rank);
			// Skips ranks with no loaded score, giving up once past score.rank + 2.
			while( leaderboard.GetScore(stRank, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL) == null )
			{
				stRank++;
				if( stRank > score.rank + 2 )
				{
					break;
				}
			}
		}
		
		// Fills exactly five rows, and ranks with no score get -1 and an empty entry.
		for( int i=0; i<5; i++ )
		{
			GPScore curScore = leaderboard.GetScore(i + stRank, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
			if( curScore == null )
			{
				rankEntity[i].Init(-1, null, 0, false);
			}
			else
			{
				GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(curScore.playerId);
				// The last argument highlights only the current player's own row.
				rankEntity[i].Init(i + stRank, (player == null) ? "-" : player.name, curScore.score, score != null && score.playerId == curScore.playerId);
			}
		}
	}
	
	public void ButtonActToLogin()
	{
		socialTab.TabSelect(1);
		// The login result goes to LoginReceiveInLoading, which uploads the score on success.
		GPLoginHandler loginHandler = GPLoginHandler.NewGPLoginHandler(LoginReceiveInLoading);
		loginHandler.Login();
	}
	
	void LoginReceiveInLoading(bool isLogin)
	{
		if( isLogin )
		{
			UploadScore();
		}
		else
		{
			socialTab.TabSelect(3);
		}
	}
}
