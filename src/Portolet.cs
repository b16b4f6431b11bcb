using UnityEngine;

/// <summary>
/// A capsule launched from below the screen. It arcs under four times the game gravity toward the
/// opposite side.
/// </summary>
public class Portolet : MovingObject
{
	public float m_VelocityXMin = 2.0f; 
	public float m_VelocityXVariance = 2.0f;
	public float m_VelocityYMin = 2.0f;
	public float m_VelocityYVariance = 1.0f;
	public float m_SpawnPadding = 1.0f;

	int PortoletSpriteAnimIdle;
	int PortoletSpriteAnimTarget = 1;

	bool m_bMoveLeft;
	
	void Start()
	{
		m_ObjectType = AdriftGame.ObjectType.PORTOLET;
		
		float fStartX = 0;
		
		// Move only right or only left
		if (Random.value < 0.5f)
		{
			m_bMoveLeft = false;
			
			// Start left:
			float fMin = m_stScreenBounds.min.x - (m_pSprite.width/2.0f) - m_SpawnPadding;
			// Left spawns never start right of x = -3. Right spawns never start left of x = 3.
			float fMax = -3.0f;
			fStartX = Random.Range(fMin, fMax);
			
			// Calculate close we are to the left for velocity, moving faster from right to left
			float fScalar = (fMax - fStartX) / (fMax - fMin);
			velocity.x = m_VelocityXMin + m_VelocityXVariance * fScalar;
		}
		else
		{
			m_bMoveLeft = true;
			
			// Start Right:
			float fMin = 3.0f;
			float fMax = m_stScreenBounds.max.x + (m_pSprite.width/2.0f) + m_SpawnPadding;
			fStartX = Random.Range(fMin, fMax);
			
			// Calculate close we are to the left for velocity, moving faster from right to left
			float fScalar = (fStartX - fMin) / (fMax - fMin);
			velocity.x = -m_VelocityXMin + (-m_VelocityXVariance * fScalar);
		}
		
		// Start below the screen
		float fStartY = m_stScreenBounds.min.y - (m_pSprite.height/2.0f);
		
		// Calculate Velocity Y
		velocity.y = m_pGame.CalcSpeed(m_VelocityYMin, m_VelocityYVariance);
		
		// Set y Acceleration
		acceleration.y = -m_pGame.m_Gravity * 4.0f;
		
		transform.position = new Vector3(fStartX, fStartY, transform.position.z);
		
		// Must follow the transform placement above.
		SetInitialPosition();
	}
	
	void Update()
	{
		// Check is we should be running
		switch( m_pGame.GetGameState() )
		{
			case AdriftGame.GameState.GAME_TIPS_PAUSE:
			case AdriftGame.GameState.GAME_PAUSED:
				break;
				
			// Capsules also stay frozen while the game is starting.
			case AdriftGame.GameState.GAME_STARTING:
				break;
				
			default:
				UpdatePod();
				break;
		}
	}
	
	void UpdatePod()
	{
		switch (m_ObjectState)
		{
			case AdriftGame.ObjectState.SPAWN:
				// Move to the ALIVE state as soon as we start
				SetState( AdriftGame.ObjectState.ALIVE );
				break;
			
			case AdriftGame.ObjectState.DEAD:
				// Destroy ourselves immediately
				Destroy(this.gameObject);
				break;
				
			case AdriftGame.ObjectState.ALIVE:
				// `PlayAnim` is called only on a change of animation, so the animation is not
				// restarted every frame.
				if (m_pSprite.CurAnimIndex != PortoletSpriteAnimIdle)
				{
					m_pSprite.PlayAnim(PortoletSpriteAnimIdle);
				}
				Move();
				break;
			
			case AdriftGame.ObjectState.TOUCHED:
			case AdriftGame.ObjectState.TARGETED:
				if (m_pSprite.CurAnimIndex != PortoletSpriteAnimTarget)
				{
					m_pSprite.PlayAnim(PortoletSpriteAnimTarget);
				}
				Move();
				break;
			
			// `DYING` lasts one frame: sound and particles now, destruction on the next update.
			case AdriftGame.ObjectState.DYING:
				SetState( AdriftGame.ObjectState.DEAD );
				m_pGame.m_SoundManager.PlaySound(SoundManager.SoundTypes.EXPLODE);
				
				// Spawn dying stuff
				SpawnDyingParticles();
				break;
		}
	}
	
	void Move()
	{
		Vector3 oldPos = position;
		
		UpdateMovingObject();
		
		float fAngle = FindAngle(position - oldPos);
		
		// Only leaving through the side it is heading toward, or through the top, ends it here.
		bool Missed = false;
		if( m_bMoveLeft )
		{
			if( ( transform.position.x + (m_pSprite.width / 2) < m_stScreenBounds.min.x ) ||
				 ( transform.position.y - (m_pSprite.height / 2) > m_stScreenBounds.max.y ) )
			{
				Missed = true;
			}
		}
		else
		{
			if( ( transform.position.x - (m_pSprite.width / 2) > m_stScreenBounds.max.x ) ||
				 ( transform.position.y - (m_pSprite.height / 2) > m_stScreenBounds.max.y ) )
			{
				Missed = true;
			}
		}
		if( Missed )
		{
			SetState( AdriftGame.ObjectState.DEAD );
		}
	}
	
}
