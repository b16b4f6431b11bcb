/*
 * Places this object once, on its first Update, beside m_OffsetFrom by adding the offsets to its
 * own current position. The flag is set even when no target is assigned, so placement is never
 * retried.
 */
using UnityEngine;

public class OffsetFrom : MonoBehaviour
{

	public GameObject m_OffsetFrom;
	
	public float m_OffsetX;
	public float m_OffsetY;
	
	bool m_bAllSet;
	
	void Awake()
	{
		m_bAllSet = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!m_bAllSet)
		{
			if (m_OffsetFrom != null)
			{
				float fOffsetX = 0.0f;
				float fOffsetY = 0.0f;
				
				if (m_OffsetX != 0.0f)
				{
					// Example: target x of 2, width 1 and offset 0.5 give 3.5, which is added to
					// this object's x.
					fOffsetX = m_OffsetFrom.transform.position.x + m_OffsetX;
					
					// Fix up for direction
					if (m_OffsetX > 0.0f)
					{
						fOffsetX += m_OffsetFrom.renderer.bounds.size.x;
					}
				}
				
				if (m_OffsetY != 0.0f)
				{
					fOffsetY = m_OffsetFrom.transform.position.y + m_OffsetY;
					
					// Fix up for direction
					if (m_OffsetY < 0.0f)
					{
						fOffsetY -= m_OffsetFrom.renderer.bounds.size.y;
					}
				}
				
				transform.position = new Vector3(transform.position.x + fOffsetX, transform.position.y + fOffsetY, transform.position.z);
			}
			
			m_bAllSet = true;
		}
	}
}
