// Stand-in for the Google Play Games plug-in: a sign-in service, not rebuilt. Sign-in never
// succeeds; each answer comes on a later frame. Also the types the plug-in's own files name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform _instance;
		public static PlayGamesPlatform Instance { get { return _instance ?? (_instance = new PlayGamesPlatform()); } }
		public static PlayGamesPlatform Activate() { return Instance; }

		public bool IsAuthenticated() { return false; }
		public string GetUserDisplayName() { return string.Empty; }
		public void Authenticate(Action<bool> callback) { Later.Post(() => callback(false)); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI(string leaderboardId) { }
		public void ReportScore(long score, string leaderboardId, Action<bool> callback) { Later.Post(() => callback(false)); }
		public void ReportProgress(string achievementId, double progress, Action<bool> callback) { Later.Post(() => callback(false)); }
	}

	/// <summary>Runs the plug-in's answers on the frame after they were posted.</summary>
	internal class Later : MonoBehaviour
	{
		private static Later _runner;
		private readonly List<KeyValuePair<int, Action>> _queue = new List<KeyValuePair<int, Action>>();
		internal static void Post(Action answer)
		{
			if (_runner == null)
			{
				GameObject go = new GameObject("PlayGamesPlatform");
				DontDestroyOnLoad(go);
				_runner = go.AddComponent<Later>();
			}
			_runner._queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
		}
		private void Update()
		{
			foreach (var a in _queue.ToArray())
				if (a.Key < Time.frameCount) { _queue.Remove(a); a.Value(); }
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { Success = 0, SignInRequired = 4, InternalError = 8 }
	public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace GooglePlayGames.Native
{
	public interface TokenClient { }
}

namespace GooglePlayGames.Android
{
	internal static class AndroidClient { }
}
