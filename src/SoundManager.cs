using UnityEngine;
using System;					// for Enum
using System.Collections;		// for IEnumerator
using System.Collections.Generic;	// for Dictionary and List

/// <summary>
/// Owns one AudioSource object per clip, keyed by the field name, and pauses, resumes or stops the
/// looping ones as the game state changes.
/// </summary>
public class SoundManager : MonoBehaviour
{
	// Inspector variables
	public AudioClip m_Laser;
	public AudioClip m_SaveLaser;
	public AudioClip m_Explode1;
	public AudioClip m_Explode2;
	public AudioClip m_Explode4;
	public AudioClip m_ExplodeMine;
	public AudioClip m_ExplodeMech;
	public AudioClip m_MineSplit;
	public AudioClip m_TractorBeam;
	public AudioClip m_AirlockLaunch;
	public AudioClip m_CowAbduct1;
	public AudioClip m_CowAbduct2;
	public AudioClip m_CowFall1;
	public AudioClip m_CowFall2;
	public AudioClip m_TargetShip;
	public AudioClip m_Charge;

	// Member variables
	private AdriftGame m_pGame;

	/// <summary>
	/// Count of outstanding tractor beam plays; the beam sound only stops once every PlaySound has
	/// been matched by a StopSound.
	/// </summary>
	private int m_nTBPlayCount;

	// Master list of sound objects
	private Dictionary<string, GameObject> m_SoundObjects;
	// Sound objects paused since they're looping
	private List<string> m_PausedSounds;

	// State variables
	private bool m_bIsPaused;
	private bool m_bIsGameOver;



	public enum SoundTypes
	{
		LASER,
		SAVE_LASER,
		EXPLODE,
		EXPLODE_BIG,
		EXPLODE_MINE,
		EXPLODE_MECH,
		MINE_SPLIT,
		TRACTOR_BEAM,
		AIRLOCK_LAUNCH,
		COW_ABDUCT,
		COW_FALL,
		TARGET_SHIP,
		CHARGE
	}

	// Use this for initialization
	void Start ()
	{
		// Needs a main camera carrying AdriftGame; Update reads the game state from it every
		// frame.
		m_pGame = Camera.main.GetComponent< AdriftGame >( );

		// Create master list
		m_SoundObjects = new Dictionary<string, GameObject>( 14 );

		/// Create room for paused list also...
		m_PausedSounds = new List<string>( 14 );

		m_nTBPlayCount = 0;

		// Keys must match the strings in GetSoundObject exactly; a mismatch throws
		// KeyNotFoundException there. Adding a key twice throws too.
		CreateSoundObject( m_Laser, "m_Laser" );
		CreateSoundObject( m_SaveLaser, "m_SaveLaser" );
		CreateSoundObject( m_Explode1, "m_Explode1" );
		CreateSoundObject( m_Explode2, "m_Explode2" );
		CreateSoundObject( m_Explode4, "m_Explode4" );
		CreateSoundObject( m_ExplodeMine, "m_ExplodeMine" );
		CreateSoundObject( m_ExplodeMech, "m_ExplodeMech" );
		CreateSoundObject( m_MineSplit, "m_MineSplit" );
		// Only the tractor beam loops, so it is the only sound the pause, resume and game-over
		// handling ever touches.
		CreateSoundObject( m_TractorBeam, "m_TractorBeam", true );
		CreateSoundObject( m_AirlockLaunch, "m_AirlockLaunch" );
		CreateSoundObject( m_CowAbduct1, "m_CowAbduct1" );
		CreateSoundObject( m_CowAbduct2, "m_CowAbduct2" );
		CreateSoundObject( m_CowFall1, "m_CowFall1" );
		CreateSoundObject( m_CowFall2, "m_CowFall2" );
		CreateSoundObject( m_TargetShip, "m_TargetShip" );
		CreateSoundObject( m_Charge, "m_Charge" );
	}

