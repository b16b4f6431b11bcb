/*
 * Floating score label: each frame it drifts by m_MoveY, eases its scale up and fades its alpha in
 * then out, then destroys itself once the time passes.
 */
using UnityEngine;

public class PointText : MonoBehaviour
{
	/// <summary>
	/// Static, so SetScale on one label changes the duration for every label.
	/// </summary>
	static float m_AnimationTime = 0.75f;
	
	public float m_MoveY;
	
	private float m_TimePassed ;
	
	Vector3 m_vScale;
	private float m_fScale = 0.125f;
	private float m_fMaxScale = 0.15f;
	
	SpriteText m_SpriteText;
	Color m_SpriteColor;
	
	// Use this for initialization
	void Start ()
	{
		m_TimePassed = 0.0f;
		m_vScale = Vector3.one;
		
		m_SpriteText = GetComponent<SpriteText>();
		m_SpriteColor = m_SpriteText.Color;
		
		m_SpriteColor.a = 0.0f;
		m_SpriteText.SetColor(m_SpriteColor);
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_TimePassed += Time.deltaTime;
		
		if (m_MoveY != 0)
		{
			transform.position = new Vector3( transform.position.x, transform.position.y + m_MoveY, transform.position.z);
		}
		transform.localScale = m_vScale;
		
		var fScaleChange = (m_fMaxScale * (1.0f - Mathf.Cos(Mathf.PI * (m_TimePassed / (m_AnimationTime*2.0f))) ) );
		m_vScale.x = 1.0f + fScaleChange;
		m_vScale.y = 1.0f + fScaleChange;		
		
		// The sine reaches 1 halfway through and returns to 0 at the end.
		m_SpriteColor.a = Mathf.Sin(Mathf.PI * (m_TimePassed / (m_AnimationTime)));
		m_SpriteText.SetColor(m_SpriteColor);
		
		if (m_TimePassed > m_AnimationTime)
		{
			Destroy(this.gameObject);
		}
	}
	
	public void Invert()
	{
		m_MoveY *= -1.0f;
	}
	
	public void SetScale(int score)
	{
		// Adds to the current maximum, so repeated calls accumulate. A score of 2 gives 0.15+0.25
		// = 0.4 and a duration of 0.625 s.
		m_fMaxScale = m_fMaxScale + score * m_fScale;
		
		m_AnimationTime = 0.5f + score * m_fScale / 2.0f;
	}
}
