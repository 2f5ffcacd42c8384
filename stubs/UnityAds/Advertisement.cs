// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialised; a shown ad is watched to the end unless a test says otherwise.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static AdPlayer player;

		// For tests only: the result of the next Show, then back to Finished. Nothing in the game or the host sets it.
		public static ShowResult NextResult { get; set; } = ShowResult.Finished;

		public static void Initialize(string gameId, bool testMode)
		{
			if (player != null) return;
			GameObject go = new GameObject("Unity Ads");
			Object.DontDestroyOnLoad(go);
			player = go.AddComponent<AdPlayer>();
		}

		public static bool IsReady(string placementId)
		{
			return player != null;
		}

		// The ad plays and its result comes on the next frame.
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = player != null ? NextResult : ShowResult.Failed;
			NextResult = ShowResult.Finished;
			Debug.Log("Unity Ads: " + placementId + " " + result);
			if (player != null) player.StartCoroutine(Answer(options.resultCallback, result));
			else if (options.resultCallback != null) options.resultCallback(result);
		}

		static IEnumerator Answer(Action<ShowResult> callback, ShowResult result)
		{
			yield return null;
			if (callback != null) callback(result);
		}

		class AdPlayer : MonoBehaviour
		{
		}
	}
}
