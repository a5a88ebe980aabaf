/*
 * UI button handlers for Google Play achievements, leaderboards and sharing. Achievements and
 * leaderboards open only when connected; otherwise a login dialogue is shown, and confirming it
 * starts a Google Play login.
 */
using UnityEngine;

public class SocialActivator : MonoBehaviour 
{
	public void ButtonAct_Achieve()
	{
		// When not connected, the achievement view is not opened; the login prompt appears
		// instead.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			SocialManager.Instance.ShowAchievement();
		}
		else
			Login();
	}
	
	public void ButtonAct_Leaderboard()
	{
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			SocialManager.Instance.ShowLeaderboard();
		}
		else
			Login();
	}
	
	public void ButtonAct_Share()
	{
		SocialManager.Instance.ShareApp("Animal friends rush", "market://details?id=kr.co.lanvomex.afr");
	}
	
	void Login()
	{
		Dialogue dig = 
			PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
		dig.Init(Localization.Get("login"), null, 
			Localization.Get("loginDesc"), 
			Localization.Get("login"), Localization.Get("no"), 
			(num) => 
			{
				// Button index 0 is the login button; any other choice leaves the user logged out.
				if(num == 0)
				{
					LoginAct();
				}
			}, null, null);
	}
	
	void LoginAct()
	{
		// The handler reports the login result to LoginReceiveInLoading.
		GPLoginHandler handler = GPLoginHandler.NewGPLoginHandler(LoginReceiveInLoading);
		handler.Login();	
	}
	
	void LoginReceiveInLoading(bool isLogin)
	{
	}
}
