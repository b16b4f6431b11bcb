/*
 * Drives a space pig that spawns just below the screen's bottom edge on a random side. It gets a
 * horizontal speed toward the opposite side plus a vertical speed and acceleration from the game,
 * then moves until it leaves the screen. Update runs UpdatePig unless the game is paused, in tips
 * or starting. UpdatePig steps m_ObjectState from SPAWN to ALIVE and switches between idle and
 * target animations while moving. On DYING it spawns particles and goes straight to DEAD, which
 * destroys the object. Leaving past the far side or the top sets DEAD and calls HitOrMiss with 0.
 */
using UnityEngine;

public class SpacePig : MovingObject
{
	/// <summary>
	/// Animation index 0 by default; there is no save animation, so DYING plays none.
	/// </summary>
	private int		PigSpriteAnimIdle;
	private int		PigSpriteAnimTarget = 1;

	// Inspector vars
	public float	m_VelocityXMin = 4.0f;
	public float	m_VelocityXVariance = 2.0f;
	public float	m_VelocityYMin = 2.0f;
	public float	m_VelocityYVariance = 1.0f;
	public float	m_SpawnPadding = 1.0f;

	// member vars
	// move direction: FALSE - move right, TRUE - move left
	private bool	m_bMoveLeft;

	// Use this for initialization
	void Start ()
	{
		m_ObjectType = AdriftGame.ObjectType.SPACE_PIG;

		// Get screen width and how high to spawn, then set accordingly
		float spawnPosX = 0;
		if( Random.value < 0.5f )
		{
		m_bMoveLeft = false;
			float RangeMin = m_stScreenBounds.min.x - m_pSprite.width/2 - m_SpawnPadding;
			float RangeMax = -3.0f;
			spawnPosX = UnityEngine.Random.Range( RangeMin, RangeMax );
			// Example with defaults: RangeMin -10 and a spawn at -5 give a fraction of (-3+5)/7 ≈
			// 0.29, so velocity.x ≈ 4 + 2*0.29 = 4.57. Spawning nearer RangeMin means a faster
			// pig.
			float FractionStart = (RangeMax - spawnPosX) / (RangeMax - RangeMin);
			velocity.x = m_VelocityXMin + (m_VelocityXVariance * FractionStart);
		}
		else
		{
		m_bMoveLeft = true;
			float RangeMin = 3.0f;
			float RangeMax = m_stScreenBounds.max.x + m_pSprite.width/2 + m_SpawnPadding;
			spawnPosX = UnityEngine.Random.Range( RangeMin, RangeMax );
			float FractionStart = (spawnPosX - RangeMin) / (RangeMax - RangeMin);
			velocity.x = -(m_VelocityXMin + (m_VelocityXVariance * FractionStart));
		}
		float spawnPosY = m_stScreenBounds.min.y - m_pSprite.height/2;

		// Set fixed velocity and acceleration
		velocity.y = m_pGame.CalcSpeed( m_VelocityYMin, m_VelocityYVariance );
		acceleration.y = -m_pGame.m_Gravity * 4;

		transform.position = new Vector3( spawnPosX, spawnPosY,
			transform.position.z );

		SetInitialPosition();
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
		case AdriftGame.GameState.GAME_STARTING:
			break;
		default:
			// Play!
			UpdatePig();
			break;
		}
	}

	void UpdatePig()
	{
		switch( m_ObjectState )
		{
		case AdriftGame.ObjectState.SPAWN:
			SetState( AdriftGame.ObjectState.ALIVE );
			break;
		case AdriftGame.ObjectState.ALIVE:
			if( m_pSprite.CurAnimIndex != PigSpriteAnimIdle )
			{
				m_pSprite.PlayAnim( PigSpriteAnimIdle );
			}

			Move();
			break;
		case AdriftGame.ObjectState.TOUCHED:
		case AdriftGame.ObjectState.TARGETED:
			if( m_pSprite.CurAnimIndex != PigSpriteAnimTarget )
			{
				m_pSprite.PlayAnim( PigSpriteAnimTarget );
			}

			Move();
			break;
		case AdriftGame.ObjectState.DYING:
			SetState( AdriftGame.ObjectState.DEAD );
			SpawnDyingParticles();
			break;
		case AdriftGame.ObjectState.DEAD:
			// Remove!
			Destroy( gameObject );
			break;
		}
	}

	void Move()
	{
		// Update position
		UpdateMovingObject();

		// Check if pig is completely off the side or top of screen
		bool destroy = false;
		if( m_bMoveLeft )
		{
			// Only the edge the pig travels toward is tested, plus the top; a left-mover is gone
			// once its right edge passes min.x.
			if( (transform.position.x + (m_pSprite.width/2)) < 
				m_stScreenBounds.min.x		||
				(transform.position.y - (m_pSprite.height/2)) >
				m_stScreenBounds.max.y)
			{
				destroy = true;
			}
		}
		else
		{
			if( (transform.position.x - (m_pSprite.width/2)) >
				m_stScreenBounds.max.x		||
				(transform.position.y - (m_pSprite.height/2)) >
				m_stScreenBounds.max.y)
			{
				destroy = true;
			}
		}

		// Process destroy
		if( destroy )
		{
			SetState( AdriftGame.ObjectState.DEAD );
			m_pGame.HitOrMiss( transform.position, 0 );
		}
	}
}
