using UnityEngine;

/// <summary>
/// Player's station; it spins while the game runs and fires one laser per selected target.
/// </summary>
public class Station : MonoBehaviour
{
	// Inspector vars
	public GameObject				m_Laser;
	public GameObject				m_SaveLaser;
	public GameObject				m_MeteorLaser;
	
	// Member vars
	private AdriftGame				m_pGame;

	// Use this for initialization
	void Start ()
	{
		m_pGame = Camera.main.GetComponent< AdriftGame >( );
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch( m_pGame.GetGameState() )
		{
		case AdriftGame.GameState.GAME_TIPS_PAUSE:
		case AdriftGame.GameState.GAME_PAUSED:
			// Freeze!
			break;
		default:
			// The first rotate rotates 'n degrees per second'
			this.transform.Rotate( 0, Time.deltaTime * 10, 0 );

			// The second rotate rotates with time based on the
			// number of seconds passed since last frame (delt T)
			this.transform.RotateAround(
				Vector3.down, Time.deltaTime / 4 );
			break;
		}
	}

	/// <summary>
	/// Null entries are skipped, but every non-null entry must carry a MovingObject or this throws.
	/// </summary>
	public void Shoot( GameObject[] invaders )
	{
		bool playRegular = false;
		bool playMeteor = false;
		// when we call our one function, create a new laser object

		// Iterate over each invader, fire a laser for each
		foreach( GameObject invader in invaders )
		{
			if( invader == null )
				continue;

			MovingObject invaderObj = invader.GetComponent<MovingObject>();

			// Instantiate the laser prefab matching the invader type,
			// placed at the position of this station with no rotation.
			GameObject tempLaser;
			switch( invaderObj.GetObjectType() )
			{
			case AdriftGame.ObjectType.COW:
			case AdriftGame.ObjectType.SPACE_COW:
			case AdriftGame.ObjectType.SPACE_PIG:
				// Animals get the save laser and the save sound rather than the attack laser.
				playMeteor = true;
				tempLaser = (GameObject)Instantiate( 
					m_SaveLaser, transform.position, 
					Quaternion.identity );
				break;
			case AdriftGame.ObjectType.METEOR:
				playMeteor = true;
				tempLaser = (GameObject)Instantiate( 
					m_MeteorLaser, transform.position, 
					Quaternion.identity );
				break;
			default:
				playRegular = true;
				tempLaser = (GameObject)Instantiate( 
					m_Laser, transform.position, 
					Quaternion.identity );
				break;
			}


			// Get the script handle
			Laser tempLaserScript = tempLaser.GetComponent< Laser >();
			// Set each invader being targeted
			tempLaserScript.SetTarget( invader );

			// Modify points for count of current invaders
			invaderObj.SetMultiplier( m_pGame.ArrayCount( invaders ) );

			// Fire this UFO!
			tempLaserScript.SetState( AdriftGame.ObjectState.ALIVE );
		}

		// Play the sound fo the current shot - only play
		//  sound once
		if( playRegular )
			m_pGame.m_SoundManager.PlaySound( SoundManager.SoundTypes.LASER );
		// Each laser sound plays at most once per volley, however many targets were hit.
		if( playMeteor )
			m_pGame.m_SoundManager.PlaySound( SoundManager.SoundTypes.SAVE_LASER );
	}
}
