using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the live UI controls, keyed "GROUP/NAME" by their nearest group, and the event raised in
/// the current frame, which every caller in that frame reads.
/// </summary>
public class UIManager
{
	private static UIManager m_instance = null;
	
	public Dictionary<string, UIControl> controls = new Dictionary<string, UIControl>();
	public List<UIGroup> groups = new List<UIGroup>();
	
	private UIEvent m_event;
	private int m_eventFrame = -1;
	
	public static UIManager GetInstance()
	{
		if(m_instance == null)
		{
			m_instance = new UIManager();
		}
		return m_instance;
	}
	
	public UIEvent getEvent()
	{
		return m_eventFrame == Time.frameCount ? m_event : null;
	}
	
	public void RaiseEvent(UIEvent p_event)
	{
		m_event = p_event;
		m_eventFrame = Time.frameCount;
	}
}
