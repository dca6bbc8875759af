using UnityEngine;

/// <summary>
/// Entry point to the game's managers. The localization manager lives on an object kept across
/// scene loads, and is made again if that object is gone.
/// </summary>
public static class Game
{
	public static bool IS_RELEASED = false;
	
	private static _ILocalizedResource_Impl m_localizationManager = null;
	
	public static ILocalizedResource GetLocalizationManager()
	{
		if(m_localizationManager == null)
		{
			GameObject localization = new GameObject("Localization Manager");
			Object.DontDestroyOnLoad(localization);
			m_localizationManager = localization.AddComponent<_ILocalizedResource_Impl>();
		}
		return m_localizationManager;
	}
	
	public static UIManager GetUIManager()
	{
		return UIManager.GetInstance();
	}
	
	public static NetworkManager GetNetworkManager()
	{
		return NetworkManager.GetInstance();
	}
}
