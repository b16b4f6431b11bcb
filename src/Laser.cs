using UnityEngine;

/// <summary>
/// One shot from the station. Once ALIVE it flies to its target, hits it and goes; it goes as well
/// if the target is gone first.
/// </summary>
public class Laser : MovingObject
{
	// Inspector vars
	public float m_Speed = 30.0f;

	// Member vars
	GameObject m_Target;

	void Start()
	{
		SetInitialPosition();
	}

	void Update()
	{
		switch( m_pGame.GetGameState() )
		{
		case AdriftGame.GameState.GAME_TIPS_PAUSE:
		case AdriftGame.GameState.GAME_PAUSED:
			// Freeze!
			break;
		default:
			UpdateLaser();
			break;
		}
	}

	void UpdateLaser()
	{
		if( m_ObjectState != AdriftGame.ObjectState.ALIVE )
			return;

		if( !m_Target || !m_Target.active )
		{
			Destroy(gameObject);
			return;
		}

		Vector3 toTarget = m_Target.transform.position - transform.position;
		// Arrives this frame
		if( toTarget.magnitude <= m_Speed * Time.deltaTime )
		{
			m_Target.GetComponent<MovingObject>().Hit();
			Destroy(gameObject);
		}
		else
		{
			velocity = toTarget.normalized * m_Speed;
			UpdateMovingObject();
		}
	}

	public void SetTarget(GameObject target)
	{
		m_Target = target;
	}
}
