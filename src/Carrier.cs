/*
 * Drives a carrier that enters above the top edge, curves toward a random drop point near the
 * vertical centre and halts. After m_DropDelay it may launch m_nNumChildren copies of m_Mech, then
 * accelerates toward negative y. UpdateCarrier handles the shared object state and animations.
 * Each living state calls Move, which runs a second machine over m_CarrierState in the order
 * MOVE_DROP, STOP, an optional DROP_START and DROP_STOP, MOVE_ACCEL, then MOVE_FALL.
 */
using UnityEngine;

public class Carrier : MovingObject {
	int CarrierSpriteAnimIdle = 0;
	int CarrierSpriteAnimTarget = 1;
	
	public int m_SpawnChildrenMin = 2;
	public int m_SpawnChildrenVariance = 4;
	public float m_MoveSpeedMin = 0.1f;
	public float m_MoveSpeedVariance = 0.3f;
	public float m_DropDelay = 3;
	public float m_DropOdds = 1.0f;
	public GameObject m_Mech = null;
	
	public enum CarrierState{
		MOVE_DROP,
		STOP,
		DROP_START,
		DROP_STOP,
		MOVE_ACCEL,
		MOVE_FALL,
	}	
	
	CarrierState m_CarrierState;
	int m_nNumChildren;
	float m_fMoveSpeed;
	bool m_bHasDropped;
	
	Vector3 m_DropPoint;
	Vector3 m_StartPoint;
	Vector3 m_MoveVector;
	
	float m_fStopTime;
	float m_Degrees;
	float m_EndAngle;
	float m_Angle;
	
	float m_fDecelPoint;
	float m_fDecelLength;
	float m_fDecelAmount;
	
