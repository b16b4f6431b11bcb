/*
 * Shows one charge slot as empty or full: SetTankState stores the state and plays sprite animation
 * 0 or 1.
 */
using UnityEngine;

public class ChargeTank : MonoBehaviour {
	
	public enum TankState
	{
		EMPTY,
		FULL,
	}
	
	TankState m_nTankState;
	PackedSprite m_pSprite;

	// Use this for initialization
	void Start () {
		m_pSprite = GetComponent<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Start must already have fetched the PackedSprite.
	/// </summary>
	public void SetTankState(TankState state)
	{
		m_nTankState = state;
		
		switch(state)
		{
		case TankState.EMPTY:
            m_pSprite.PlayAnim(0);
			break;
		case TankState.FULL:
            m_pSprite.PlayAnim(1);
			break;
		}
	}
}
