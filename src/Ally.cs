/*
 * Runs one scene object that appears just above the top edge at a random x and is removed once it
 * lies wholly below the bottom edge. Update does nothing while the game is paused or showing tips.
 * Otherwise UpdateAlly advances the shared object state. Move lets the base class step the
 * position, then sets scale and tilt from the distance covered since m_StartPos.
 */
using UnityEngine;

public class Ally : MovingObject
{
	int AllySpriteAnimIdle = 0;
	int AllySpriteAnimTarget = 1;
	
	public float m_VelocityYMin;
	public float m_VelocityYVariance;
	public float m_VelocityXMin;
	public float m_VelocityXVariance;
	float m_Facing;
	
	Vector3 m_StartPos;
	
	bool m_bTargeted;
	
	// Use this for initialization
	void Start () {
		m_ObjectType = AdriftGame.ObjectType.ALLY;
		float startX = Random.Range(m_stScreenBounds.min.x + renderer.bounds.size.x/2, m_stScreenBounds.max.x - renderer.bounds.size.x/2);
		float startY = m_stScreenBounds.max.y + renderer.bounds.size.y;
		transform.position = new Vector3 (startX, startY, transform.position.z);
		
		SetInitialPosition();
		
		m_StartPos = transform.position;
		
		velocity.y = m_pGame.CalcSpeed(m_VelocityYMin, m_VelocityYVariance);
		velocity.x = m_pGame.CalcVariance(m_VelocityXMin, m_VelocityXVariance);
		// Facing yaw is -185 when velocity.x equals m_VelocityXMin and -215 when it equals
		// m_VelocityXMin plus m_VelocityXVariance.
		m_Facing = -1*(185 + 30*(velocity.x - m_VelocityXMin)/m_VelocityXVariance);
		
		// Objects that start at a positive x get mirrored horizontal speed and facing.
		if(startX > 0){
			velocity.x *= -1.0f;
			m_Facing *= -1.0f;
		}
		
		acceleration.y = 0.015f;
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
			UpdateAlly();
			break;
		}	
		}
	}
	
	void UpdateAlly()
	{
		switch(m_ObjectState){
			case AdriftGame.ObjectState.SPAWN:
			{
				SetState(AdriftGame.ObjectState.ALIVE);
				break;
			}
			case AdriftGame.ObjectState.ALIVE:
			{
				Move ();
				break;
			}
			case AdriftGame.ObjectState.TOUCHED:
			case AdriftGame.ObjectState.TARGETED:
			{
				// The flag limits the material swap to one time; swapping every frame would flip
				// the first two materials back and forth. The renderer needs at least two
				// materials.
				if(!m_bTargeted)
				{
					m_bTargeted = true;
					Material[] m = renderer.materials;
					renderer.materials = new Material[] {m[1], m[0]};
				}
				Move ();
				break;
			}
			case AdriftGame.ObjectState.DYING:
			{
				m_pGame.m_SoundManager.PlaySound(SoundManager.SoundTypes.EXPLODE);
				SetState(AdriftGame.ObjectState.DEAD);
				SpawnDyingParticles();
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

		// This check runs after every state case, so an object that leaves the bottom of the view
		// is marked DEAD and destroyed on the next update.
		if(transform.position.y + renderer.bounds.size.y < m_stScreenBounds.min.y){
			SetState( AdriftGame.ObjectState.DEAD );
		}
	}
	
	void Move()
	{
		UpdateMovingObject();
		
		Vector3 delta = m_StartPos - transform.position;
		
		// Tilt and scale grow with delta.y: with max.y of 5 and delta.y of 10, rot is 40 and scale
		// is 0.35, so the pitch is 25 - 40 = -15.
		float rot = 40 * delta.y/(m_stScreenBounds.max.y*2);
		float scale = 0.25f + 0.10f * delta.y/(m_stScreenBounds.max.y*2);
		transform.localScale = new Vector3(scale, scale, scale);
		transform.localRotation = Quaternion.Euler(25-rot, m_Facing, 0);
	}

	public override Bounds GetBounds()
	{
		m_OnscreenBounds = m_pGame.GetOnScreenBounds(gameObject);
		return m_OnscreenBounds;
	}	
}
