// Stand-in for the Play Games plugin's platform: no Play Games services here. Its user signs in
// locally, and it keeps, prints and answers true to what is reported to it.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		static PlayGamesPlatform instance;
		/// <summary>The highest score per leaderboard id.</summary>
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		public readonly Dictionary<string, Achievement> Achievements = new Dictionary<string, Achievement>();

		public static PlayGamesPlatform Activate() {
			if (instance == null) { instance = new PlayGamesPlatform(); }
			Social.Active = instance;
			return instance;
		}
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }
		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Console.WriteLine("signed in");
			callback(true);
		}
		public void ReportScore(long score, string board, Action<bool> callback) {
			long kept;
			Scores[board] = Scores.TryGetValue(board, out kept) ? Math.Max(kept, score) : score;
			Console.WriteLine("score " + board + " " + Scores[board]);
			callback(true);
		}
		/// <summary>Unlocked once progress reaches 100.</summary>
		public void ReportProgress(string id, double progress, Action<bool> callback) {
			Achievement achievement;
			if (!Achievements.TryGetValue(id, out achievement)) { Achievements[id] = achievement = new Achievement { Id = id }; }
			achievement.IsUnlocked |= progress >= 100;
			Console.WriteLine(achievement);
			callback(true);
		}
		public void ShowLeaderboardUI(string id) {
			long kept;
			Scores.TryGetValue(id, out kept);
			Console.WriteLine("leaderboard " + id + " " + kept);
		}
	}
}
