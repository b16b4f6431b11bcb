/*
 * Drives a cow that moves with a random y speed while scaling between a small start size and full
 * size, then hangs and falls. Its target and abduction phase come from outside through SetTarget
 * and SetAbductState. Update pauses with the game. UpdateCow swaps animations by object state and,
 * on DYING, plays the save animation to its end before the cow is destroyed.
 */
using UnityEngine;

public class Cow : MovingObject {
	int CowSpriteAnimIdle = 0;
	int CowSpriteAnimTarget = 1;
	int CowSpriteAnimSave = 2;
	
	public float m_VelocityYMin = 2;
	public float m_VelocityYVariance = 2;
	public float m_FallVelMin = -0.1f;
	public float m_FallVelVariance = -0.3f;	
	
	public enum AbductState{
		ABDUCTING,
		HANGING_OUT,
		FALLING,
	}	
	
	AbductState m_AbductState;
	
	GameObject m_Target;
	
	float m_fFallVel;
	
	// Use this for initialization
	void Start () {
		m_ObjectType = AdriftGame.ObjectType.COW;
		
		SetAbductState(AbductState.ABDUCTING);
		transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

		velocity.y = m_pGame.CalcSpeed(m_VelocityYMin, m_VelocityYVariance);
		m_fFallVel = m_pGame.CalcSpeed(m_FallVelMin, m_FallVelVariance);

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
			UpdateCow();
			break;
		}	
		}
	}
	
	void UpdateCow()
	{
		switch(m_ObjectState)
		{
		case (AdriftGame.ObjectState.SPAWN):
			Move();
			break;
		case (AdriftGame.ObjectState.ALIVE):
			if(m_pSprite.CurAnimIndex != CowSpriteAnimIdle) {
				m_pSprite.PlayAnim(CowSpriteAnimIdle);
			}
			Move();
			break;
		
		case AdriftGame.ObjectState.TOUCHED:
		case AdriftGame.ObjectState.TARGETED:
			if(m_pSprite.CurAnimIndex != CowSpriteAnimTarget) {
				m_pSprite.PlayAnim(CowSpriteAnimTarget);
			}
			Move ();
			break;
		case (AdriftGame.ObjectState.DYING):
			// The first DYING frame starts the save animation and particles; later frames wait
			// until it stops playing, then set DEAD.
			if(m_pSprite.CurAnimIndex == CowSpriteAnimSave)
			{
				if(!m_pSprite.IsAnimating()){
					SetState(AdriftGame.ObjectState.DEAD);
				}
			}
			else
			{
				//play save animation
				m_pSprite.PlayAnim(CowSpriteAnimSave);
				SpawnDyingParticles();
			}
			break;
		case (AdriftGame.ObjectState.DEAD):
			Destroy(gameObject);
			break;
		}
	}
	
	void Move()
	{
		switch(m_AbductState){
		case AbductState.ABDUCTING:
			{
			UpdateMovingObject();
			
			// Both rates scale with velocity.y / 3: with velocity.y of 2 and a 0.02 s frame,
			// growth is 0.8 * 2 / 3 * 0.02 ≈ 0.0107 per frame. Shrinking is proportional to the
			// scale above 0.2, so it slows as the scale nears 0.2.
			float incVel = 0.8f/(3/velocity.y)*Time.deltaTime;
			float decVel = (transform.localScale.x - 0.2f)/(3/velocity.y)*Time.deltaTime;
			// Without a target the cow has nothing to shrink toward, so it only grows.
			Vector3 delta = m_Target ? m_Target.transform.position - transform.position : Vector3.zero;
			
			//shrink when close to the target, otherwise grow up to full size
			if(m_Target && delta.y < 3){
				transform.localScale -= new Vector3(decVel, decVel, decVel);
			}else if(transform.localScale.x < 1){
				transform.localScale += new Vector3(incVel, incVel, incVel);
			}else if(transform.localScale.x > 1){
				transform.localScale = Vector3.one;
			}
			
			break;
			}
		case AbductState.HANGING_OUT:
			{
			// SetAbductState left a zero y speed and an acceleration of m_fFallVel; once the speed
			// drops below m_fFallVel it is clamped there and gravity takes over.
			if(velocity.y < m_fFallVel){
				velocity.y = m_fFallVel;
				acceleration.y = m_pGame.m_Gravity;
				SetAbductState(AbductState.FALLING);
			}
		
			UpdateMovingObject();
			CheckIfMissed(false);
			break;
			}
		case AbductState.FALLING:
			{
			UpdateMovingObject();
			CheckIfMissed(false);
			break;
			}
		}
	}
	
	public void SetTarget(GameObject target)
	{
		m_Target = target;
	}
	
	public void SetAbductState(AbductState state)
	{
		m_AbductState = state;
		
		// Entering HANGING_OUT resets the y speed to zero, so the hang always starts from rest;
		// other states only change the phase.
		if(state == AbductState.HANGING_OUT){
			velocity.y = 0;
			acceleration.y = m_fFallVel;
		}
	}
}
