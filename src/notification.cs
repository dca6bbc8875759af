/*
 * Wraps a native Android push-notification class behind a lazily created singleton. The first
 * GetInstance call caches the UnityPlayer class and its current activity in static fields. Since
 * the constructor is private, the methods can only be reached through GetInstance, which sets
 * those fields first. Each method builds a new Java object with that activity and disposes it when
 * the call returns.
 */
using UnityEngine;

public sealed class notification
{
	private static notification m_instance=null;
	private static AndroidJavaClass m_javaCls;
	private static AndroidJavaObject m_javaMainObj;
	
	private notification() 
	{
	}

	public static notification GetInstance()
	{
		if(m_instance==null)
		{
			m_instance = new notification();
			m_javaCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  // Get Java classs
		   	m_javaMainObj = m_javaCls.GetStatic<AndroidJavaObject>("currentActivity"); //Get main activity
		}
		return m_instance;
	 }


    public void setDebugLevel(int p_level)
    {
        using (AndroidJavaObject m_fnObj = new AndroidJavaObject("com.teldetra.tools.notifications.PushNotification", m_javaMainObj))
        {
            m_fnObj.Call("setDebugLevel", p_level);
        }
    }

	
	public void requestPush(string p_gameId) {
        Debug.Log("requestPush Called");

        string accountName = string.Empty;
		// In the editor the method returns after logging and makes no Java call.
		if(Application.isEditor) return;

        string language = null;
       

        using (AndroidJavaClass objLocalClass = new AndroidJavaClass("java.util.Locale"))
        {
              using (AndroidJavaObject currLocale =  objLocalClass.CallStatic<AndroidJavaObject>("getDefault"))
              {
                      language = currLocale.Call<string>("getLanguage");
                      // For a Chinese locale the country is appended, so "zh" with country "CN"
                      // gives "zh_CN".
                      if (language.CompareTo("zh")==0) { 
                        language = language + "_" + currLocale.Call<string>("getCountry") ;  
                      }

                }
         }

        using (AndroidJavaObject m_fnObj = new AndroidJavaObject("com.teldetra.tools.notifications.PushNotification",m_javaMainObj))
        {
            m_fnObj.Call("requestPush", SystemInfo.deviceUniqueIdentifier, p_gameId, accountName);
        }
	}

}