	// Update is called once per frame
	void Update ()
	{
		switch( m_pGame.GetGameState() )
		{
		case AdriftGame.GameState.GAME_TIPS_PAUSE:
		case AdriftGame.GameState.GAME_PAUSED:
			// The flag makes this run once per pause, so a loop is never added to the paused list
			// twice.
			if( !m_bIsPaused )
			{
				m_bIsPaused = true;

				// Loop through each obj in the dic, and add playing and loops to pausedlist
				//  so we can start them back up as they were
				foreach( KeyValuePair< string, GameObject > pair in m_SoundObjects )
				{
					GameObject pObj = pair.Value;
					// Only sounds that are both playing and looping are recorded; one-shots are
					// left to finish while paused.
					if( pObj && pObj.audio.isPlaying && pObj.audio.loop )
					{
						pObj.audio.Pause();
						m_PausedSounds.Add( pair.Key );
					}
				}
			}
			break;
		case AdriftGame.GameState.GAME_LAUNCH_IDLE:
		case AdriftGame.GameState.GAME_PLAYING:
			if( m_bIsPaused )
			{
				m_bIsPaused = false;

				// Start back up anything that was paused (via our pausedList)
				foreach( string pKey in m_PausedSounds )
				{
					// should be safe to hard-reference this before using it
					GameObject pObj = m_SoundObjects[ pKey ];
					// Only sounds recorded at pause are restarted, so a loop stopped before the
					// pause stays silent.
					if( pObj && !pObj.audio.isPlaying && pObj.audio.loop )
					{
						pObj.audio.Play();
					}
				}
				
				m_PausedSounds.Clear();
			}
			break;
		case AdriftGame.GameState.GAME_OVER:
		case AdriftGame.GameState.GAME_OVER_MENU:
			// Loops are stopped rather than paused, so nothing is resumed after a game over.
			if( !m_bIsGameOver )
			{
				m_bIsGameOver = true;

				// Loop through each obj in the dic, and stop any music
				//  now regardless of play state
				foreach( KeyValuePair< string, GameObject > pair in m_SoundObjects )
				{
					GameObject pObj = pair.Value;
					if( pObj && pObj.audio.isPlaying && pObj.audio.loop )
					{
						pObj.audio.Stop();
					}
				}
			}
			break;
		case AdriftGame.GameState.GAME_STARTING:
			// A new game after game over or from a paused menu resets the beam count, so stale
			// plays cannot hold the beam on.
			if( m_bIsGameOver )
			{
				m_bIsGameOver = false;
				m_nTBPlayCount = 0;
			}
			else if( m_bIsPaused )
			{
				m_bIsPaused = false;
				// but don't start music, cuz we're starting from the game menu
				m_nTBPlayCount = 0;
				// The paused loops are dropped, not resumed, because the new game starts from the
				// menu.
				m_PausedSounds.Clear();
			}
			break;
		}
	}

	// helper method to create each audio object
	void CreateSoundObject( AudioClip clip, string key )
	{
		CreateSoundObject( clip, key, false );
	}

	// helper method to create each audio object
	void CreateSoundObject( AudioClip clip, string key, bool loop )
	{
		GameObject soundObj = new GameObject();
		soundObj.AddComponent<AudioSource>();
		soundObj.audio.clip = clip;
		// Don't loop anything for OnAwake, we control SoundManager
		soundObj.audio.playOnAwake = false;
		// Loop is only ever set on, never off; non-looping sources keep the AudioSource default.
		if( loop )
			soundObj.audio.loop = true;

		// add obj to master list
		m_SoundObjects.Add( key, soundObj );
	}

