using UnityEngine;

/// <summary>
/// This is placed in the achievement scene. It opens the panel and attaches to the camera named
/// "Achievement Camera", which must exist.
/// </summary>
public class InitAchievements : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		AchievementManager.ACH_MANAGER.DisplayAchievement (true);
		transform.parent = GameObject.Find("Achievement Camera").transform;
		
		// This y matches the panel camera position set by AchievementManager.
		transform.position = new Vector3(transform.position.x, -9000.0f, transform.position.z);
	}

	// Update is called once per frame
	void Update () 
	{
	}
	
	void LateUpdate() {
		
	}
}
