using UnityEngine;

public class Credits : MonoBehaviour {
	
	public SpriteText m_VersionText;
	
	// Use this for initialization
	void Start () {
		// Shown version string is fixed here and must be updated by hand.
		m_VersionText.Text = "Version: 1.0.1";	
	}
}
