using UnityEngine;
using System.Collections.Generic;	// for List

/// <summary>
/// The game, on the main camera; every object finds it with
/// Camera.main.GetComponent<AdriftGame>(). Keeps the score, the level, the shot level and the
/// objects in play, and turns kills and misses into points.
/// </summary>
public class AdriftGame : MonoBehaviour
{
	public enum GameState
	{
		GAME_STARTING,
		GAME_LAUNCH_IDLE,
		GAME_PLAYING,
		GAME_PAUSED,
		GAME_TIPS_PAUSE,
		GAME_OVER,
		GAME_OVER_MENU
	}

	// DYING and DEAD stay last: MovingObject.Hit ignores every state from DYING on.
	public enum ObjectState
	{
		SPAWN,
		ALIVE,
		TOUCHED,
		TARGETED,
		DYING,
		DEAD
	}

	// METEOR stays first, so an object that never sets its type is a meteor.
	public enum ObjectType
	{
		METEOR,
		DESTROYER,
		DREADNOUGHT,
		CARRIER,
		ALLY,
		COW,
		SPACE_COW,
		SPACE_PIG,
		PORTOLET,
		SATELLITE
	}

	public enum GameType
	{
		ARCADE,
		TIMED
	}

	// Inspector vars
	// Downward, in units per second squared
	public float m_Gravity = -0.5f;
	public GameObject m_PointText;
	public ChargeMeter m_ChargeMeter;
	public int m_PointsPerKill = 10;
	// Speeds grow by this share for each level above the first
	public float m_LevelSpeedUp = 0.1f;
	public Station m_Station;
	public SpriteText m_ScoreText;
	// One of these joins the game every m_SpawnDelay seconds
	public GameObject[] m_SpawnPrefabs;
	public float m_SpawnDelay = 2.0f;
	public GameType m_GameType = GameType.ARCADE;
	public float m_StartDelay = 2.0f;
	// Seconds of play for each level
	public float m_LevelTime = 20.0f;
	// A timed game ends after this much play, an arcade game after this many misses
	public float m_GameTime = 60.0f;
	public int m_MaxMisses = 10;

	// Member vars
	public SoundManager m_SoundManager;

	const int m_MaxShotLevel = 5;

	GameState m_GameState;
	GameState m_PrevState;
	float m_fStateTime;
	float m_fPlayTime;
	float m_fNextSpawn;
	int m_nScore;
	int m_nLevel = 1;
	int m_nShotLevel = 1;
	int m_nMisses;
	List<GameObject> m_Objects = new List<GameObject>();
	// The targets of the next shot
	List<GameObject> m_Volley = new List<GameObject>();

	void Awake()
	{
		m_SoundManager = GetComponent<SoundManager>();
	}

	void Start()
	{
		StartGame(m_GameType);
	}

	public void StartGame(GameType type)
	{
		m_GameType = type;
		m_nScore = 0;
		m_nLevel = 1;
		m_nShotLevel = 1;
		m_nMisses = 0;
		m_fPlayTime = 0;
		
		foreach( GameObject obj in m_Objects )
		{
			if( obj )
				Destroy(obj);
		}
		m_Objects.Clear();
		m_Volley.Clear();
		
		SetGameState(GameState.GAME_STARTING);
	}

	void SetGameState(GameState state)
	{
		m_GameState = state;
		m_fStateTime = Time.time;
	}

	void Update()
	{
		m_Objects.RemoveAll(obj => !obj);
		
		switch( m_GameState )
		{
		case GameState.GAME_STARTING:
			if( Time.time > m_fStateTime + m_StartDelay )
			{
				// The meter's tanks are set up by now
				m_ChargeMeter.SetChargeLevel(m_nShotLevel);
				m_fNextSpawn = Time.time;
				SetGameState(GameState.GAME_PLAYING);
			}
			break;
		case GameState.GAME_PLAYING:
			m_fPlayTime += Time.deltaTime;
			if( (m_GameType == GameType.TIMED && m_fPlayTime >= m_GameTime) ||
				(m_GameType == GameType.ARCADE && m_nMisses >= m_MaxMisses) )
			{
				GameOver();
				break;
			}
			
			m_nLevel = 1 + (int)(m_fPlayTime / m_LevelTime);
			if( Time.time >= m_fNextSpawn )
			{
				GameObject prefab = m_SpawnPrefabs[Random.Range(0, m_SpawnPrefabs.Length)];
				AddObjectToScene(prefab, prefab.transform.position);
				m_fNextSpawn = Time.time + m_SpawnDelay;
			}
			
			UpdateTouch();
			break;
		}
		
		m_ScoreText.Text = m_nScore.ToString();
	}

	// While the pointer is down, the objects under it are touched; on release the station fires
	// at the volley
	void UpdateTouch()
	{
		if( Input.GetMouseButton(0) )
		{
			Vector3 pointer = Input.mousePosition;
			pointer.z = 0;
			
			foreach( GameObject obj in m_Objects )
			{
				MovingObject movingObj = obj.GetComponent<MovingObject>();
				if( !obj.active || movingObj.GetState() != ObjectState.ALIVE || !movingObj.GetBounds().Contains(pointer) )
					continue;
				
				// A satellite charges the station rather than being shot
				if( movingObj.GetObjectType() == ObjectType.SATELLITE )
				{
					movingObj.SetState(ObjectState.TOUCHED);
				}
				else if( m_Volley.Count < m_nShotLevel )
				{
					movingObj.SetState(ObjectState.TARGETED);
					m_Volley.Add(obj);
					m_SoundManager.PlaySound(SoundManager.SoundTypes.TARGET_SHIP);
				}
			}
		}
		else if( m_Volley.Count > 0 )
		{
			m_Station.Shoot(m_Volley.ToArray());
			m_Volley.Clear();
		}
	}

