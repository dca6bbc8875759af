/*
 * Builds the achievement screen as a column of cloned panels that the player can drag by touch.
 * AchievementManager first sets MAX_ACHIEVEMENTS through SetMaxAchievements and later calls
 * CreateAchievements. CreateAchievements picks a font by language, fills each panel's text from
 * PopulateAchievements, and shows a lock or unlock icon based on PlayerPrefs. CAMERA_MOVE is set
 * by AchievementManager and gates the touch drag in FixedUpdate, which uses the last created panel
 * as its lower scroll limit.
 */
using UnityEngine;

public class DisplayAchievements : MonoBehaviour {
	// refence to achievement display class
	public static DisplayAchievements ACH_DISPLAY;
	// reference to achievement class
	private Achievements m_achievements;
	// max amount of achievements
	public int MAX_ACHIEVEMENTS;
	// font for title
	private Font FONT_TITLE;
	// font for description
	private Font FONT_DESCRIPTION;
	// lock icon
	public Texture LOCK_ICON;
	// unlock icon
	public Texture UNLOCK_ICON;
	// main achievement prefab panel
	public UIGroup ACH_PREFAB;
	// group object
	public UIGroup[] ACH_GROUP;
	// icon object
	public UIImage[] ACH_ICON;
	// title object
	public TextMesh[] TEXT_TITLE;
	// description object
	public TextMesh[] TEXT_DESCRIPTION;
	// boolean to call for initial achievement setup
	public bool CAMERA_MOVE = false;
	// variable to store swipe speed
	private float swipeSpeed = 0.05f;
	// variable to store touch.deltaPosition.x
	private float inputX;
	// variable to store touch.deltaPosition.y
	private float inputY;
	// variable to store touch.deltaPosition.
	private Vector2 touchDeltaPosition;
	// array containing all child transforms.
	private Transform[] m_transChildren = null;
	
	/// <summary>
	/// Sets the icon of an achievement by its unlocked state.
	/// </summary>
	/// <param name="index">Refers to lock or not</param>
	public void IsUnlockIcon(int index) {
		// Reads the same key form that AchievementManager.UnlockAchievement writes, so index 3
		// reads Achievement_3. A missing key reads as 0 and shows the lock icon.
		string m_str = "Achievement_";
		if(PlayerPrefs.GetInt(m_str + index) == 1) {
			ACH_ICON[index].renderer.material.mainTexture = UNLOCK_ICON;
		}
		else {
			ACH_ICON[index].renderer.material.mainTexture = LOCK_ICON;
		}
	}
	
