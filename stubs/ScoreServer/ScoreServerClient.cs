// Stand-in for the game's leaderboard score server: it keeps the boards in memory, each user's
// best score per board (the player is "Guest"), and answers score requests best first.
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;

namespace ScoreServer
{
	public class ScoreServerClient : ILeaderboardInterface
	{
		const string User = "Guest";

		class Board
		{
			public string Name;
			public Dictionary<string, string> BestScores = new Dictionary<string, string>();
		}

		Dictionary<string, Board> boards = new Dictionary<string, Board>();

		public bool Online { get; private set; }

		public void Initialize()
		{
			Online = true;
		}

		public void AddLeaderboard(string id, string displayName)
		{
			boards[id] = new Board { Name = displayName };
		}

		public string GetLeaderboardName(string id)
		{
			return boards[id].Name;
		}

		public void SetScore(string id, string score)
		{
			Dictionary<string, string> best = boards[id].BestScores;
			if (!best.ContainsKey(User) || long.Parse(score) > long.Parse(best[User]))
				best[User] = score;
		}

		/// <summary>
		/// Friends only: the player and the friends this server knows of, which are none.
		/// </summary>
		public void GetScores(string id, bool friendsOnly, Action<List<LeaderboardScore>> callback)
		{
			var rows = boards[id].BestScores.Where(s => !friendsOnly || s.Key == User).OrderByDescending(s => long.Parse(s.Value)).ToList();
			callback(rows.Select((s, rank) => new LeaderboardScore(rank, s.Key, s.Value)).ToList());
		}
	}
}
