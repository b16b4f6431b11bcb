/*
 * The satellite flies left to right along an arc. When first touched or targeted it charges: it
 * draws a noisy particle beam to its target, raises the game's shot level and plays a pitched
 * sound. After m_ChargeTime it swaps its first two materials, calls ChargeDone and flies on; later
 * touches do not charge it again. It is destroyed once past the right edge or when DEAD.
 */
using UnityEngine;

public class Satellite : MovingObject
{
	public float m_VelocityXMin = 0.5f; 
	public float m_VelocityXVariance = 0.5f;
	public int zigs = 100; 
	public float speed = 1f;
	public float scale = 1f;
	public float m_ChargeTime = 3.0f;
	
	public enum SatelliteState
	{
		FLYING, 
		CHARGING
	}
	
	private SatelliteState m_nSatelliteState;
	

    public GameObject target;
    public Light startLight;
    public Light endLight; 
    
    private Perlin noise;
    private float oneOverZigs;
    
    private Particle[] particles;
    
    public SatelliteState satelliteState
    {
        get 
        {
            return m_nSatelliteState;
        }
    }
    
    private bool m_bWasActivated;
    public bool wasActivated
    {
        get
        {
            return m_bWasActivated;
        }
    }
    
    private float m_fChargeStart;
    void Start ()
    {       
		m_ObjectType = AdriftGame.ObjectType.SATELLITE;
		m_nSatelliteState = SatelliteState.FLYING;
		
		m_bWasActivated = false;
		
		// Start off screen to the left
		float fStartX = m_stScreenBounds.min.x - (renderer.bounds.size.x / 2.0f);

		float fStartY = UnityEngine.Random.Range(-4.0f, 3.0f);

		transform.position = new Vector3( fStartX, fStartY, transform.position.z);
		
		SetInitialPosition();
		
		velocity.x = m_pGame.CalcSpeed(m_VelocityXMin, m_VelocityXVariance);
		
		float fTravelDist = m_stScreenBounds.size.x + renderer.bounds.size.x;
		// A vertical speed of -0.5·a·t makes the y displacement over the crossing time zero, so
		// the arc ends at its starting height. Example: a distance of 12 at speed 2 takes 6 s;
		// with gravity 1, vy is -3, and -18+18 = 0.
		float fTime = fTravelDist / velocity.x;
		
		acceleration.y = m_pGame.m_Gravity;
		velocity.y = -(0.5f * acceleration.y * fTime);
		
		oneOverZigs = 1.0f/zigs;
		particleEmitter.emit = false;
	}
	
	void Update()
	{
		// Check is we should be running
		switch( m_pGame.GetGameState() )
		{
			case AdriftGame.GameState.GAME_TIPS_PAUSE:
			case AdriftGame.GameState.GAME_PAUSED:
				break;
				
			default:
				UpdateSatellite();
				break;
		}
	}
	
	void UpdateSatellite()
	{
		switch (m_ObjectState)
		{
			case AdriftGame.ObjectState.SPAWN:
				// Move to the ALIVE state as soon as we start
				SetState( AdriftGame.ObjectState.ALIVE );
				break;
			
			case AdriftGame.ObjectState.ALIVE:
				Move();
				break;
			
			case AdriftGame.ObjectState.TOUCHED:
			case AdriftGame.ObjectState.TARGETED:
                // m_bWasActivated makes charging happen only on the first activation; afterwards
                // these states just move.
                if (!m_bWasActivated)
                {
                    m_bWasActivated = true;
					SetSatelliteState(SatelliteState.CHARGING);
                }
				switch( m_nSatelliteState )
				{
					case SatelliteState.CHARGING:
						ChargeStation();
						// The satellite stays still while charging and resumes moving after
						// m_ChargeTime seconds of game time.
						if( m_fChargeStart + m_ChargeTime < Time.time )
						{
							SetState( AdriftGame.ObjectState.ALIVE );
							SetSatelliteState(SatelliteState.FLYING);
							
							var active = renderer.materials;
							// Needs at least two materials; only the first two are kept, in
							// swapped order.
							renderer.materials = new Material[2] {active[1], active[0]};
							
							m_pGame.ChargeDone();
						}
						break;
						
					case SatelliteState.FLYING:
						Move();
						break;
				}
				break;
			
			case AdriftGame.ObjectState.DYING:
				// DYING has no handling here, so the satellite stays until something sets DEAD.
				break;
			
			case AdriftGame.ObjectState.DEAD:
				// Destroy ourselves immediately
				Destroy(this.gameObject);
				break;
		}
	}
	
	void Move()
	{
		UpdateMovingObject();
		
		if( transform.position.x - (renderer.bounds.size.x / 2.0f) > m_stScreenBounds.max.x )
		{
			SetState( AdriftGame.ObjectState.DEAD );
		}
	}
	
	void ChargeStation()
	{
  
		// particles is filled by SetSatelliteState(CHARGING), which must run before this.
		if( noise == null )
		{
			noise = new Perlin();
		}
		
		float deltaTime = Time.time * speed * 0.1365143f;
		float deltaTime2 = Time.time * speed * 1.21688f;
		float deltaTime3 = Time.time * speed * 2.5564f;
		
		
		Vector3 pos = transform.position;
		pos.x -= renderer.bounds.size.x * 0.15f;	// Align to particle on his ship
		pos.y -= renderer.bounds.size.y * 0.2f;	// Align to particle on his ship

		for (int i = 0; i < particles.Length; i++)
		{
			// Particle i sits at fraction i/zigs of the way from the ship point to the target, and
			// its noise is scaled by the same fraction. The beam start stays anchored while the
			// end near the target jitters most. With 100 zigs, particle 50 is halfway and gets
			// half the offset.
			Vector3 position = Vector3.Lerp(pos, target.transform.position, oneOverZigs * i);
			Vector3 offset = new Vector3( noise.Noise(deltaTime + position.x, deltaTime + position.y, deltaTime + position.z), noise.Noise(deltaTime2 + position.x, deltaTime2 + position.y, deltaTime2 + position.z), noise.Noise(deltaTime3 + position.x, deltaTime3 + position.y, deltaTime3 + position.z) );
			
			position += (offset * scale * (i*oneOverZigs));
			
			particles[i].position = position;
			particles[i].color = Color.white;
			particles[i].energy = 1.0f;
		}
		particleEmitter.particles = particles;
	}
	
	void SetSatelliteState(SatelliteState state)
	{
		m_nSatelliteState = state;
		
		switch( state )
		{
			case SatelliteState.CHARGING:
				m_pGame.AddToShotLevel();
				// AddToShotLevel runs first, so a shot level of 3 after it gives a pitch of 1.2.
				float fPitch = 1.0f + (m_pGame.GetShotLevel() - 1.0f) * 0.1f;
				m_pGame.m_SoundManager.SetPitch(SoundManager.SoundTypes.CHARGE, fPitch);
				m_pGame.m_SoundManager.PlaySound(SoundManager.SoundTypes.CHARGE);

				m_fChargeStart = Time.time;
				particleEmitter.Emit(zigs);
				particles = particleEmitter.particles;

				break;
				
			case SatelliteState.FLYING:
				particleEmitter.emit = false;
				particleEmitter.ClearParticles();
				break;
		}
	}
	/// <summary>
	/// Uses the game's general on-screen bounds instead of the sprite bounds.
	/// </summary>
	public override Bounds GetBounds()
	{
		m_OnscreenBounds = m_pGame.GetOnScreenBounds(this.gameObject);
		
		return( m_OnscreenBounds );
	}
}
