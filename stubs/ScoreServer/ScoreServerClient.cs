// Stand-in for the game's leaderboard score server: it keeps the boards in memory, every score
// submitted to each (the player is "Guest"), and answers score requests best first.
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
			public List<KeyValuePair<string, string>> Scores = new List<KeyValuePair<string, string>>();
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
			boards[id].Scores.Add(new KeyValuePair<string, string>(User, score));
		}

		/// <summary>
		/// Friends only: the player's and their friends' scores; this server knows of no friends.
		/// Equal scores keep the order they were submitted in.
		/// </summary>
		public void GetScores(string id, bool friendsOnly, Action<List<LeaderboardScore>> callback)
		{
			var rows = boards[id].Scores.Where(s => !friendsOnly || s.Key == User).OrderByDescending(s => long.Parse(s.Value)).ToList();
			callback(rows.Select((s, rank) => new LeaderboardScore(rank, s.Key, s.Value)).ToList());
		}
	}
}
