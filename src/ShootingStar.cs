/*
 * Shooting star that crosses from right to left with a slight drop. After DEAD it waits out its
 * trail before deactivating.
 */
using UnityEngine;

public class ShootingStar : MovingObject
{
	public float m_MoveSpeed = 1.0f;
	float m_fDeadTime;
	
 	void Start ()
	{	
		float fStartX = m_stScreenBounds.max.x + renderer.bounds.size.x;
		float fStartY = UnityEngine.Random.Range(-2.0f, 12.0f);
		
		transform.position = new Vector3( fStartX, fStartY, transform.position.z);
		
		float fMoveY = UnityEngine.Random.Range(-5.0f, -2.0f);
		
		velocity.x = -m_MoveSpeed;
		float fTotalTravelDist = m_stScreenBounds.max.x - m_stScreenBounds.min.x;
		fTotalTravelDist /= m_MoveSpeed;
		// The drop fMoveY is spread over the time needed to cross the screen width. Example: a
		// width of 10 at speed 2 takes 5 s, so fMoveY of -4 gives vy of -0.8.
		velocity.y = fMoveY / fTotalTravelDist;
		
		SetInitialPosition();
		
		// Skips SPAWN, which Update treats as idle.
		m_ObjectState = AdriftGame.ObjectState.ALIVE;
	}
	
	void Update()
	{
		// Check is we should be running
		switch( m_pGame.GetGameState() )
		{
			case AdriftGame.GameState.GAME_TIPS_PAUSE:
			case AdriftGame.GameState.GAME_PAUSED:
				break;
				
			case AdriftGame.GameState.GAME_STARTING:
				break;
				
			default:
				UpdateShootingStar();
				break;
		}
	}
	
	void UpdateShootingStar()
	{
		switch (m_ObjectState)
		{
		case AdriftGame.ObjectState.SPAWN:
			break;
		
		case AdriftGame.ObjectState.ALIVE:
			Move();
			CheckIfOffscreen();
			break;
		
		case AdriftGame.ObjectState.DYING:
			m_fDeadTime = Time.time;
			SetState( AdriftGame.ObjectState.DEAD );
			break;
		
		case AdriftGame.ObjectState.DEAD:
			// Check the trail renderer to see if we're done displaying it:
			TrailRenderer render = gameObject.GetComponent<TrailRenderer>();
			// The object is deactivated rather than destroyed. Off-screen exits set DEAD directly,
			// leaving m_fDeadTime at its last value.
			if (m_fDeadTime + render.time < Time.time)
			{
				gameObject.active = false;
			}
			break;
		}
	}
	
	void Move()
	{
		UpdateMovingObject();
	}
}
