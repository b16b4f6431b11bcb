using UnityEngine;

/// <summary>
/// Invader that zigzags down in fall and sideways steps, may beam up a cow, and then rises off the
/// top of the screen.
/// </summary>
public class Wedge : MovingObject
{
	// Member vars
	private MoveDirection m_NextDirection;
	private WedgeMoveState m_MoveState;
	public GameObject m_Cow;
	private float m_fZagDistance;
	private float m_fFallDistance;
	Vector3 m_Velocities;
	Vector3 m_StateStartPos;
	LineRenderer m_TractorBeam;
	float m_fBeamLength;
	GameObject m_pAbductee;

	// Inspector vars
	public float m_ZagDistanceVariance = 2;
	public float m_ZagDistanceMin = 2;
	public float m_FallDistanceVariance = 1;
	public float m_FallDistanceMin = 1;
	public float m_BeamSpeed = 10;
	public float m_AbductOdds = 0.1f;
	public float m_AbductYMinThreshold = -5;
	public float m_AbductYMaxThreshold = +7;
	public float m_VelocityYMin;
	public float m_VelocityYVariance;
	public float m_VelocityXMin;
	public float m_VelocityXVariance;

	// Sprite values
	private int WedgeSpriteAnimIdle;
	private int WedgeSpriteAnimTarget = 1;

	public enum MoveDirection
	{
		MOVE_LEFT,
		MOVE_RIGHT
	}

	public enum WedgeMoveState
	{
		FALL,
		ZAG_RIGHT,
		ZAG_LEFT,
		BEAM_ON,
		ABDUCT,
		BEAM_OFF,
		RISE
	}

