using UnityEngine;
using System;

public class AchievementManager : MonoBehaviour {
	// Level to load when exiting out Achievement pane
	private const string LOAD_LEVEL = "Main Menu";
	// Number of achievements in the game
	private const int MAX_ACHIEVEMENTS = 12;
	// Boolean integer
	private const int TRUE = 1, FALSE = 0;
	// PlayerPrefs file name
	private const string ACHIEVEMENT = "Achievement_";
	// Achievement Manager reference
	public static AchievementManager ACH_MANAGER = null;
	// Exit panel button
	public UIButton m_EXIT;
	// Achievement backdrop
	public UIImage m_BG;
	// UI Camera to block unwanted UI items
	public UICamera m_CAMERA;
	// Achievement panel group
	public UIGroup m_GROUP;
	// Achievements class
	private Achievements m_achievements;
	// button sound effect
	public AudioClip audclip_SFX;
	// array containing all child transforms.
	private Transform[] m_transChildren = null;
	// boolean to check if scene is loaded in the first time
	private bool firstLoad = true;
	
	/// <summary>
	/// Shows the achievement panel.
	/// </summary>
	/// <param name="p_Display">Triggers display panel</param>
	public void DisplayAchievement(bool p_Display) {
		if(p_Display == true) {
			// Rows are built before CAMERA_MOVE is set, because DisplayAchievements.FixedUpdate
			// reads the last row's position once the flag is on.
			DisplayAchievements.ACH_DISPLAY.CreateAchievements();
			DisplayAchievements.ACH_DISPLAY.CAMERA_MOVE = true;
			// Both the camera and the panel rows sit near y = -9000, apart from the rest of the
			// scene, so only this camera sees the achievement rows.
			m_CAMERA.transform.position = new Vector3(transform.position.x, -9000.0f, transform.position.z);
			m_CAMERA.gameObject.active = true;
			
			m_GROUP.gameObject.active = true;
			m_EXIT.gameObject.active = true;
			m_BG.gameObject.active = true;
		}
	}
	
	/// <summary>
	/// Sets the achievement to unlocked in playerprefs
	/// </summary>
	/// <param name="p_achievementID">Selects which achievement</param>
	/// <param name="p_isLocked">Sets the achievement to unlocked</param>
	public void UnlockAchievement(int p_achievementID, bool p_isLocked) {
		// IDs from 0 to MAX_ACHIEVEMENTS-1 are stored; a negative ID is not rejected here and gets
		// its own key, such as "Achievement_-1".
		if(p_achievementID < MAX_ACHIEVEMENTS) {
			string m_str = ACHIEVEMENT + p_achievementID;
			// Despite the parameter name, true writes 1, which IsUnlockIcon reads as unlocked.
			PlayerPrefs.SetInt(m_str, p_isLocked == true ? TRUE : FALSE);
		}
		else {
			Debug.Log("ID exceeds max achievements.");
		}
	}
	
	/// <summary>
	/// Awake sets the static reference before any Start runs, so InitAchievements.Start can reach
	/// ACH_MANAGER.
	/// </summary>
	void Awake() {
		ACH_MANAGER = this;
		m_achievements = GetComponent<Achievements>();
	}
	
	// Use this for initialization
	void Start () {
		// The manager survives scene loads, so the static reference stays valid after returning to
		// the menu.
		DontDestroyOnLoad(gameObject);
		// Both counts must be set before Populate, which sizes its arrays from MAX_ACHIEVEMENTS.
		PopulateAchievements.ACH_POPULATE.SetMaxAchievements (MAX_ACHIEVEMENTS);
		DisplayAchievements.ACH_DISPLAY.SetMaxAchievements (MAX_ACHIEVEMENTS);
		PopulateAchievements.ACH_POPULATE.Populate();
	}
	
	// Update is called once per frame
	void Update () {
		// set to false on first load
		if(firstLoad == true) {
			firstLoad = false;
			m_EXIT.gameObject.active = false;
			m_BG.gameObject.active = false;
			m_GROUP.gameObject.active = false;
			m_CAMERA.gameObject.active = false;
		}
		UIEvent uiEvent = UIManager.GetInstance().getEvent();
		// if the panel is shown, enable escape key to exit achievement pane
		if(DisplayAchievements.ACH_DISPLAY.CAMERA_MOVE == true && Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(LOAD_LEVEL);
			DisplayAchievement(false);	
		}
		
		if (uiEvent != null)
		{
			// param[0] is expected to hold the clicked control's name.
			object[] param = uiEvent.param as object[];
			
			// click function
			if(uiEvent.eventId == "click") {
				switch(param[0].ToString()) {
				// exit button
				case "ACH_Exit":
					ButtonSFX ();
					Application.LoadLevel(LOAD_LEVEL);
					DisplayAchievement(false);
					break;
				}
			}
		}	
	}
	
	void FixedUpdate () {
		// This runs on every physics step outside the achievement scene, so leaving that scene
		// keeps the panel hidden and the camera scroll off.
		if(Application.loadedLevelName != "Achievement Screen") {
			DisplayAchievements.ACH_DISPLAY.CAMERA_MOVE = false;
			m_CAMERA.transform.position = new Vector3(transform.position.x, -9000.0f, transform.position.z);
			m_EXIT.gameObject.active = false;
			m_BG.gameObject.active = false;
			m_GROUP.gameObject.active = false;
			m_CAMERA.gameObject.active = false;
			m_transChildren = GetComponentsInChildren <Transform>();
			
			foreach (Transform m_trans in m_transChildren)
			{
				// Only children named "ACH_CAMERA2" are destroyed; everything else under this
				// object is kept across scenes.
				switch(m_trans.name)
				{		
				case "ACH_CAMERA2" :
					Destroy(m_trans.gameObject);
					break;	
				}
			}
		}	
	}
	
	/// <summary>
	/// Triggers Sound for Button
	/// </summary>
	public void ButtonSFX() {
		AudioSource.PlayClipAtPoint(audclip_SFX, transform.position);
	}
}
