/*
 * Shared base for the game's moving objects. Awake caches the AdriftGame on the main camera, the
 * screen bounds at the object's depth and the PackedSprite, then sets SPAWN. Subclasses seed the
 * position field with SetInitialPosition and advance it each frame with UpdateMovingObject. They
 * end up DEAD through the off-screen checks or through Hit.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour
{
	protected AdriftGame.ObjectState m_ObjectState;
	protected AdriftGame m_pGame;
	protected Bounds m_stScreenBounds;
	protected PackedSprite m_pSprite;
	protected AdriftGame.ObjectType m_ObjectType;
	
	protected int m_nScoreValue = 1;
	public int m_HP = 1;
	protected float m_fMultiplier = 1.0f;
	protected Bounds m_OnscreenBounds;

	public GameObject m_DyingParticles;
	
	protected Vector3 position = Vector3.zero;
	protected Vector3 velocity = Vector3.zero;
	protected Vector3 acceleration = Vector3.zero;

	void Awake()
	{
		// Set up game class
		m_pGame = Camera.main.GetComponent<AdriftGame>();
		m_stScreenBounds = m_pGame.GetScreenBounds(transform.position.z);
		
		// Get the sprite
		m_pSprite = GetComponent<PackedSprite>();
		
		SetState( AdriftGame.ObjectState.SPAWN );
	}
	
	// called in start after everything is initialized
	public void SetInitialPosition()
	{
		// Call this after the transform has been placed. position starts at zero, so without this
		// call UpdateMovingObject would snap the object to near the origin.
		position = this.transform.position;
	}
	
	public AdriftGame.ObjectState GetState()
	{
		return( m_ObjectState );
	}
	
	public void SetState(AdriftGame.ObjectState state)
	{
		m_ObjectState = state;
	}
	
	public AdriftGame.ObjectType GetObjectType()
	{
		return( m_ObjectType );
	}
	
	public virtual Bounds GetBounds()
	{
		m_OnscreenBounds = m_pGame.GetSpriteOnScreenBounds(this.gameObject);
		
		return( m_OnscreenBounds );
	}
	
	public int GetScoreValue()
	{
		return( m_nScoreValue );
	}
	
	public int GetHP()
	{
		return( m_HP );
	}
	
	public void Hit()
	{
		// Relies on enum order: DYING and every state after it ignore further hits, so a dying
		// object is never reported again.
		if( GetState() >= AdriftGame.ObjectState.DYING )
		{
			return;
		}

		if( m_HP > 0 )
		{
			m_HP--;
		}
		
		// With m_HP at 2, the first hit leaves 1 and sets ALIVE; the second leaves 0, sets DYING
		// and reports the multiplier. A hit at 0 HP also dies.
		if (m_HP == 0 )
		{
			SetState( AdriftGame.ObjectState.DYING );
			
			m_pGame.InvaderDestroyedCallback(this.gameObject, m_fMultiplier);
		}
		else
		{
			SetState( AdriftGame.ObjectState.ALIVE );
		}
	}
	
	public void SetMultiplier(float multiplier)
	{
		m_fMultiplier = multiplier;
	}
	
	protected void SpawnDyingParticles()
	{
		if (m_DyingParticles)
		{
			Vector3 pos = transform.position;
			pos.z -= 0.1f;
			
			Instantiate(m_DyingParticles, pos, Quaternion.identity);
		}
	}
	
	protected void UpdateMovingObject()
	{
		// Velocity is updated before position, so this frame's acceleration already moves the
		// object.
		velocity += acceleration * Time.deltaTime;
		position += velocity * Time.deltaTime;
		
		transform.position = position;
	}
	
	protected void CheckIfMissed(bool missed)
	{
		// Only the bottom edge counts here: the object must fall a full sprite height below the
		// screen.
		if( transform.position.y + m_pSprite.height < m_stScreenBounds.min.y )
		{	
			SetState( AdriftGame.ObjectState.DEAD );
			if (missed)
			{		
				m_pGame.HitOrMiss(transform.position, -30);
			}
		}
	}
	
	protected void CheckIfOffscreen()
	{
		bool Left = (transform.position.x + m_pSprite.width < m_stScreenBounds.min.x);
		bool Right = (transform.position.x - m_pSprite.width > m_stScreenBounds.max.x);
		bool Up = (transform.position.y + m_pSprite.height < m_stScreenBounds.min.y);
		bool Down = (transform.position.y - m_pSprite.height > m_stScreenBounds.max.y);
		
		if( Left || Right || Up || Down)
		{	
			SetState( AdriftGame.ObjectState.DEAD );
		}
	}
	
	protected float FindAngle(Vector3 moveVector)
	{
		float fAngle = 0.0f;
		
		// Example: (1,-1) gives a ratio of -1, so the angle is atan(1)+PI/2 = 3PI/4, plus PI for
		// the negative y, giving 7PI/4.
		if ((moveVector.x / moveVector.y) < 0.0f)
		{
			fAngle = Mathf.Atan( Mathf.Abs((moveVector.x / moveVector.y)) ) + (Mathf.PI/2.0f);
			
			if (moveVector.y < 0.0f)
			{
				fAngle += Mathf.PI;
			}
		}
		else
		{
			fAngle = Mathf.Atan( (moveVector.y / moveVector.x) );
		
			if( moveVector.x < 0.0f )
			{
				fAngle += Mathf.PI;
			}
		}
		
		return( fAngle );
	}

}