	// Use this for initialization
	void Start ()
	{
		m_ObjectType = AdriftGame.ObjectType.DREADNOUGHT;

		m_TractorBeam = GetComponent<LineRenderer>();
		
		// Randomly pick first direction
		m_NextDirection = ( Random.value < 0.5f ? MoveDirection.MOVE_LEFT : MoveDirection.MOVE_RIGHT );

		// Calculate zag/fall distances
		float spawnPosX = 0.0f;
		// The zag distance is fixed at spawn so it can bound the spawn position below.
		m_fZagDistance = m_pGame.CalcVariance( m_ZagDistanceMin, m_ZagDistanceVariance );
		m_fFallDistance = m_pGame.CalcVariance( m_FallDistanceMin, m_FallDistanceVariance );

		// depending on direction, decide where to spawn
		if( m_NextDirection == MoveDirection.MOVE_LEFT )
		{
			// spawn on right portion of screen
			spawnPosX = m_stScreenBounds.min.x + m_pSprite.width/2 + m_fZagDistance +
				Random.value*(m_stScreenBounds.size.x - m_pSprite.width -
				              m_fZagDistance);
		}
		else
		{
			// spawn on left portion of screen
			spawnPosX = m_stScreenBounds.min.x + m_pSprite.width/2 +
				Random.value*(m_stScreenBounds.size.x - m_pSprite.width -
				              m_fZagDistance);
		}

		// Spawn off the top of the screen
		float spawnPosY = m_stScreenBounds.max.y + m_pSprite.height;
		
		transform.position = new Vector3( spawnPosX, spawnPosY,
			transform.position.z );

		// Each move state measures its distance from this position and resets it on every change.
		m_StateStartPos = transform.position;

		SetInitialPosition();

		// Set speeds once for each/direction at spawn, they'll be used as a
		//  movement placeholder
		m_Velocities = Vector3.zero;
		// Magnitudes only; Move applies the sign, and FALL and RISE use opposite signs on the same
		// y speed.
		m_Velocities.x = m_pGame.CalcSpeed( m_VelocityXMin, m_VelocityXVariance );
		m_Velocities.y = m_pGame.CalcSpeed( m_VelocityYMin, m_VelocityYVariance );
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
			// Play!
			UpdateWedge();
			break;
		}
	}

	void UpdateWedge()
	{
		switch( m_ObjectState )
		{
		case AdriftGame.ObjectState.SPAWN:
			SetState( AdriftGame.ObjectState.ALIVE );
			break;
		case AdriftGame.ObjectState.ALIVE:
			if( m_pSprite.CurAnimIndex != WedgeSpriteAnimIdle )
			{
				// Changes animation while keeping the frame position, so the sprite does not jump.
				m_pSprite.PlayAnim( WedgeSpriteAnimIdle, m_pSprite.GetCurAnim().GetCurPosition() );
			}

			Move();
			break;
		case AdriftGame.ObjectState.TOUCHED:
		case AdriftGame.ObjectState.TARGETED:
			if( m_pSprite.CurAnimIndex != WedgeSpriteAnimTarget )
			{
				m_pSprite.PlayAnim( WedgeSpriteAnimTarget, m_pSprite.GetCurAnim().GetCurPosition() );
			}

			Move();
			break;
		case AdriftGame.ObjectState.DYING:

			// Make sure to stop anything conditional
			switch( m_MoveState )
			{
			// Only the beam states started the tractor beam sound, so only they stop it; this
			// keeps the sound manager's count balanced.
			case WedgeMoveState.BEAM_ON:
			case WedgeMoveState.ABDUCT:
			case WedgeMoveState.BEAM_OFF:
				m_pGame.m_SoundManager.StopSound( SoundManager.SoundTypes.TRACTOR_BEAM );
				break;
			}

			m_pGame.m_SoundManager.PlaySound( SoundManager.SoundTypes.EXPLODE );
			SpawnDyingParticles();
			SetState( AdriftGame.ObjectState.DEAD );

			// A wedge shot mid-abduction drops its cow back into play as alive.
			if( m_pAbductee )
			{
				m_pAbductee.GetComponent<Cow>().SetAbductState( Cow.AbductState.HANGING_OUT );
				m_pAbductee.GetComponent<Cow>().SetState( AdriftGame.ObjectState.ALIVE );
				m_pGame.m_SoundManager.PlaySound( SoundManager.SoundTypes.COW_FALL );
			}

			break;
		case AdriftGame.ObjectState.DEAD:
			// Remove!
			Destroy( gameObject );
			break;
		}
	}

	bool WillAbduct()
	{
		// All three conditions must hold: the random roll and a y between the two thresholds, both
		// bounds exclusive.
		return Random.value < m_AbductOdds && transform.position.y > m_AbductYMinThreshold &&
			transform.position.y < m_AbductYMaxThreshold;
	}

	void Move()
	{
		// velocity auto applied by UpdateMovingObject, so set here
		velocity = Vector3.zero;
		
		// First change state
		switch( m_MoveState )
		{
		case WedgeMoveState.FALL:
			velocity.y = m_Velocities.y;
			if( (m_StateStartPos.y - m_fFallDistance) > transform.position.y )
			{
				m_MoveState = (m_NextDirection == MoveDirection.MOVE_LEFT ? 
				               WedgeMoveState.ZAG_LEFT : WedgeMoveState.ZAG_RIGHT);
				m_StateStartPos = transform.position;
			}
			break;
		case WedgeMoveState.ZAG_LEFT:
			velocity.x = -m_Velocities.x;
			if( (m_StateStartPos.x - m_fZagDistance) > transform.position.x )
			{
				if( WillAbduct() )
				{
					m_MoveState = WedgeMoveState.BEAM_ON;
					m_pGame.m_SoundManager.PlaySound( SoundManager.SoundTypes.TRACTOR_BEAM );
				}
				else
					m_MoveState = WedgeMoveState.FALL;

				// Zags alternate, so the next zag after this one always goes right.
				m_NextDirection = MoveDirection.MOVE_RIGHT;
				m_StateStartPos = transform.position;
			}
			break;
		case WedgeMoveState.ZAG_RIGHT:
			velocity.x = m_Velocities.x;
			if( (m_StateStartPos.x + m_fZagDistance) < transform.position.x )
			{
				if( WillAbduct() )
				{
					m_MoveState = WedgeMoveState.BEAM_ON;
					m_pGame.m_SoundManager.PlaySound( SoundManager.SoundTypes.TRACTOR_BEAM );
				}
				else
					m_MoveState = WedgeMoveState.FALL;

				m_NextDirection = MoveDirection.MOVE_LEFT;
				m_StateStartPos = transform.position;
			}
			break;
		case WedgeMoveState.BEAM_ON:
			// Update beam
			m_TractorBeam.SetPosition( 0, transform.position );
			m_fBeamLength += m_BeamSpeed * Time.deltaTime;
			// The beam grows straight down from the ship at m_BeamSpeed units per second.
			Vector3 v3BeamPos = transform.position - new Vector3( 0, m_fBeamLength, 0 );
			m_TractorBeam.SetPosition( 1, v3BeamPos );

			// if beam has reached our min
			if( v3BeamPos.y < -9 ) // Subtle change here can allow cow abduct ending 'hidden'
										// behind wedge.  -11 enables cow ending on top of wedge
			{
				// Start abducting
				m_MoveState = WedgeMoveState.ABDUCT;
				// The cow is placed slightly forward in z so it draws in front of the wedge.
				v3BeamPos.z += 0.1f; // cow goes over wedge

				// spawn cow at end of beam
				m_pAbductee = m_pGame.AddObjectToScene( m_Cow, v3BeamPos );
				if( m_pAbductee )
				{
					// Saves needing to pass Wedge to the cow
					m_pAbductee.GetComponent<Cow>().SetTarget( gameObject );
				}

				// Play abduct sound
				m_pGame.m_SoundManager.PlaySound( SoundManager.SoundTypes.COW_ABDUCT );
			}
			break;
		case WedgeMoveState.ABDUCT:
			// As cow moves up, once it passes the wedge, turn off the beam and start rising
			if( m_pAbductee )
			{
				// Once the cow climbs above the wedge it is removed and the beam begins to
				// retract.
				if( m_pAbductee.transform.position.y > transform.position.y )
				{
					m_pAbductee.GetComponent<Cow>().SetState( AdriftGame.ObjectState.DEAD );
					m_MoveState = WedgeMoveState.BEAM_OFF;
				}
			}
			break;
		case WedgeMoveState.BEAM_OFF:
			// Update beam
			m_fBeamLength -= m_BeamSpeed * Time.deltaTime;
			Vector3 v3BeamPosOff = transform.position - new Vector3( 0, m_fBeamLength, 0 );
			m_TractorBeam.SetPosition( 1, v3BeamPosOff );
			
			// if beam has fully retracted
			if( v3BeamPosOff.y > transform.position.y )
			{
				// turn off the beam
				m_TractorBeam.SetPosition( 0, Vector3.zero );
				m_TractorBeam.SetPosition( 1, Vector3.zero );

				// start rising
				m_MoveState = WedgeMoveState.RISE;

				// Stop abduct sound
				m_pGame.m_SoundManager.StopSound( SoundManager.SoundTypes.TRACTOR_BEAM );
			}
			break;
		case WedgeMoveState.RISE:
			// Negative of the fall speed, so it moves the opposite way to FALL.
			velocity.y = -m_Velocities.y;
			if( (transform.position.y - m_pSprite.height) > m_stScreenBounds.max.y )
			{
				// Off the screen - destroy!
				SetState( AdriftGame.ObjectState.DEAD );
				// A wedge escaping off the top reports -20 points.
				m_pGame.HitOrMiss( transform.position, -20 );
			}
			break;
		}
	
		// Update position
		UpdateMovingObject();
		CheckIfMissed( true );
	}
}
