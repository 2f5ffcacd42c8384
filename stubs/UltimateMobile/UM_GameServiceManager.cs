// Stand-in for Ultimate Mobile's game services (UM_GameServiceManager): keeps the achievements unlocked, the scores submitted and the screen last shown.
using System.Collections.Generic;
using UnityEngine;

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	readonly List<string> achievements = new List<string>();
	readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

	public IReadOnlyList<string> UnlockedAchievements { get { return achievements; } }
	public IReadOnlyList<KeyValuePair<string, long>> SubmittedScores { get { return scores; } }
	// The service's own screen the game last opened: "achievements" or "leaderboards".
	public string ShownScreen { get; private set; }

	public void Connect()
	{
		Debug.Log("Game services: connected");
	}

	public void UnlockAchievement(string id)
	{
		if (!achievements.Contains(id)) achievements.Add(id);
		Debug.Log("Game services: achievement " + id);
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		scores.Add(new KeyValuePair<string, long>(leaderboardId, score));
		Debug.Log("Game services: score " + score + " to " + leaderboardId);
	}

	public void ShowAchievementsUI()
	{
		ShownScreen = "achievements";
		Debug.Log("Game services: achievements [" + string.Join(", ", achievements) + "]");
	}

	public void ShowLeaderBoardsUI()
	{
		ShownScreen = "leaderboards";
		Debug.Log("Game services: scores [" + string.Join(", ", scores) + "]");
	}
}
