/*
 * Bridges achievement data to the Android activity that Awake looks up. Icons are flattened into
 * RGBA byte arrays and sent, with an id and a message, to Java methods on that activity. Awake
 * must run before any other call, since every method uses the cached activity object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements : MonoBehaviour {
	#region Variables

	AndroidJavaClass m_javaCls;
	AndroidJavaObject m_javaObj;

	#endregion

	#region MonoBehaviour functions
	// Use this for initialization
	void Awake() {
		// The current activity is fetched once here and reused by every later Java call.
		m_javaCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		m_javaObj = m_javaCls.GetStatic<AndroidJavaObject>("currentActivity");
	}
	#endregion
	
	#region Public voids and functions
	// adds achievement to list, use if only for default achievement icon
	public void AddAchievement(int p_id, string p_msg) {
		Texture2D m_tex = Resources.Load("textures/lightbulb") as Texture2D;
		
		List<byte> m_ListBytes = new List<byte>();
		
		// Rows are read from the top (height - 1) down to 0, and each pixel gives four bytes r, g,
		// b, a scaled from 0..1 to 0..255. A 2x2 texture yields 16 bytes, top row first.
		for (int i = m_tex.height - 1; i > -1; --i)
		{
			for (int j = 0; j < m_tex.width; ++j)
			{
				var pixel = m_tex.GetPixel(j, i);
				m_ListBytes.Add((byte)(pixel.r * 255f));
				m_ListBytes.Add((byte)(pixel.g * 255f));
				m_ListBytes.Add((byte)(pixel.b * 255f));
				m_ListBytes.Add((byte)(pixel.a * 255f));
			}
		}
			
		m_javaObj.Call("addAchievement", p_id, p_msg, m_ListBytes.ToArray());
	}
	// adds achievement to list, use if creating new custom icons
	public void AddAchievement(int p_id, string p_msg, Texture2D p_tex) {
		List<byte> m_ListBytes = new List<byte>();
		
		for (int i = p_tex.height - 1; i > -1; --i)
		{
			for (int j = 0; j < p_tex.width; ++j)
			{
				var pixel = p_tex.GetPixel(j, i);
				m_ListBytes.Add((byte)(pixel.r * 255f));
				m_ListBytes.Add((byte)(pixel.g * 255f));
				m_ListBytes.Add((byte)(pixel.b * 255f));
				m_ListBytes.Add((byte)(pixel.a * 255f));
			}
		}
			
		m_javaObj.Call("addAchievement", p_id, p_msg, m_ListBytes.ToArray());
	}
	
	// unlock achievement
	public void unlockAchievement(int p_id) {
		m_javaObj.Call("unlockAchievement", p_id);
	}
	
	// gets achievement list -- not used
	private string getAchievements() { 
		return m_javaObj.Call<string>("getAchievements");
	}
	#endregion
}
