/*
 * Keeps a local list of at most 25 scores per game type, stored as JSON in PlayerPrefs, loaded in
 * Awake and kept in descending order by SaveHighScore. PostScore and GetOnlineScores build a query
 * and run the request in the handleAction coroutine. The reply is parsed into Stats and handed to
 * the Leaderboard held in m_Leaderboard. That field holds one requester, so a newer request
 * replaces one still waiting. The CameFrom helpers keep one game type in PlayerPrefs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using SimpleJson;

/// <summary>
/// Server reply fields as read by ParseScores; all except the two arrays stay as text.
/// </summary>
public class Stats
{
	public string m_Rank;
	public string m_Score;
	public string m_HighScore;
	public string m_HighLevel;
	public string m_AvgScore;
	public string m_AvgLevel;
	public JsonArray m_TopScores;
	
	public string m_StartRank;
	public JsonArray m_RankScores;
}

public class HighScore
{
	public int m_Type;
	public int m_Score;
	public int m_Level;
};

public class HighScores : MonoBehaviour
{
	const string m_pArcadeKey = "ArcadeScores";
	const string m_pTimedKey = "TimedScores";
	
	const string m_BaseUrl = "http://scores.example/anb/?";
	const int	m_NumScores = 25;
	
	public delegate void NetworkCallback(string text);
	
	List<HighScore> m_ArcadeScores;
	List<HighScore> m_TimedScores;
	Stats		m_Stats;
	
	Leaderboard m_Leaderboard;
	
	string m_Url;
	int m_Type;
	
	const string m_CameFromKey = "CameFrom";
	
	public static void SetCameFrom(AdriftGame.GameType type)
	{
		PlayerPrefs.SetInt(m_CameFromKey, (int)(type));
		PlayerPrefs.Save();
	}
	
	public static int GetCameFrom()
	{
		// Returns -1 when no game type has been stored.
		if(PlayerPrefs.HasKey(m_CameFromKey))
		{
			return PlayerPrefs.GetInt(m_CameFromKey);
		}
		
		return(-1);
	}
	
	public static void RemoveCameFrom()
	{
		PlayerPrefs.DeleteKey(m_CameFromKey);
		PlayerPrefs.Save();
	}
	
	void Awake()
	{
		if(PlayerPrefs.HasKey(m_pArcadeKey))
		{
			string scores = PlayerPrefs.GetString(m_pArcadeKey);
			HighScore[] highscores = SimpleJson.SimpleJson.DeserializeObject<HighScore[]>(scores);
			m_ArcadeScores = new List<HighScore>(highscores);
			// SaveHighScore treats Capacity as the size limit, so it is pinned to m_NumScores
			// after loading.
			m_ArcadeScores.Capacity = m_NumScores;
		}
		else
		{
			m_ArcadeScores = new List<HighScore>(m_NumScores);
		}
		if(PlayerPrefs.HasKey(m_pTimedKey))
		{
			string scores = PlayerPrefs.GetString(m_pTimedKey);
			HighScore[] highscores = SimpleJson.SimpleJson.DeserializeObject<HighScore[]>(scores);
			m_TimedScores = new List<HighScore>(highscores);
			m_TimedScores.Capacity = m_NumScores;
		}
		else
		{
			m_TimedScores = new List<HighScore>(m_NumScores);
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public List<HighScore> GetLocalScores(AdriftGame.GameType type)
	{
		switch(type)
		{
		case(AdriftGame.GameType.ARCADE):
			return m_ArcadeScores;
		case(AdriftGame.GameType.TIMED):
			return m_TimedScores;
		default:
			return null;
		}
				
	}
	
	public HighScore GetHighestScoreOfType(AdriftGame.GameType type)
	{
		List<HighScore> scores = GetLocalScores(type);
		if(scores != null && scores.Count > 0)
		{
			return scores[0];
		}
		
		return null;
	}
	
	public void SaveHighScore(int score, int level, AdriftGame.GameType type)
	{
		HighScore newScore = new HighScore();
		newScore.m_Type = (int)(type);
		newScore.m_Score = score;
		newScore.m_Level = level;
		bool found = false;
		
		List<HighScore> scores = null;
		string key = string.Empty;
		
		switch(type)
		{
		case AdriftGame.GameType.ARCADE:
			scores = m_ArcadeScores;
			key = m_pArcadeKey;
			break;
		case AdriftGame.GameType.TIMED:
			scores = m_TimedScores;
			key = m_pTimedKey;
			break;
		}
		                   
		if(scores != null)
		{
			// A new score goes before the first strictly lower score, so ties go after existing
			// entries: [500, 300] plus 400 becomes [500, 400, 300].
			for(int ii=0; ii < scores.Count; ++ii)
			{
				HighScore sc = scores[ii];
				if(score > sc.m_Score)
				{
					//check if we are full
					if(scores.Count == scores.Capacity)
					{
						// When the list is full the lowest entry is dropped first, so Count never
						// exceeds Capacity and the list never grows.
						scores.RemoveAt(scores.Count -1);
					}
					scores.Insert(ii, newScore);
					found = true;
					break;
				}				
			}
				
			// A score no higher than any entry is appended only while there is room.
			if(!found && (scores.Count < scores.Capacity))
			{
				scores.Add(newScore);
			}
			
			// The list is written back on every call, even when the new score did not place.
			string jsonStr = SimpleJson.SimpleJson.SerializeObject(scores);
			PlayerPrefs.SetString(key, jsonStr);
			PlayerPrefs.Save();

		}
	}
	
	public void PostScore(int type, int score, int level, Leaderboard leaderboard)
	{
		m_Type = type;
		m_Leaderboard = leaderboard;
		
		System.Guid guid = GUID.GetGUID();
		
		// The query carries the type, score, level and the GUID kept in PlayerPrefs, followed by
		// the device string.
		string url = String.Format(m_BaseUrl + "f=postscore&type={0}&score={1}&level={2}&id={3}",type, score, level, guid);
		url += "&device=" + GUID.GetDeviceType();
		
		WWW www = new WWW(url);
		StartCoroutine(handleAction(www, NetworkResult));
	}
	
	public void GetOnlineScores(int type, Leaderboard leaderboard)
	{
		m_Leaderboard = leaderboard;
		
		System.Guid guid = GUID.GetGUID();
		
		string url = String.Format(m_BaseUrl + "f=getscores&type={0}&id={1}",type, guid);
		url += "&device=" + GUID.GetDeviceType();
		
		WWW www = new WWW(url);
		StartCoroutine(handleAction(www, NetworkResult));
	}
	
	void ParseScores(string json)
	{
		JsonObject obj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(json);
		Dictionary<string, System.Object> ht = obj.GetDictionary();
		
		m_Stats = new Stats();
		
		// Each key must be present and hold the cast type, or the indexer or the cast throws.
		m_Stats.m_Rank = (string)(ht["rank"]);
		m_Stats.m_Score = (string)(ht["score"]);
		m_Stats.m_HighScore = (string)(ht["highscore"]);
		m_Stats.m_HighLevel = (string)(ht["highlevel"]);
		m_Stats.m_AvgScore = (string)(ht["avgscore"]);
		m_Stats.m_AvgLevel = (string)(ht["avglevel"]);
		m_Stats.m_TopScores = (JsonArray)(ht["topscores"]);
		
		// start_rank is read with ToString rather than a cast, so a numeric value is accepted.
		m_Stats.m_StartRank = ht["start_rank"].ToString();
		m_Stats.m_RankScores = (JsonArray)(ht["rankscores"]);
	}
	
	public void NetworkResult(string text)
	{
		ParseScores(text);
		
		// The leaderboard is cleared after one delivery, so a reply reaches its requester only
		// once.
		if(m_Leaderboard != null)
		{
			m_Leaderboard.PopulateOnlineScores(m_Stats);
			m_Leaderboard = null;
		}
	}
	
	System.Collections.IEnumerator handleAction(WWW www, NetworkCallback callback)
	{
		// Waits until the request finishes; the WWW is disposed after either outcome.
		yield return www;
	
		if (www.error == null)
		{
			if(callback != null)
			{
	            callback(www.text);
				callback = null;
			}
        }
		else
		{
			// On error no callback runs; m_Leaderboard gets ConnectError instead and stays set.
			m_Leaderboard.ConnectError();
		}
		
        www.Dispose();
    }
}