	void GameOver()
	{
		SetGameState(GameState.GAME_OVER);
		m_Volley.Clear();
		
		GetComponent<HighScores>().SaveHighScore(m_nScore, m_nLevel, m_GameType);
		HighScores.SetCameFrom(m_GameType);
	}

	void OnApplicationPause(bool pause)
	{
		if( pause && m_GameState != GameState.GAME_PAUSED )
		{
			m_PrevState = m_GameState;
			m_GameState = GameState.GAME_PAUSED;
		}
		else if( !pause && m_GameState == GameState.GAME_PAUSED )
		{
			m_GameState = m_PrevState;
		}
	}

	public GameState GetGameState()
	{
		return( m_GameState );
	}

	public int GetLevel()
	{
		return( m_nLevel );
	}

	// The world rectangle the camera shows, at depth z
	public Bounds GetScreenBounds(float z)
	{
		Camera cam = GetComponent<Camera>();
		float fHalfHeight = cam.orthographicSize;
		float fHalfWidth = fHalfHeight * Screen.width / Screen.height;
		Vector3 center = cam.transform.position;
		
		return( new Bounds(new Vector3(center.x, center.y, z), new Vector3(fHalfWidth * 2, fHalfHeight * 2, 0)) );
	}

	// The sprite's size around the object, in screen pixels
	public Bounds GetSpriteOnScreenBounds(GameObject obj)
	{
		PackedSprite sprite = obj.GetComponent<PackedSprite>();
		Vector3 half = new Vector3(sprite.width / 2, sprite.height / 2, 0);
		
		return( ToScreen(obj.transform.position - half, obj.transform.position + half) );
	}

	// The renderer's bounds, in screen pixels
	public Bounds GetOnScreenBounds(GameObject obj)
	{
		Bounds bounds = obj.renderer.bounds;
		
		return( ToScreen(bounds.min, bounds.max) );
	}

	Bounds ToScreen(Vector3 min, Vector3 max)
	{
		Camera cam = GetComponent<Camera>();
		Vector3 lo = cam.WorldToScreenPoint(min);
		Vector3 hi = cam.WorldToScreenPoint(max);
		lo.z = hi.z = 0;
		
		return( new Bounds((lo + hi) * 0.5f, hi - lo) );
	}

	// Scaled up with the level
	public float CalcSpeed(float min, float variance)
	{
		return( CalcVariance(min, variance) * (1.0f + (m_nLevel - 1) * m_LevelSpeedUp) );
	}

	// Between min and min + variance
	public float CalcVariance(float min, float variance)
	{
		return( min + Random.value * variance );
	}

	public GameObject AddObjectToScene(GameObject prefab, Vector3 position)
	{
		GameObject obj = (GameObject)Instantiate(prefab, position, Quaternion.identity);
		m_Objects.Add(obj);
		
		return( obj );
	}

	// A kill scores its points times the number of targets in the volley
	public void InvaderDestroyedCallback(GameObject obj, float multiplier)
	{
		int points = m_PointsPerKill * obj.GetComponent<MovingObject>().GetScoreValue() * (int)multiplier;
		m_nScore += points;
		
		ShowPoints(obj.transform.position, points).SetScale((int)multiplier);
	}

	// Negative points are a miss
	public void HitOrMiss(Vector3 position, int points)
	{
		m_nScore += points;
		if( points < 0 )
		{
			m_nMisses++;
		}
		
		if( points != 0 )
		{
			// The object left the screen, so show the points just inside the edge it left by
			Bounds screen = GetScreenBounds(position.z);
			Vector3 pos = new Vector3(Mathf.Clamp(position.x, screen.min.x + 2, screen.max.x - 2),
				Mathf.Clamp(position.y, screen.min.y + 2, screen.max.y - 2), position.z);
			
			PointText text = ShowPoints(pos, points);
			// A text at the top moves down, into the screen
			if( position.y > screen.center.y )
			{
				text.Invert();
			}
		}
	}

	PointText ShowPoints(Vector3 position, int points)
	{
		GameObject text = (GameObject)Instantiate(m_PointText, position, Quaternion.identity);
		text.GetComponent<SpriteText>().Text = points.ToString();
		
		return( text.GetComponent<PointText>() );
	}

	// The shot level is how many targets one volley may hold
	public void AddToShotLevel()
	{
		if( m_nShotLevel < m_MaxShotLevel )
		{
			m_nShotLevel++;
		}
	}

	public int GetShotLevel()
	{
		return( m_nShotLevel );
	}

	public void ChargeDone()
	{
		m_ChargeMeter.SetChargeLevel(m_nShotLevel);
	}

	public int ArrayCount(GameObject[] objects)
	{
		int count = 0;
		foreach( GameObject obj in objects )
		{
			if( obj != null )
				count++;
		}
		
		return( count );
	}
}
