/*
 * Swaps a UIButton's normal and displayed texture between normalState1 and normalState2 every 0.4
 * seconds while the button component is enabled.
 */
using UnityEngine;

public class ButtonAnimator : MonoBehaviour
{

    UIButton m_uiButton;
    float m_timeStamp = 0.0f;
    const float TIME_INTERVAL = 0.4f;
    public Texture2D normalState1;
    public Texture2D normalState2;

    // Use this for initialization
	void Start ()
    {
        m_uiButton = GetComponent<UIButton>();
        m_timeStamp = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The timestamp is not updated while the button is disabled, so after it is re-enabled a
        // swap happens on the first frame if 0.4 seconds have passed.
        if (m_uiButton.enabled == false)
        {
            return;
        }

        if (Time.time - m_timeStamp > TIME_INTERVAL)
        {
            m_timeStamp = Time.time;
            // Any texture other than normalState1, including one set elsewhere, is replaced by
            // normalState1.
            if (m_uiButton.normalState == normalState1)
            {
                m_uiButton.normalState = normalState2;
                m_uiButton.Display = normalState2;
            }
            else
            {
                m_uiButton.normalState = normalState1;
                m_uiButton.Display = normalState1;
            }
        }
	}
}
