// The start: does the engine's part (builds the scene, runs the frames) and plays a timed game as a
// user would, then opens the leaderboard, the credits and the store. It prints what a player would
// see and hear. With --offline the scores server stand-in is not started.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1.0f / 30;

	public static int Main(string[] args)
	{
		bool offline = args.Contains("--offline");
		UnityEngine.Random.seed = 2026;
		ScoresServer server = offline ? null : new ScoresServer();
		// The device's proxy setting: the stand-in, or with --offline a closed port
		HttpClient.DefaultProxy = new WebProxy(offline ? "http://127.0.0.1:1/" : server.Url);

		AdriftGame game = GameScene.Build(AdriftGame.GameType.TIMED);
		Player player = new Player(game);
		HashSet<PointText> shown = new HashSet<PointText>();
		bool wasPaused = false;
		for (float nextReport = 0; game.GetGameState() != AdriftGame.GameState.GAME_OVER; )
		{
			// Back from the background, the user looks away for a while
			if (Time.time < 27 || Time.time > 40)
				player.Act();
			Engine.Step(FrameTime);
			if (Time.time <= FrameTime)
				Console.WriteLine("device id: " + GUID.GetGUID());
			foreach (PointText text in UnityEngine.Object.FindObjectsOfType<PointText>())
			{
				if (shown.Add(text))
					Console.WriteLine("points text: " + text.GetComponent<SpriteText>().Text);
			}
			if (Time.time >= nextReport)
			{
				Report(game);
				nextReport += 1;
			}
			if (!wasPaused && Time.time >= 25)
			{
				wasPaused = true;
				Console.WriteLine("-- the app goes to the background");
				Engine.Pause(true);
				Run(2);
				Report(game);
				Console.WriteLine("-- the app comes back");
				Engine.Pause(false);
			}
		}
		Report(game);

		Console.WriteLine("saved high scores (timed):");
		int rank = 1;
		foreach (HighScore score in Camera.main.GetComponent<HighScores>().GetLocalScores(AdriftGame.GameType.TIMED))
			Console.WriteLine("  " + (rank++) + ". " + score.m_Score + " (level " + score.m_Level + ")");

		Console.WriteLine("-- leaderboard, after the game");
		ShowLeaderboard();
		Console.WriteLine("-- leaderboard, again");
		ShowLeaderboard();

		Console.WriteLine("-- credits");
		GameObject credits = new GameObject("Credits");
		Credits screen = credits.AddComponent<Credits>();
		screen.m_VersionText = credits.AddComponent<SpriteText>();
		Run(FrameTime);
		Console.WriteLine(screen.m_VersionText.Text);

		Console.WriteLine("-- buy full version");
		GameAds.BuyFullVersion();

		if (server != null)
			server.Dispose();
		return 0;
	}

	public static void Run(float seconds)
	{
		for (float end = Time.time + seconds; Time.time < end; )
			Engine.Step(FrameTime);
	}

	static void Report(AdriftGame game)
	{
		string objects = string.Join(", ", UnityEngine.Object.FindObjectsOfType<MovingObject>()
			.GroupBy(obj => obj.GetType().Name).OrderBy(kind => kind.Key).Select(kind => kind.Key + " " + kind.Count()));
		Console.WriteLine(String.Format("[{0,3:0}s] {1} score {2} level {3} shots {4} | {5}", Time.time, game.GetGameState(),
			game.m_ScoreText.Text, game.GetLevel(), game.GetShotLevel(), objects));
	}

	// Opens the screen and waits for the server's answer, or its failure
	public static Leaderboard OpenLeaderboard()
	{
		GameObject screen = new GameObject("Leaderboard");
		Leaderboard board = screen.AddComponent<Leaderboard>();
		board.m_GameType = AdriftGame.GameType.TIMED;
		board.m_MessageText = screen.AddComponent<SpriteText>();
		board.m_StatsText = new GameObject("Stats").AddComponent<SpriteText>();
		board.m_TopScoresText = new GameObject("Top").AddComponent<SpriteText>();
		board.m_RankScoresText = new GameObject("Around").AddComponent<SpriteText>();
		Engine.Step(FrameTime);
		for (int ii = 0; ii < 1000 && board.m_MessageText.Text == "Connecting..."; ++ii)
		{
			Thread.Sleep(10);
			Engine.Step(FrameTime);
		}
		return board;
	}

	// Prints the leaderboard's texts, then leaves it
	static void ShowLeaderboard()
	{
		Leaderboard board = OpenLeaderboard();
		foreach (SpriteText text in new SpriteText[] { board.m_MessageText, board.m_StatsText, board.m_TopScoresText, board.m_RankScoresText })
		{
			if (text.Text != "")
				Console.WriteLine(text.Text);
			UnityEngine.Object.Destroy(text.gameObject);
		}
		Engine.Step(FrameTime);
	}
}
