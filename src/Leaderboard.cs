using UnityEngine;
using System;
using SimpleJson;

/// <summary>
/// The online scores screen. Coming from a game it posts that game type's best local score;
/// otherwise it asks for the scores. HighScores answers with the stats or the connect error.
/// </summary>
public class Leaderboard : MonoBehaviour
{
	// Inspector vars
	public SpriteText m_MessageText;
	public SpriteText m_StatsText;
	public SpriteText m_TopScoresText;
	public SpriteText m_RankScoresText;
	// The scores asked for when not coming from a game
	public AdriftGame.GameType m_GameType;

	void Start()
	{
		HighScores highScores = Camera.main.GetComponent<HighScores>();
		int cameFrom = HighScores.GetCameFrom();
		
		m_MessageText.Text = "Connecting...";
		if( cameFrom >= 0 )
		{
			m_GameType = (AdriftGame.GameType)cameFrom;
			HighScore best = highScores.GetHighestScoreOfType(m_GameType);
			HighScores.RemoveCameFrom();
			
			highScores.PostScore(best.m_Type, best.m_Score, best.m_Level, this);
		}
		else
		{
			highScores.GetOnlineScores((int)m_GameType, this);
		}
	}

	public void PopulateOnlineScores(Stats stats)
	{
		m_MessageText.Text = m_GameType + " scores";
		m_StatsText.Text = String.Format("Rank: {0}\nScore: {1}\nBest: {2} (level {3})\nAverage: {4} (level {5})",
			stats.m_Rank, stats.m_Score, stats.m_HighScore, stats.m_HighLevel, stats.m_AvgScore, stats.m_AvgLevel);
		m_TopScoresText.Text = ListScores(stats.m_TopScores, 1);
		m_RankScoresText.Text = ListScores(stats.m_RankScores, int.Parse(stats.m_StartRank));
	}

	public void ConnectError()
	{
		m_MessageText.Text = "Could not reach the scores server.";
	}

	// One line a score, numbered from the rank of the first
	static string ListScores(JsonArray scores, int rank)
	{
		string text = "";
		foreach( object score in scores )
		{
			text += (rank++) + ". " + score + "\n";
		}
		
		return( text.TrimEnd() );
	}
}
