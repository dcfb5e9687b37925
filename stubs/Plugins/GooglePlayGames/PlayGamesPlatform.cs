// Stands in for Google Play Games: Activate makes it Social's platform, on which the device's player signs in and what is reported is kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;

		/// <summary>What was reported: achievements by id, the last score of each leaderboard.</summary>
		public readonly Dictionary<string, IAchievement> Achievements = new Dictionary<string, IAchievement>();
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		public static bool DebugLogEnabled { get; set; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if (instance == null)
				InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser { get { return this; } }
		public string userName { get { return Environment.UserName; } }
		public string id { get { return SystemInfo.deviceUniqueIdentifier; } }
		public bool underage { get { return false; } }
		/// <summary>
		/// Signs in at once and always reports success, unlike Google Play Games, which signs the
		/// player in to their Google account and can report failure.
		/// </summary>
		public void Authenticate(Action<bool> callback) { callback(true); }
		public IAchievement CreateAchievement() { return new Achievement { platform = this }; }
		public void LoadAchievements(Action<IAchievement[]> callback) { callback(Achievements.Values.ToArray()); }
		/// <summary>
		/// Keeps the last score reported even when it is lower, whereas Google Play Games
		/// leaderboards keep the player's best score.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback) { Scores[board] = score; callback(true); }
		public void ShowAchievementsUI() { Debug.Log("Achievements: " + string.Join(", ", Achievements.Values.Select(a => a.id + " " + a.percentCompleted + "%"))); }
		public void ShowLeaderboardUI() { Debug.Log("Leaderboards: " + string.Join(", ", Scores.Select(s => s.Key + " " + s.Value))); }

		class Achievement : IAchievement
		{
			internal PlayGamesPlatform platform;
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100; } }
			public DateTime lastReportedDate { get; private set; }
			public void ReportProgress(Action<bool> callback) { lastReportedDate = DateTime.Now; platform.Achievements[id] = this; callback(true); }
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
