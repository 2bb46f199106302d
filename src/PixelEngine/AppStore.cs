using System;
using System.Collections.Generic;
using ScoreServer;

namespace PixelEngine
{
	public enum EAppStore
	{
		SonyStore = 0,
		VisionsStore = 1
	}

	/// <summary>
	/// The platform's services as this console has them: the Sony store, no ads, no title-safe
	/// margin, URLs open, and the game's score server for leaderboards.
	/// </summary>
	public static class AppStore
	{
		public static EAppStore StoreType
		{
			get { return EAppStore.SonyStore; }
		}

		public static IAdInterface AdInterface
		{
			get { return null; }
		}

		public static ILeaderboardInterface LeaderboardInterface { get; } = new ScoreServerClient();

		public static bool CanOpenURLs
		{
			get { return true; }
		}

		public static bool NeedsTitleSafeArea
		{
			get { return false; }
		}
	}

	public interface IAdInterface
	{
		void ShowBanner(string bannerName);
		void HideBanner(string bannerName);
	}

	public interface ILeaderboardInterface
	{
		bool Online { get; }
		void Initialize();
		void AddLeaderboard(string id, string displayName);
		string GetLeaderboardName(string id);
		void SetScore(string id, string score);
		void GetScores(string id, bool friendsOnly, Action<List<LeaderboardScore>> callback);
	}

	/// <summary>
	/// One leaderboard row; Rank is 0-based.
	/// </summary>
	public class LeaderboardScore
	{
		public LeaderboardScore(int rank, string user, string score)
		{
			Rank = rank;
			User = user;
			Score = score;
		}

		public int Rank { get; }
		public string User { get; }
		public string Score { get; }
	}
}
