// Stand-in for the Google Play services plug-in (sign-in, leaderboards, players, analytics, share,
// Android dialogs). Nothing is signed in or connected unless a test sets it; no network is used.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	// The namespace holds one type so that the game's using directive finds it.
	class PlayGamesPlatform { }
}

public enum GPConnectionState { STATE_CONNECTED, STATE_CONNECTING, STATE_DISCONNECTED }

public static class GooglePlayConnection
{
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
}

public class GPLoginHandler
{
	Action<bool> onResult;

	public static GPLoginHandler NewGPLoginHandler(Action<bool> onResult)
	{
		return new GPLoginHandler { onResult = onResult };
	}

	// There is no sign-in service here, so sign-in is refused.
	public void Login()
	{
		onResult(false);
	}
}

public enum GPBoardTimeSpan { ALL_TIME }
public enum GPCollectionType { GLOBAL }

public class GPScore
{
	public int rank;
	public string playerId;
	public long score;
}

// One in-memory board, highest score first; a test may add other players' scores.
public class GPLeaderBoard
{
	public static GPLeaderBoard board = new GPLeaderBoard();
	public static string currentPlayerId = "me";

	List<GPScore> scores = new List<GPScore>();

	public void SetScore(string playerId, long score)
	{
		scores.RemoveAll(s => s.playerId == playerId);
		scores.Add(new GPScore { playerId = playerId, score = score });
		scores.Sort((a, b) => b.score.CompareTo(a.score));
		for (int i = 0; i < scores.Count; i++)
			scores[i].rank = i + 1;
	}

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection)
	{
		return scores.Find(s => s.playerId == currentPlayerId);
	}

	public GPScore GetScore(int rank, GPBoardTimeSpan span, GPCollectionType collection)
	{
		return rank >= 1 && rank <= scores.Count ? scores[rank - 1] : null;
	}
}

public class GPSubmitScoreListHandler
{
	int type;
	Action<int, GPLeaderBoard> onResult;

	public static GPSubmitScoreListHandler NewGPSubmitScoreHandler(int type, Action<int, GPLeaderBoard> onResult)
	{
		return new GPSubmitScoreListHandler { type = type, onResult = onResult };
	}

	public void SubmitScore(long score)
	{
		if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
		{
			onResult(type, null);
			return;
		}
		GPLeaderBoard.board.SetScore(GPLeaderBoard.currentPlayerId, score);
		onResult(type, GPLeaderBoard.board);
	}
}

public class SA_Singleton<T> where T : class, new()
{
	static T _instance;
	public static T instance { get { return _instance ?? (_instance = new T()); } }
}

public class GooglePlayerTemplate
{
	public string playerId;
	public string name;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public Dictionary<string, GooglePlayerTemplate> players = new Dictionary<string, GooglePlayerTemplate>();

	public GooglePlayerTemplate GetPlayerById(string playerId)
	{
		GooglePlayerTemplate player;
		return players.TryGetValue(playerId, out player) ? player : null;
	}
}

// Keeps each request it is asked for.
public class SocialManager
{
	public static SocialManager Instance = new SocialManager();
	public List<string> requests = new List<string>();

	public void ShowAchievement() { requests.Add("achievement"); }
	public void ShowLeaderboard() { requests.Add("leaderboard"); }
	public void ShareApp(string title, string url) { requests.Add("share " + title + " " + url); }
}

public class GPAnalyticsManager
{
	public static GPAnalyticsManager Instance = new GPAnalyticsManager();
	public List<string> events = new List<string>();

	public void SendEvent(string category, string action, string label)
	{
		events.Add(category + "/" + action + "/" + label);
	}
}

public static class AndroidMessage
{
	public static void Create(string title, string message)
	{
		Debug.Log(title + ": " + message);
	}
}