	// Use this for initialization
	void Start () {
		m_ObjectType = AdriftGame.ObjectType.CARRIER;
		m_CarrierState = CarrierState.MOVE_DROP;
		m_bHasDropped = false;
	
		float startX = Random.Range(m_stScreenBounds.min.x + m_pSprite.width/2, m_stScreenBounds.max.x - m_pSprite.width/2);
		float startY = m_stScreenBounds.max.y + m_pSprite.height + 1.5f * (Random.value * m_pSprite.height);
        transform.position = new Vector3 (startX, startY, transform.position.z);
		
		m_fMoveSpeed = m_pGame.CalcSpeed(m_MoveSpeedMin, m_MoveSpeedVariance);
		m_nNumChildren = Mathf.RoundToInt(m_pGame.CalcSpeed(m_SpawnChildrenMin, m_SpawnChildrenVariance));
		
		float endX = Random.Range(m_stScreenBounds.min.x + m_pSprite.width/2 + 3, m_stScreenBounds.max.x - m_pSprite.width/2 - 3);
		float endY = Random.Range(m_stScreenBounds.center.y, m_stScreenBounds.center.y + 7);
		
		m_StartPoint = transform.position;
		SetInitialPosition();
		
		m_DropPoint = new Vector3(endX, endY, transform.position.z);
		m_MoveVector = m_DropPoint - m_StartPoint;
		
		float mag = m_MoveVector.magnitude;
		// Start heading is the asin of the path's x share, in degrees: a path of (3, -4) has
		// length 5 and gives asin(0.6) ≈ 36.87.
		float angle = Mathf.Asin(m_MoveVector.x/mag) * Mathf.Rad2Deg;

		// The turn ends pointing straight down at -90; a drop point left of the start lowers the
		// start angle by a further 40.
		m_Angle = angle - 90 + 20;
		m_EndAngle = -90;

		if(m_DropPoint.x < m_StartPoint.x){	
			m_Angle -= 40;		
		}

		// Turn rate in degrees per second, sized so the angle reaches -90 in about the time the
		// path takes at m_fMoveSpeed: for the (3, -4) path m_Angle is -33.13 and the rate is
		// -56.87 * m_fMoveSpeed / 5.
		m_Degrees = (m_EndAngle - m_Angle)*m_fMoveSpeed/mag;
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
			UpdateCarrier();
			break;
		}
		}		
	}
	
	void UpdateCarrier()
	{
		switch(m_ObjectState)
		{
			case (AdriftGame.ObjectState.SPAWN):
			{
				SetState(AdriftGame.ObjectState.ALIVE);
				break;
			}
			case (AdriftGame.ObjectState.ALIVE):
			{
				if(m_pSprite.CurAnimIndex != CarrierSpriteAnimIdle) {
					m_pSprite.PlayAnim(CarrierSpriteAnimIdle, m_pSprite.GetCurAnim().GetCurPosition());
				}
				Move ();
				break;
			}
			case AdriftGame.ObjectState.TOUCHED:
			case AdriftGame.ObjectState.TARGETED:
			{
				if(m_pSprite.CurAnimIndex != CarrierSpriteAnimTarget) {
					m_pSprite.PlayAnim(CarrierSpriteAnimTarget, m_pSprite.GetCurAnim().GetCurPosition());
				}
				Move ();
				break;
			}
			case (AdriftGame.ObjectState.DYING):
			{
				m_pGame.m_SoundManager.PlaySound(SoundManager.SoundTypes.EXPLODE_BIG);
				
				SpawnDyingParticles();
				SetState(AdriftGame.ObjectState.DEAD);
				
				break;
			}
			case (AdriftGame.ObjectState.DEAD):
			{
				Destroy(gameObject);
				break;
			}
		}		
	}
	
	bool WillDrop()
	{
		// Only one drop per carrier is possible; with m_DropOdds of 1 the roll always passes,
		// since Random.value never exceeds 1.
		if(!m_bHasDropped && Random.value <= m_DropOdds)
			return true;
	
		return false;
	}
	
	void Move()
	{
		CheckIfMissed(true);
		
		switch(m_CarrierState){
		case(CarrierState.MOVE_DROP):
			{
			velocity.y = m_fMoveSpeed * Mathf.Sin(m_Angle * Mathf.Deg2Rad);
			velocity.x = m_fMoveSpeed * Mathf.Cos(m_Angle * Mathf.Deg2Rad);
			
			// Sprite rotation is the heading minus 270, wrapped into 0..360, so a heading of -90
			// gives -360 and then 0.
			float rot = m_Angle - 270;
			while(rot > 360){
				rot -= 360;
			}
			while(rot < 0){
				rot += 360;
			}
			
			transform.localEulerAngles = new Vector3(0,0,rot);
			m_Angle += m_Degrees * Time.deltaTime;	
			
			// Crossing -90 from either side clamps the angle, stops the turn and records the y
			// where it ended in m_fDecelPoint.
			if(m_Degrees > 0 && m_Angle > m_EndAngle){
				m_Degrees = 0;
				m_Angle = m_EndAngle;
				m_fDecelPoint = transform.position.y;
			}
			else if(m_Degrees < 0 && m_Angle < m_EndAngle){
				m_Degrees = 0;
				m_Angle = m_EndAngle;
				m_fDecelPoint = transform.position.y;
			}
			else if(m_Angle == m_EndAngle){
				acceleration.y += m_fMoveSpeed * 0.5f;
			}
				
			UpdateMovingObject();
			
			// A non-negative velocity.y after the base update ends the approach: all motion is
			// zeroed and the stop time is kept for the STOP wait.
			if(velocity.y >= 0){
				velocity = Vector3.zero;
				acceleration = Vector3.zero;
				m_CarrierState = CarrierState.STOP;
				m_fStopTime = Time.time;	
			}
			
			break;
			}
		case(CarrierState.STOP):
			{
			if(Time.time > m_fStopTime + m_DropDelay){
				if(WillDrop()){
					m_bHasDropped = true;
					m_CarrierState = CarrierState.DROP_START;
				}
				else{
					m_CarrierState = CarrierState.MOVE_ACCEL;
					acceleration.y = -m_fMoveSpeed * 0.5f;
				}
			}
			break;
			}
		case(CarrierState.DROP_START):
			{
			m_pGame.m_SoundManager.PlaySound(SoundManager.SoundTypes.AIRLOCK_LAUNCH);
			for(int ii = 0; ii < m_nNumChildren; ++ii){		
				LaunchChild ();
			}
			m_CarrierState = CarrierState.DROP_STOP;
			break;
			}
		case(CarrierState.DROP_STOP):
			{
			// This path enters MOVE_ACCEL one frame after the launch, with the same negative
			// acceleration as the no-drop branch in STOP.
			m_CarrierState = CarrierState.MOVE_ACCEL;
			acceleration.y = -m_fMoveSpeed * 0.5f;
			break;
			}
		case(CarrierState.MOVE_ACCEL):
			{
			UpdateMovingObject();
		
			// Acceleration stops once the downward speed passes m_fMoveSpeed; the speed is
			// clamped, and the carrier falls at that rate from then on.
			if(velocity.y < -m_fMoveSpeed){
				velocity.y = -m_fMoveSpeed;
				acceleration = Vector3.zero;
				m_CarrierState = CarrierState.MOVE_FALL;
			}
			break;
			}
		case(CarrierState.MOVE_FALL):
			{
			UpdateMovingObject();
			break;
			}		
		default:
			{
			break;
			}
		}
	}

	void LaunchChild()
	{
		m_pGame.AddObjectToScene(m_Mech, transform.position);
	}
}
