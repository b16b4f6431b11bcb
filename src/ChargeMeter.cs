using UnityEngine;

public class ChargeMeter : MonoBehaviour {
	
	public GameObject m_ChargeTank1;
	public GameObject m_ChargeTank2;
	public GameObject m_ChargeTank3;
	public GameObject m_ChargeTank4;
	public GameObject m_ChargeTank5;
	
	GameObject[] m_pChargeTanks;

	// Use this for initialization
	void Start () {
		m_pChargeTanks = new GameObject[5];
		m_pChargeTanks[0] = m_ChargeTank1;
		m_pChargeTanks[1] = m_ChargeTank2;
		m_pChargeTanks[2] = m_ChargeTank3;
		m_pChargeTanks[3] = m_ChargeTank4;
		m_pChargeTanks[4] = m_ChargeTank5;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetChargeLevel(int level)
	{
		// Levels outside 1..5 are ignored, so a level of zero never empties the tanks.
		if(level <= 0 || level > m_pChargeTanks.Length)
			return;
		
		//set the tanks up to the correct level
		for(int ii = 0; ii < level; ++ii)
		{
			m_pChargeTanks[ii].GetComponent<ChargeTank>().SetTankState(ChargeTank.TankState.FULL);
		}
		
		//set the rest of them empty
		for(int ii = level; ii < m_pChargeTanks.Length; ++ii)
		{
			m_pChargeTanks[ii].GetComponent<ChargeTank>().SetTankState(ChargeTank.TankState.EMPTY);
		}
	}
}
