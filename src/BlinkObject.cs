/*
 * Blinks the object's renderer, keeping it shown for 0.8 seconds and hidden for 0.2 seconds, each
 * measured from the last toggle.
 */
using UnityEngine;

public class BlinkObject : MonoBehaviour
{
    private float m_blinkTimeStamp = 0.0f;
    private float m_blinkIntervalEnabled = 0.8f;
    private float m_blinkIntervalDisabled = 0.2f;

    // Use this for initialization
	void Start ()
    {
	
	}

    // Update is called once per frame
	void Update ()
    {
         // The timestamp starts at 0 and is compared with Time.time, so an object that first
         // updates more than 0.8 seconds into the game toggles off on its first frame.
         if(gameObject.renderer.enabled && Time.time - m_blinkTimeStamp > m_blinkIntervalEnabled )
         {
             m_blinkTimeStamp = Time.time;
             gameObject.renderer.enabled = !(gameObject.renderer.enabled);
         }
         else if (!gameObject.renderer.enabled && Time.time - m_blinkTimeStamp > m_blinkIntervalDisabled)
         {
             m_blinkTimeStamp = Time.time;
             gameObject.renderer.enabled = !(gameObject.renderer.enabled);
         }
	}
}
