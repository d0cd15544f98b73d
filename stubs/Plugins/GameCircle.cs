// Stand-in for Amazon GameCircle (GameCircle calls and GameCircleManager's result events): the service is ready at init,
// achievement progress and scores are kept, reported as done and printed; the overlays print what they would show.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameCircleManager : MonoBehaviour
{
	public static Action serviceReadyEvent, updateAchievementSucceededEvent, submitScoreSucceededEvent;
	public static Action<string> serviceNotReadyEvent, updateAchievementFailedEvent, submitScoreFailedEvent;
}

public static class GameCircle
{
	static Dictionary<string, float> progress = new Dictionary<string, float>();
	static Dictionary<string, long> scores = new Dictionary<string, long>();

	public static void init(bool supportsAchievements, bool supportsLeaderboards, bool supportsWhispersync, bool showSignInPage)
	{
		Console.WriteLine("GameCircle: service ready");
		GameCircleManager.serviceReadyEvent?.Invoke();
	}

	public static void updateAchievementProgress(string id, float percent)
	{
		progress[id] = percent;
		Console.WriteLine("GameCircle: achievement " + id + " at " + percent + "%");
		GameCircleManager.updateAchievementSucceededEvent?.Invoke();
	}

	public static void submitScore(string id, long score)
	{
		scores[id] = score;
		Console.WriteLine("GameCircle: score " + score + " on " + id);
		GameCircleManager.submitScoreSucceededEvent?.Invoke();
	}

	public static void showAchievementsOverlay()
	{
		Console.WriteLine("GameCircle achievements:");
		foreach (KeyValuePair<string, float> a in progress) Console.WriteLine("  " + a.Key + " " + a.Value + "%");
	}

	public static void showLeaderboardsOverlay()
	{
		Console.WriteLine("GameCircle leaderboards:");
		foreach (KeyValuePair<string, long> s in scores) Console.WriteLine("  " + s.Key + " " + s.Value);
	}
}
