/*
 * Drives an enemy that enters above the top edge and weaves side to side on a sine around a fixed
 * centre x, while its vertical motion comes from velocity.y. Start picks the sway width, centre,
 * phase, sway speed and animation rate, keeping the full sway on screen. UpdateInvader handles
 * object state and animations, and Move advances the sway each frame.
 */
using UnityEngine;

public class Invader : MovingObject
{
	public float m_VelocityYMin;
	public float m_VelocityYVariance;
	
	public float m_ZagDistanceVariance = 2.0f;
	public float m_ZagDistanceMin = 1.0f;
	
	public float m_DegreesPerSecondMin = 40;
	public float m_DegreesPerSecondVariance = 40;
	
	float m_fZagDistance;
	float m_fRadiansPerSecond;
	float m_fOriginalX;
	float m_fZagAngle;
	
	int InvaderSpriteAnimIdle = 0;
	float InvaderSpriteAnimSpeed;
	int InvaderSpriteAnimTarget = 1;

	// Use this for initialization
	void Start () {
		m_ObjectType = AdriftGame.ObjectType.DESTROYER;
		
		float startX = 0;
		float startY = m_stScreenBounds.max.y + (Random.value * m_pSprite.height);
		
		// Sway width is later clamped to half the screen width left over after the sprite: a
		// 10-unit screen and a 2-unit sprite allow at most 4.
		m_fZagDistance = m_ZagDistanceMin + Random.value * m_ZagDistanceVariance;
		
		//if zag distance is too long, just set to max
		if(m_fZagDistance > (m_stScreenBounds.size.x - m_pSprite.width)/2 ){
			m_fZagDistance = (m_stScreenBounds.size.x - m_pSprite.width)/2;
		}
		
		//get the coords and fit them to the screen
		startX = m_stScreenBounds.min.x + m_pSprite.width/2 + Random.value * (m_stScreenBounds.size.x - m_pSprite.width);
		// The centre is moved inward so both sway extremes fit: with bounds -5..5, sprite width 2
		// and sway 3, a centre of 3 would reach 6, past the limit of 4, so it becomes 1.
		if(startX + m_fZagDistance > m_stScreenBounds.max.x - m_pSprite.width/2 ){
			startX = m_stScreenBounds.max.x - m_pSprite.width/2 - m_fZagDistance;
		}else if(startX - m_fZagDistance < m_stScreenBounds.min.x + m_pSprite.width/2){
			startX = m_stScreenBounds.min.x + m_pSprite.width/2 + m_fZagDistance;
		}
		
		m_fOriginalX = startX;		
		// A random phase places the start x anywhere within the sway, not always at the centre.
		m_fZagAngle = Random.value * 360 * Mathf.Deg2Rad;
		startX += (m_fZagDistance * Mathf.Sin(m_fZagAngle));
		
        transform.position = new Vector3 (startX, startY, transform.position.z);
		
		velocity.y = m_pGame.CalcSpeed(m_VelocityYMin, m_VelocityYVariance);
		
		// The defaults give 40 to 80 degrees per second, stored in radians.
		m_fRadiansPerSecond = (m_DegreesPerSecondMin + Random.value * m_DegreesPerSecondVariance) * Mathf.Deg2Rad;
		
		m_pSprite.PlayAnim(InvaderSpriteAnimIdle);
		// Each invader runs the idle animation's framerate plus up to 4 extra.
		InvaderSpriteAnimSpeed = m_pSprite.GetCurAnim().framerate + Random.value*4;
		m_pSprite.SetFramerate(InvaderSpriteAnimSpeed);
		
		SetInitialPosition();
	}
	
	// Update is called once per frame
	void Update () {
		switch(m_pGame.GetGameState())
		{
		case (AdriftGame.GameState.GAME_TIPS_PAUSE):
		case (AdriftGame.GameState.GAME_PAUSED):
		{
			break;
		}
		default:
		{
			UpdateInvader();
			break;
		}	
		}
	}
	
	void UpdateInvader()
	{
		switch(m_ObjectState){
			case AdriftGame.ObjectState.SPAWN:
			{
				SetState(AdriftGame.ObjectState.ALIVE);
				break;
			}
			case AdriftGame.ObjectState.ALIVE:
			{
				if(m_pSprite.CurAnimIndex != InvaderSpriteAnimIdle) {
					m_pSprite.PlayAnim(InvaderSpriteAnimIdle, m_pSprite.GetCurAnim().GetCurPosition());
				}
				Move ();
				break;
			}
			case AdriftGame.ObjectState.TOUCHED:
			case AdriftGame.ObjectState.TARGETED:
			{
				if(m_pSprite.CurAnimIndex != InvaderSpriteAnimTarget) {
					m_pSprite.PlayAnim(InvaderSpriteAnimTarget, m_pSprite.GetCurAnim().GetCurPosition());
					// The randomized rate is reapplied after switching to the targeted animation.
					m_pSprite.SetFramerate(InvaderSpriteAnimSpeed);
				}
				Move ();
				break;
			}
			case AdriftGame.ObjectState.DYING:
			{
				m_pGame.m_SoundManager.PlaySound(SoundManager.SoundTypes.EXPLODE);
				
				SpawnDyingParticles();
				SetState(AdriftGame.ObjectState.DEAD);
				break;
			}
			case AdriftGame.ObjectState.DEAD:
			{
				Destroy(gameObject);
				break;
			}
			default:
			{
				break;
			}
		}
	}

	void Move()
	{
		// The offset uses the angle from before this frame's step, so the sway trails the angle by
		// one frame.
		float xOffset = m_fZagDistance * Mathf.Sin(m_fZagAngle);
		
		m_fZagAngle += m_fRadiansPerSecond*Time.deltaTime;
		position.x = m_fOriginalX + xOffset;
		
		UpdateMovingObject();
		
		//check if the player missed the enemy
		CheckIfMissed(true);
	}
}