	// helper method to return the appropriate sound object
	GameObject GetSoundObject( SoundTypes type )
	{
		GameObject soundObj = null;

		// One draw per call picks between the two variants of a sound; below 0.5 gives the first.
		float randValue = UnityEngine.Random.value;
		
		switch( type )
		{
		case SoundTypes.LASER:
			soundObj = m_SoundObjects[ "m_Laser" ];
			break;
		case SoundTypes.SAVE_LASER:
			soundObj = m_SoundObjects[ "m_SaveLaser" ];
			break;
		case SoundTypes.EXPLODE:
			if( randValue < 0.5f )
				soundObj = m_SoundObjects[ "m_Explode1" ];
			else
				soundObj = m_SoundObjects[ "m_Explode2" ];

			// Pitch is changed on the shared source each call, so it also affects that clip if it
			// is still playing.
			soundObj.audio.pitch = UnityEngine.Random.Range( 1f, 1.25f );
			break;
		case SoundTypes.EXPLODE_BIG:
			soundObj = m_SoundObjects[ "m_Explode4" ];
			soundObj.audio.pitch = UnityEngine.Random.Range( 1f, 1.25f );
			break;
		case SoundTypes.EXPLODE_MINE:
			soundObj = m_SoundObjects[ "m_ExplodeMine" ];
			soundObj.audio.pitch = UnityEngine.Random.Range( 1f, 1.25f );
			break;
		case SoundTypes.EXPLODE_MECH:
			soundObj = m_SoundObjects[ "m_ExplodeMech" ];
			// The mech explosion varies wider and lower than the others, 0.9 to 1.2 against 1 to
			// 1.25.
			soundObj.audio.pitch = UnityEngine.Random.Range( 0.9f, 1.2f );
			break;
		case SoundTypes.MINE_SPLIT:
			soundObj = m_SoundObjects[ "m_MineSplit" ];
			break;
		case SoundTypes.TRACTOR_BEAM:
			soundObj = m_SoundObjects[ "m_TractorBeam" ];
			break;
		case SoundTypes.AIRLOCK_LAUNCH:
			soundObj = m_SoundObjects[ "m_AirlockLaunch" ];
			break;
		case SoundTypes.COW_ABDUCT:
			if( randValue < 0.5f )
				soundObj = m_SoundObjects[ "m_CowAbduct1" ];
			else
				soundObj = m_SoundObjects[ "m_CowAbduct2" ];
			break;
		case SoundTypes.COW_FALL:
			if( randValue < 0.5f )
				soundObj = m_SoundObjects[ "m_CowFall1" ];
			else
				soundObj = m_SoundObjects[ "m_CowFall2" ];
			break;
		case SoundTypes.TARGET_SHIP:
			soundObj = m_SoundObjects[ "m_TargetShip" ];
			break;
		case SoundTypes.CHARGE:
			soundObj = m_SoundObjects[ "m_Charge" ];
			break;
		}

		return soundObj;
	}

	// Public methods

	// Set the master volume for all sound objs, volume must be [0,1]
	public void SetVolume( float volume )
	{
		// Safety checks, don't see why this isn't done on Unity's side
		if( volume < 0 )	volume = 0;
		// Volume is clamped to 0..1; for example 1.5 becomes 1 and -0.2 becomes 0.
		if( volume  > 1 ) 	volume = 1;

		// Loop through each sound object and ajust the volume
		foreach( GameObject soundObj in m_SoundObjects.Values )
		{
			soundObj.audio.volume = volume;
		}
	}

	// Set the pitch for a specific sound type
	public void SetPitch( SoundTypes type, float pitch )
	{
		// Get sound object from specific type
		GameObject pSoundObj = GetSoundObject( type );

		// A random pick is made for types with two variants, so only one of the pair gets this
		// pitch.
		if( pSoundObj )
		{
			pSoundObj.audio.pitch = pitch;
		}
	}

	// Accepts SoundType and EventCalled will play it
	public void PlaySound( SoundTypes type )
	{
		// I'd use a refcounter or something here but I don't really care
		//  there's really not so many tractor beam granctions ... i think
		if( type == SoundTypes.TRACTOR_BEAM )
			m_nTBPlayCount++;

		// Get sound object based on type
		GameObject pSoundObj = GetSoundObject( type );

		// if there is a valid sound object
		if( pSoundObj )
		{
			// if it's already playing, stop it (shouldn't happen)
			if( pSoundObj.audio.isPlaying )
				pSoundObj.audio.Stop();

			pSoundObj.audio.Play();
		}
	}

	// Stop a looping sounds (only used for tractorbeam now)
	public void StopSound( SoundTypes type )
	{
		if( type == SoundTypes.TRACTOR_BEAM )
			m_nTBPlayCount--;

		// Get sound object, make sure it valid, and playing
		GameObject pSoundObj = GetSoundObject( type );
		if( pSoundObj && pSoundObj.audio.isPlaying )
		{
			// With two beams playing, the first StopSound brings the count from 2 to 1 and the
			// sound keeps playing.
			if( m_nTBPlayCount <= 0)
				pSoundObj.audio.Stop();
		}
	}
}
