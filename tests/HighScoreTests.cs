/*
 * Checks that HighScores keeps the best scores of each game type in order and reads them back
 * after a restart, that the came-from mark persists until removed, and that GUID creates its
 * device id once and reuses it. Each test starts with Play.NewDevice, so no saved settings carry
 * over between tests. A restart is modelled by reassigning PlayerPrefs.path and then building the
 * component again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HighScoreTests
{
	/// <summary>
	/// Resets the engine and steps one frame so the new HighScores has run its start-up and loaded
	/// whatever the current prefs file holds.
	/// </summary>
	static HighScores Load()
	{
		Engine.Reset();
		HighScores scores = new GameObject().AddComponent<HighScores>();
		Engine.Step(Play.Frame);
		return scores;
	}

	[Fact]
	public void TheBest25OfEachTypeAreKeptHighestFirstAndReadBack()
	{
		Play.NewDevice();
		HighScores scores = Load();
		// Because 7 and 30 share no factor, (ii * 7) % 30 visits each of 0..29 exactly once in a
		// scrambled order (0, 7, 14, 21, 28, 5, ...), so the list must sort rather than rely on
		// arrival order.
		for (int ii = 0; ii < 30; ++ii)
			scores.SaveHighScore((ii * 7) % 30, 1, AdriftGame.GameType.ARCADE);
		scores.SaveHighScore(500, 4, AdriftGame.GameType.TIMED);

		PlayerPrefs.path = PlayerPrefs.path;	// the next run
		scores = Load();

		// Range(5, 25) reversed is 29 down to 5: the five lowest ARCADE scores (0..4) fall off,
		// and the TIMED score is kept in its own list.
		Assert.Equal(Enumerable.Range(5, 25).Reverse(), scores.GetLocalScores(AdriftGame.GameType.ARCADE).Select(s => s.m_Score));
		Assert.Equal(500, scores.GetHighestScoreOfType(AdriftGame.GameType.TIMED).m_Score);
		Assert.Equal(4, scores.GetHighestScoreOfType(AdriftGame.GameType.TIMED).m_Level);
	}

	[Fact]
	public void AFullListTakesOnlyAHigherScoreAndATieGoesBelow()
	{
		Play.NewDevice();
		HighScores scores = Load();
		// Fills the list exactly: 100 down to 76.
		for (int ii = 0; ii < 25; ++ii)
			scores.SaveHighScore(100 - ii, 1, AdriftGame.GameType.ARCADE);

		scores.SaveHighScore(76, 2, AdriftGame.GameType.ARCADE);	// ties the last one: not kept
		scores.SaveHighScore(100, 3, AdriftGame.GameType.ARCADE);

		var list = scores.GetLocalScores(AdriftGame.GameType.ARCADE);
		Assert.Equal(25, list.Count);
		// The second 100 lands below the first one, at index 1, so the earlier entry with an equal
		// score stays ahead; 76 is pushed off, which leaves 77 last.
		Assert.Equal(new[] { 1, 3 }, list.Take(2).Select(s => s.m_Level));
		Assert.Equal(77, list.Last().m_Score);
	}

	[Fact]
	public void TheCameFromMarkIsKeptUntilRemoved()
	{
		Play.NewDevice();
		// A new device has no mark, which reads as -1.
		Assert.Equal(-1, HighScores.GetCameFrom());
		HighScores.SetCameFrom(AdriftGame.GameType.TIMED);
		PlayerPrefs.path = PlayerPrefs.path;
		Assert.Equal((int)AdriftGame.GameType.TIMED, HighScores.GetCameFrom());
		HighScores.RemoveCameFrom();
		Assert.Equal(-1, HighScores.GetCameFrom());
	}

	[Fact]
	public void TheDeviceIdIsMadeOnceAndReadBackOnTheNextRun()
	{
		Play.NewDevice();
		Engine.Reset();
		new GameObject().AddComponent<GUID>();
		Engine.Step(Play.Frame);
		System.Guid id = GUID.GetGUID();
		// A non-empty id shows that one was made on the first run, and the second run must load
		// this same id.
		Assert.NotEqual(System.Guid.Empty, id);

		PlayerPrefs.path = PlayerPrefs.path;
		Engine.Reset();
		new GameObject().AddComponent<GUID>();
		Engine.Step(Play.Frame);
		Assert.Equal(id, GUID.GetGUID());
	}
}