	/// <summary>
	/// Creates the achievements based on given number of achievements.
	/// </summary>
	public void CreateAchievements() {
		// The arrays are rebuilt on every call and sized by MAX_ACHIEVEMENTS, so
		// SetMaxAchievements must run first.
		ACH_GROUP = new UIGroup[MAX_ACHIEVEMENTS];
		ACH_ICON = new UIImage[MAX_ACHIEVEMENTS];
		TEXT_TITLE = new TextMesh[MAX_ACHIEVEMENTS];
		TEXT_DESCRIPTION = new TextMesh[MAX_ACHIEVEMENTS];
		
		// Languages in this list share the NewsCycle font from the EN folder. Any other code loads
		// ARIALUNI32 from its own folder, so JA gives localization/JA/Fonts/ARIALUNI32.
		if (Game.GetLocalizationManager().GetLanguage() == "EN" || 
	Game.GetLocalizationManager().GetLanguage() == "DE" ||
		Game.GetLocalizationManager().GetLanguage() == "CS"||
		Game.GetLocalizationManager().GetLanguage() == "DA"||
		Game.GetLocalizationManager().GetLanguage() == "NL"||
		Game.GetLocalizationManager().GetLanguage() == "FI"||
		Game.GetLocalizationManager().GetLanguage() == "FR"||
		Game.GetLocalizationManager().GetLanguage() == "IT"||
		Game.GetLocalizationManager().GetLanguage() == "NB"||
		Game.GetLocalizationManager().GetLanguage() == "PL"||
		Game.GetLocalizationManager().GetLanguage() == "PT"||
		Game.GetLocalizationManager().GetLanguage() == "ES"||
		Game.GetLocalizationManager().GetLanguage() == "SV"||
		Game.GetLocalizationManager().GetLanguage() == "TR"||
		Game.GetLocalizationManager().GetLanguage() == "TL" ||
		Game.GetLocalizationManager().GetLanguage() == "IN" ||
		Game.GetLocalizationManager().GetLanguage() == "MS" ||
		Game.GetLocalizationManager().GetLanguage() == "NO")
		{
			FONT_TITLE = Resources.Load("Localization/EN/Fonts/NewsCycle-Regular") as Font;
			FONT_DESCRIPTION = Resources.Load("Localization/EN/Fonts/NewsCycle-Regular") as Font;
		}
		else
		{
			FONT_TITLE = Resources.Load("localization/" + Game.GetLocalizationManager().GetLanguage() + "/Fonts/ARIALUNI32") as Font;
			FONT_DESCRIPTION = Resources.Load("localization/" + Game.GetLocalizationManager().GetLanguage() + "/Fonts/ARIALUNI32") as Font;
		}		
		
		for(int i = 0; i < MAX_ACHIEVEMENTS ; i++) {
			// Panels stack downward half a unit apart just below the camera height of -9000: slot
			// 0 sits at y -8999.45 and slot 11 at -9004.95.
			ACH_GROUP[i] = (UIGroup) Instantiate(ACH_PREFAB, new Vector3(0f, -8999.45f - (i * 0.5f), 1.1f), Quaternion.identity);
			ACH_GROUP[i].name = "Achievement[" + i + "]";
			m_transChildren = ACH_GROUP[i].transform.GetComponentsInChildren <Transform>();
			// Child parts are matched by their prefab names, then renamed with the slot index, for
			// example Title[2].
			foreach (Transform m_trans in m_transChildren)
			{
				switch(m_trans.name){
				case "ACH_Icon":
					ACH_ICON[i] = m_trans.GetComponent<UIImage>();
					ACH_ICON[i].name = "Icon[" + i + "]";
					ACH_ICON[i].renderer.material.shader = Shader.Find("Unlit/Transparent");	
					IsUnlockIcon(i);
					break;
				case "ACH_Title":
					Debug.Log (TEXT_DESCRIPTION[i].text);
					TEXT_TITLE[i] = m_trans.GetComponent<TextMesh>();
					TEXT_TITLE[i].name = "Title[" + i + "]";
					TEXT_TITLE[i].font = FONT_TITLE;
					TEXT_TITLE[i].renderer.material = FONT_TITLE.material;
					// A fontSize of 0 makes the TextMesh use the font's own default size, with
					// characterSize doing the scaling.
					TEXT_TITLE[i].fontSize = 0;
					TEXT_TITLE[i].fontStyle = FontStyle.Normal;
					TEXT_TITLE[i].characterSize = 0.55f;
					TEXT_TITLE[i].text = PopulateAchievements.ACH_POPULATE.GetAchievementTitle(i);
					
					break;
				case "ACH_Desc":
					TEXT_DESCRIPTION[i] = m_trans.GetComponent<TextMesh>();
					TEXT_DESCRIPTION[i].name = "Description[" + i + "]";
					TEXT_DESCRIPTION[i].font = FONT_DESCRIPTION;
					TEXT_DESCRIPTION[i].renderer.material = FONT_DESCRIPTION.material;
					TEXT_DESCRIPTION[i].fontSize = 0;
					TEXT_DESCRIPTION[i].fontStyle = FontStyle.Normal;
					TEXT_DESCRIPTION[i].characterSize = 0.4f;
					TEXT_DESCRIPTION[i].text = PopulateAchievements.ACH_POPULATE.GetAchievementDescription(i);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the max achievements.
	/// </summary>
	/// <param name="num">Number to convert to.</param>
	public void SetMaxAchievements(int num) {
		// Sets the count that CreateAchievements uses to size its arrays and that FixedUpdate uses
		// to find the last panel.
		MAX_ACHIEVEMENTS = num;
	}
	
	void Awake() {
		ACH_DISPLAY = this;
		m_achievements = GetComponent<Achievements>();
	}

	void FixedUpdate() {
		if(CAMERA_MOVE == true) {
			if(Input.touchCount > 0) {
				// Only the first touch is read, and only while it is moving. The object moves down
				// by 0.1 times the finger's vertical delta per second of frame time, so dragging
				// upward scrolls down.
				if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					touchDeltaPosition = Input.GetTouch(0).deltaPosition;
					inputX += touchDeltaPosition.x * swipeSpeed;
					inputY += touchDeltaPosition.y * swipeSpeed;
					transform.Translate (Vector3.down * ((touchDeltaPosition.y*0.1f) * Time.deltaTime));
					// Clamps y between -9000 at the top and 0.4 above the last panel. With 12
					// panels, y stays between -9000 and -9004.55.
					if(transform.position.y >= -9000.0f) {
						transform.position = new Vector3(transform.position.x, -9000.0f, transform.position.z);
					}
					if(transform.position.y <= ACH_GROUP[MAX_ACHIEVEMENTS-1].transform.position.y + 0.4f) {
						transform.position = new Vector3(transform.position.x, ACH_GROUP[MAX_ACHIEVEMENTS-1].transform.position.y + 0.4f, transform.position.z);
					}
				}
			}
		}
	}
}
