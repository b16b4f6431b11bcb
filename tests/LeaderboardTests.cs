/*
 * Runs the leaderboard against a local ScoresServer reached through the default HTTP proxy, then
 * against an address that cannot be reached. The first test checks the rendered stats and score
 * lists as a second player's score arrives; the second checks the connect error and how results
 * handed to HighScores.NetworkResult reach the board.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	[Fact]
	public async Task APostedScoreComesBackAndAnotherPlayersScoreMovesRankAndAverages()
	{
		using (ScoresServer server = new ScoresServer())
		{
			HttpClient.DefaultProxy = new WebProxy(server.Url);
			Play.Game(AdriftGame.GameType.TIMED);
			Camera.main.GetComponent<HighScores>().SaveHighScore(500, 3, AdriftGame.GameType.TIMED);
			HighScores.SetCameFrom(AdriftGame.GameType.TIMED);

			// Opening the board shows the score saved just before, and it clears the came-from
			// mark, as the assertion after it checks.
			Leaderboard board = Program.OpenLeaderboard();
			Assert.Equal("Rank: 1\nScore: 500\nBest: 500 (level 3)\nAverage: 500 (level 3)", board.m_StatsText.Text);
			Assert.Equal(-1, HighScores.GetCameFrom());

			using (HttpClient otherDevice = new HttpClient())
				await otherDevice.GetStringAsync("http://scores.example/anb/?f=postscore&type=1&score=800&level=5&id=other&device=android");
			board = Program.OpenLeaderboard();
			// With 500 and 800 on the server, rank drops to 2, the average score is (500 + 800) /
			// 2 = 650 and the average level is (3 + 5) / 2 = 4.
			Assert.Equal("Rank: 2\nScore: 500\nBest: 500 (level 3)\nAverage: 650 (level 4)", board.m_StatsText.Text);
			Assert.Equal("1. 800\n2. 500", board.m_TopScoresText.Text);
			Assert.Equal("1. 800\n2. 500", board.m_RankScoresText.Text);
		}
	}

	[Fact]
	public void AnUnreachableServerShowsTheConnectErrorAndALateAnswerFillsTheBoardOnce()
	{
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1/");
		Play.Game(AdriftGame.GameType.TIMED);

		Leaderboard board = Program.OpenLeaderboard();
		// With no server answering, the board shows this message in place of stats.
		Assert.Equal("Could not reach the scores server.", board.m_MessageText.Text);

		HighScores scores = Camera.main.GetComponent<HighScores>();
		string json = "{\"rank\":\"4\",\"score\":\"10\",\"highscore\":\"30\",\"highlevel\":\"2\",\"avgscore\":\"20\",\"avglevel\":\"1.5\"," +
			"\"topscores\":[90,80],\"start_rank\":3,\"rankscores\":[50,40]}";
		scores.NetworkResult(json);
		// start_rank 3 numbers the rank list from 3, so 50 and 40 show as "3." and "4.".
		Assert.Equal("3. 50\n4. 40", board.m_RankScoresText.Text);
		scores.NetworkResult(json.Replace("50", "55"));
		// A second answer with changed scores leaves the text as it was, so the board takes only
		// the first result.
		Assert.Equal("3. 50\n4. 40", board.m_RankScoresText.Text);
	}
}
