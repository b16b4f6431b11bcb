using UnityEngine;
using System;

public class GUID : MonoBehaviour {
	
	const string m_GUIDKey = "GUID";
	static Guid m_GUID;
	
	// Use this for initialization
	void Awake()
	{
	}
	
	/// <summary>
	/// Runs in Start, so GetGUID returns an empty Guid if read earlier in the same frame.
	/// </summary>
	void Start () {
		//if we dont already have a guid in playerprefs
		//set it
		if(PlayerPrefs.HasKey(m_GUIDKey))
		{
			string guid = PlayerPrefs.GetString(m_GUIDKey);
			// A stored value that is not a valid Guid makes this constructor throw.
			m_GUID = new Guid(guid);
		}
		else
		{
			m_GUID = System.Guid.NewGuid();
			
			PlayerPrefs.SetString(m_GUIDKey, m_GUID.ToString());
			PlayerPrefs.Save();
		}		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static Guid GetGUID()
	{
		return(m_GUID);
	}
	
	public static string GetDeviceType()
	{
		return ("android");
	}
}
