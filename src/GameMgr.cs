/*
 * GameMgr is one persistent MonoBehaviour that runs the whole game. OnLevelWasLoaded builds each
 * scene's buttons, dialogs and puzzle from Resources prefabs. Update reads one UIManager event per
 * frame and the Escape key, then changes scene, flips settings or opens and closes dialogs.
 * ShowDialog both opens and closes dialogs: while one is open, any call closes the box it holds,
 * so callers pass m_currentDialogType to dismiss it. Progress, settings and local ranks are kept
 * through PlayerPrefsMgr, and SendRankingToGlobalServer uploads ranks on a repeating invoke.
 * World, level, game mode and dialog state sit in fields shared by every scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Awake marks this object DontDestroyOnLoad, so these fields keep their values across the Main
/// Menu, Level Select and In-Game scenes.
/// </summary>
public class GameMgr : MonoBehaviour 
{
	//-------------ENUMERATIONS--------------//
	
	public enum RankingType
	{
		/// <summary>
		/// LOCAL reads names and scores through PlayerPrefsMgr. GLOBAL parses NetworkManager's
		/// leaderboardString in PopulateRanking.
		/// </summary>
		GLOBAL_RANKING,
		LOCAL_RANKING
	};
	
	/// <summary>
	/// NORMAL unlocks levels and records playthroughs and best times. SURVIVAL counts cleared
	/// puzzles as the score and always gives the puzzle LINE_RESETS.
	/// </summary>
	public enum GameMode
	{
		NORMAL,
		SURVIVAL
	};
	
	/// <summary>
	/// Stored in PlayerPrefsMgr and flipped by the Gameplay Mode Toggle Button. OnLevelWasLoaded
	/// maps it onto Puzzle's own enum and hides the Reset Path Button for LINE_RESETS.
	/// </summary>
	public enum GameplayMode
	{
		LINE_RESETS,
		LINE_PERSISTS,
	};
	
	/// <summary>
	/// SwitchPage acts only on FORWARD and BACKWARD. Every other value does nothing.
	/// </summary>
	public enum SwitchPageDirection 
	{
		NO_DIRECTION,
		FORWARD,
		BACKWARD,
		START,
		END
	};
	
	/// <summary>
	/// ShowDialog maps each type to a box. EXIT, MORE_APPS, MORE_APPS_BTN and RESET share the
	/// generic confirm box; they differ only in the text set in ShowDialog and in the Yes-button
	/// branch in Update.
	/// </summary>
	public enum DialogType
	{
		NO_DIALOG,
		EXIT_DIALOG,
		OPTIONS_DIALOG,
		SURVIVAL_OPTIONS_DIALOG,
		RESET_DIALOG,
		MORE_APPS_DIALOG,
		MORE_APPS_BTN_DIALOG,
		FEEDBACK_DIALOG,
		RATE_APP_DIALOG,
		TUTORIAL_POPUP,
		PAUSE_DIALOG,
		WIN_DIALOG,
		LOSE_DIALOG,
		PAUSE_SURVIVAL_DIALOG,
		WIN_SURVIVAL_DIALOG,
		GAME_OVER_SURVIVAL_DIALOG,
		RANKING_DIALOG,
		INPUT_NAME_DIALOG
	};
	
	//Default hints for gameplay mechanics
	//Hints are categorized by gameplay mode because of incompatibility issues
	
	static Dictionary <string, int>  defaultHintsListLineResets = 
		new Dictionary <string, int>(){
		{"PlusDot",1},
		{"TwoPass",2},
		{"TwoPass2",2},
		{"Teleport",2},
		{"Teleport2",2},
		{"OneDirectional",2},
		{"OneDirectional2",2}
	};
					
	static Dictionary <string, int>  defaultHintsListSurvivalLineResets = 
		new Dictionary <string, int>(){
		{"PlusDot",2859}
	};
					
	static Dictionary <string, int>  defaultHintsListLinePersists = 
		new Dictionary <string, int>(){
		{"PlusDot",1}
	};
	
	/// <summary>
	/// Opened by Yes on the rate-app dialog, which also sets isRateAppDone so the launch-count
	/// prompt stops appearing.
	/// </summary>
	private string m_rateAppLink = "http://play.google.com/store/apps/details?id=com.teldetra.games.crayonpuzzles";
	
	private const string BUNDLE_VERSION = "10.16.2.2.102"; //Bundle Codes : x.xx.a.b.ccc where x is the client version, a is alpha b is beta and ccc is the build revision
	
	//Server game ID's, do not change!!!
	private const int SERVER_GAME_ID = 25906;
	/// <summary>
	/// Awake and the name-confirm handler both log in with this name followed by the current long
	/// date and long time strings.
	/// </summary>
	private const string SERVER_GAME_NAME = "Crayon Puzzles";
	
	//Current game data
	private int m_currentAccountID = 1;
	//World 1,2,3.... etc
	private int m_currentWorld = 1;
	//Level 1,2,3.... etc
	private int m_currentLevel = 1;
	//Current ingame name
	private int[] m_characterIndexes = new int[MAX_NAME_CHARACTERS];
	/// <summary>
	/// Puzzles cleared in the current survival run. It is incremented in CheckLevelCompletion and
	/// set to 0 when a run starts or when the game-over dialog leads back to the main menu.
	/// </summary>
	private int m_currentSurvivalScore;
	/// <summary>
	/// Zero-based index of the world page in view, kept one below m_currentWorld: page 0 is world
	/// 1. Entering Level Select resets both.
	/// </summary>
	private int m_currentPage;
	//Current puzzle loded in-game
	private GameObject m_currentPuzzle;
	//Current screen button set
	private GameObject m_currentScreenButtons;
	//TextMesh of the current selected character ingame
	private TextMesh m_currentInputNameCharacter; 
	/// <summary>
	/// Selected name slot, from 0 to one less than the slot count. It indexes both
	/// m_characterIndexes and m_inputNameCharacters.
	/// </summary>
	private int m_currentInputNameCharacterIndex;
	
	
	//Prefabs Path
	private const string LEVEL_PATH = "Prefabs/Game Puzzles/";
	/// <summary>
	/// Both paths are relative to Resources. World 2, level 7 loads LEVEL_PATH + "World 2/Puzzle
	/// 7".
	/// </summary>
	private const string UI_PATH = "Prefabs/UI/";
	
	//Miscelleneous Data
	private const int NUMBER_OF_ACCOUNTS = 3;
	/// <summary>
	/// Sizes m_worldPages and bounds page and world navigation. With 20 levels per world, the
	/// playthrough array in CheckAchievement has 3 × 20 = 60 entries.
	/// </summary>
	private const int NUMBER_OF_WORLDS = 3;
	/// <summary>
	/// Clearing this level in a world unlocks level 1 of the next world. "Next Level Button" moves
	/// on to that world too.
	/// </summary>
	private const int MAX_LEVEL_PER_WORLD = 20;
	/// <summary>
	/// Length of m_characterIndexes. The confirm handler joins exactly five name text meshes.
	/// </summary>
	private const int MAX_NAME_CHARACTERS = 5;
	/// <summary>
	/// Holds 36 characters, so the Up and Down buttons wrap the index between 0 and 35.
	/// </summary>
	private const string ALPHABET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";
	/// <summary>
	/// Update flips the selected character's renderer once per interval, so one full on-off blink
	/// takes 1 s.
	/// </summary>
	private const float INPUT_NAME_FLASH_INTERVAL = 0.5f;
	
	//Variables for SFX
	public AudioClip buttonClickedSFX;
	/// <summary>
	/// AudioSource added in Awake. It plays on every UI event, including toggles.
	/// </summary>
	private AudioSource m_buttonClickedSFX;
	
	//Variables for BGM
	public AudioClip gameBGM;
	/// <summary>
	/// Looping AudioSource added in Awake. Its mute follows isBGMMute at start and on each BGM
	/// toggle.
	/// </summary>
	private AudioSource m_gameBGM;
	private GameObject m_sfxToggleButton;
	private GameObject m_bgmToggleButton;
	private bool m_toggleState;
	
	
	//Managers
	private PlayerPrefsMgr m_playerPrefsMgr = new PlayerPrefsMgr();
	
	//Other prefabs
	private GameObject[] m_worldPages = new GameObject[NUMBER_OF_WORLDS];
	/// <summary>
	/// Filled on each survival In-Game load by matching child text meshes to slot numbers. The
	/// blink, arrow and confirm handlers all read it.
	/// </summary>
	private TextMesh[] m_inputNameCharacters;
	/// <summary>
	/// These boxes are instantiated in OnLevelWasLoaded for the scene that shows them. They are not
	/// marked DontDestroyOnLoad, so each scene load replaces them.
	/// </summary>
	private GameObject m_genericConfirmDialogBox;
	private GameObject m_feedbackDialogBox;
	private GameObject m_optionsDialogBox;
	/// <summary>
	/// Created once in Start and kept across scenes. Its renderer is shown while a dialog is open
	/// and hidden when it closes.
	/// </summary>
	private GameObject m_dialogBoxBackMask;
	private GameObject m_winDialogBox;
	private GameObject m_pauseDialogBox;
	private GameObject m_rateAppDialogBox;
	
	/// <summary>
	/// Box shown by the latest open. ShowDialog reassigns it only when no dialog is open, so a
	/// closing call always acts on the box that was opened.
	/// </summary>
	private GameObject m_dialogBox;
	/// <summary>
	/// This field and m_isDialogOpen move together. Opening sets the type and true; closing sets
	/// NO_DIALOG and false.
	/// </summary>
	private DialogType m_currentDialogType = DialogType.NO_DIALOG;
	/// <summary>
	/// CheckLevelCompletion does nothing while this is true, which keeps a cleared or failed puzzle
	/// from reopening its dialog every frame.
	/// </summary>
	private bool m_isDialogOpen = false;
	//SURVIVAL DIALOGS
	private GameObject m_pauseSurvivalDialogBox;
	private GameObject m_winSurvivalDialogBox;
	private GameObject m_gameOverSurvivalDialogBox;
	private GameObject m_rankingDialogBox;
	private GameObject m_inputNameDialogBox;
	private GameObject m_survivalOptionsDialogBox;
	private GameObject m_tutorialPopUp;
	/// <summary>
	/// Created once in Start and kept across scenes. ShowAchievementPopUp slides it in and out with
	/// iTween.
	/// </summary>
	private GameObject m_achievementPopUp;
	
	//Others
	private GameMgr.GameplayMode m_currentGameplayMode = GameMgr.GameplayMode.LINE_PERSISTS;
	/// <summary>
	/// Set to NORMAL by the Play Button and to SURVIVAL by the Start Survival Button.
	/// OnLevelWasLoaded and the pause handlers read it.
	/// </summary>
	private GameMgr.GameMode m_currentGameMode = GameMgr.GameMode.NORMAL;
	
	//Miscelleneous Variables
	private float m_survivalStartTimeStamp = 0;
	/// <summary>
	/// Elapsed survival time, Time.time minus m_survivalStartTimeStamp. It is taken when the run
	/// fails or when Next Level is pressed on world 3, level 20 in survival.
	/// </summary>
	private float m_survivalFinishTime = 0;
	/// <summary>
	/// Time of the latest blink toggle of the selected name character. Update compares it against
	/// INPUT_NAME_FLASH_INTERVAL.
	/// </summary>
	private float m_inputNameTimeStamp = 0;
	
	/// <summary>
	/// Runs after Awake. It builds the two overlays kept across scenes, hides the back mask and
	/// makes sure level 1-1 is open for every account.
	/// </summary>
	void Start()
	{
		// DontDestroyOnLoad keeps the mask and pop-up alive beside this object, so dialogs in
		// every scene can show the mask without creating it again.
		m_dialogBoxBackMask = Instantiate(Resources.Load("Prefabs/UI/Dialog Box Back Mask") ) as GameObject;
	    	DontDestroyOnLoad(	 	m_dialogBoxBackMask		);
		
		m_achievementPopUp = Instantiate(Resources.Load("Prefabs/UI/Achievement Pop-Up") ) as GameObject;
	    	DontDestroyOnLoad(	 	m_achievementPopUp		);

		
		// Hidden until ShowDialog opens a dialog.
		m_dialogBoxBackMask.renderer.enabled = false;
		
		//Unlocks the first level of every account
		for(int i = 1; i <= NUMBER_OF_ACCOUNTS; i++)
		{
			// Account IDs run from 1 to NUMBER_OF_ACCOUNTS, matching m_currentAccountID's starting
			// value of 1. It runs on every launch.
			m_playerPrefsMgr.SetLevelIsLocked(i, 1, 1, false);
		}
	}
		
	/// <summary>
	/// Slides all world pages one page width and moves m_currentPage and m_currentWorld together.
	/// From page 0, world 1, FORWARD gives page 1, world 2. FORWARD is ignored on the last page,
	/// index 2, and BACKWARD on page 0.
	/// </summary>
	private void SwitchPage(SwitchPageDirection p_direction)
	{
		if(p_direction == SwitchPageDirection.FORWARD)
		{
			if(m_currentPage < NUMBER_OF_WORLDS - 1)
			{
				foreach(GameObject worldPage in m_worldPages)
				{
					// Returns as soon as it finds a page still moving from an earlier press,
					// without changing the counters.
					if(iTween.Count(worldPage) > 0)
					{
						return;
					}
				
					// 2.25 is the spacing LoadWorldPages lays the pages out with, so one step
					// brings the next page to where the current one stood.
					iTween.MoveTo(	worldPage,	
						iTween.Hash(	"x", worldPage.transform.position.x - 2.25f, 
								"easetype", iTween.EaseType.easeInOutCubic)	);
				}
				
				m_currentPage++;
				m_currentWorld++;
			}
		}
		else if(p_direction == SwitchPageDirection.BACKWARD)
		{
			if(m_currentPage > 0)
			{
				foreach(GameObject worldPage in m_worldPages)
				{
					if(iTween.Count(worldPage) > 0)
					{
						return;
					}
				
					iTween.MoveTo(	worldPage,	
						iTween.Hash(	"x", worldPage.transform.position.x + 2.25f, 
								"easetype", iTween.EaseType.easeInOutCubic)	);
				}
				
				m_currentPage--;
				m_currentWorld--;
			}
		}
	}
	
	/// <summary>
	/// Instantiates one World Page per world and names it by number. A clone named "World
	/// Page(Clone)" becomes "World Page 2" for index 1. It then lays the pages out in a row and
	/// starts polling LockLevelButtons.
	/// </summary>
	void LoadWorldPages()
	{
		for(int index = 0; index < NUMBER_OF_WORLDS; index++)
		{
			m_worldPages[index] = Instantiate(	Resources.Load(UI_PATH + "World Page") ) as GameObject;
			m_worldPages[index].name = m_worldPages[index].name.Replace("(Clone)", " ") + (index + 1);
			
			foreach(Transform component 
			        in m_worldPages[index].transform.GetComponentsInChildren<Transform>())
			{
				// Every uppercase X in a child's name becomes the world number. The level-button
				// names then carry the "W-L" pair that LockLevelButtons and the level-button
				// handler parse, such as "Level Button 2-5".
				component.name = component.name.Replace("X", string.Empty + (index + 1));
				// Children whose names contain "Title" get the material "World Banner N" for their
				// world.
				if(component.transform.name.Contains("Title"))
				{
					//Sets the world banner depending on world number
					component.renderer.material = Resources.Load("Material/" +
							"_UI/" +
							"_World Banners/" +
							"World Banner " + (index + 1)) as Material;
				}
			}
			
			// Offsets each page by index × 2.25 on x: world 1 at the prefab's x, world 2 at +2.25,
			// world 3 at +4.5.
			m_worldPages[index].transform.position = new Vector3(	
				m_worldPages[index].transform.position.x + index * 2.25f,
				m_worldPages[index].transform.position.y,
				m_worldPages[index].transform.position.z										);
		}
		
		// Polls every 0.1 s because LockLevelButtons returns early until UIManager has groups. It
		// cancels its own invoke after one full pass.
		InvokeRepeating("LockLevelButtons", 0.0f, 0.1f);
	}
	
	/// <summary>
	/// Disables the UI control of every level the current account has locked. Keys holding both
	/// "World Page" and "Level Button" are split at '/', and "Level Button 2-5" gives world 2,
	/// level 5. Controls are never re-enabled here, so callers that enable page buttons must run
	/// this afterwards.
	/// </summary>
	void LockLevelButtons()
	{
		// Returning early keeps the repeating invoke alive, so the check runs again 0.1 s later.
		if(Game.GetUIManager().groups.Count == 0) return;
		
		foreach(KeyValuePair <string, UIControl> uiControl in UIManager.GetInstance().controls)
		{
			char[] slash = {'/'};
			char[] dash = {'-'};
			if(uiControl.Key.Contains("World Page") && uiControl.Key.Contains("Level Button"))
			{
				string[] split = uiControl.Key.Split(slash)[1]
					.Replace("Level Button ", string.Empty)
						.Split(dash);
							
				int level;
				int world;
				
				// Keys whose world or level text is not a number are skipped.
				if(int.TryParse(split[0], out world) && int.TryParse(split[1], out level))
				{
					if(m_playerPrefsMgr.GetLevelIsLocked(m_currentAccountID, 
						world, level))
					{
						UIManager.GetInstance().controls[uiControl.Key].enabled = false;
					}
				}
			}
		}
		
		//Stops the repeating invoke once the level buttons have been processed
		CancelInvoke("LockLevelButtons");
	}
	
	/// <summary>
	/// Copies the saved settings onto the Main Menu toggles. A checked SFX or BGM toggle means that
	/// sound is not muted, and a checked gameplay toggle means LINE_RESETS. OnLevelWasLoaded starts
	/// it as a repeating invoke, and it cancels itself once UIManager has groups.
	/// </summary>
	void InitializeToggleButtons()
	{
		if(Game.GetUIManager().groups.Count == 0) return;
		
		foreach(KeyValuePair <string, UIControl> uiControl in UIManager.GetInstance().controls)
		{
			if(uiControl.Key.Contains("SFX Toggle Button"))
			{
				if(m_playerPrefsMgr.isSFXMute)
				{
					UIManager.GetInstance().controls[uiControl.Key].isChecked = false;
				}
				else if(!m_playerPrefsMgr.isSFXMute)
				{
					UIManager.GetInstance().controls[uiControl.Key].isChecked = true;
				}
			}
			
			if(uiControl.Key.Contains("BGM Toggle Button"))
			{
				if(m_playerPrefsMgr.isBGMMute)
				{
					UIManager.GetInstance().controls[uiControl.Key].isChecked = false;
				}
				else if(!m_playerPrefsMgr.isBGMMute)
				{
					UIManager.GetInstance().controls[uiControl.Key].isChecked = true;
				}
			}
			
			if(uiControl.Key.Contains("Gameplay Mode Toggle Button"))
			{
				if(m_playerPrefsMgr.GameplayMode == GameplayMode.LINE_PERSISTS)
				{
					UIManager.GetInstance().controls[uiControl.Key].isChecked = false;
				}
				else if(m_playerPrefsMgr.GameplayMode == GameplayMode.LINE_RESETS)
				{
					UIManager.GetInstance().controls[uiControl.Key].isChecked = true;
				}
			}
		}
		
		//Stops the repeating invoke once the toggle buttons have been initialized
		CancelInvoke("InitializeToggleButtons");
	}
	
	/// <summary>
	/// Shared wait for queued achievement pop-ups. It grows by 3.6 s for each pop-up that arrives
	/// while one is moving and returns to 0 when one arrives with none moving.
	/// </summary>
	float m_itweenDelay;
	
	/// <summary>
	/// Coroutine that sets the pop-up's font, title and icon, then tweens it down and back up.
	/// Three unlocks in one frame show at 0 s, 3.6 s and 7.2 s. The first call adds its tweens
	/// before the second one checks iTween.Count, so the later calls see it moving.
	/// </summary>
	IEnumerator ShowAchievementPopUp(string p_achievementTitle, string p_iconPath)
	{
		if(iTween.Count(m_achievementPopUp) != 0)
		{
			m_itweenDelay += 3.6f;
			yield return new WaitForSeconds(m_itweenDelay);
		}
		else 
		{
			m_itweenDelay = 0;
		}

		Font font = null;
		
		switch(Game.GetLocalizationManager().GetLanguage())
		{
		// English uses its own font. Every other language loads ARIALUNI32 from its own
		// localization folder.
		case "EN": font = Resources.Load("Localization/EN/Fonts/NewsCycle-Regular") as Font; break;
		default: font = Resources.Load("Localization/" + Game.GetLocalizationManager().GetLanguage() + "/Fonts/ARIALUNI32") as Font; break;
		}
		
		
		m_achievementPopUp.GetComponentInChildren<TextMesh>().font = font;
		m_achievementPopUp.GetComponentInChildren<TextMesh>().renderer.material = font.material;
		m_achievementPopUp.GetComponentInChildren<TextMesh>().characterSize = 0.01f;
		m_achievementPopUp.GetComponentInChildren<TextMesh>().text = p_achievementTitle;
		m_achievementPopUp.transform.FindChild("Achievement Icon").renderer.material.mainTexture = Resources.Load(p_iconPath) as Texture;
		
		// Slides down to y -8999.2 over 2 s. The second tween waits 2.5 s, so it starts after the
		// first has ended and returns the pop-up to -8998.2.
		iTween.MoveTo(	m_achievementPopUp, 
			iTween.Hash(	"y", -8999.2f, "time", 2f,
							"easetype", iTween.EaseType.easeInOutCubic)	);
							
		iTween.MoveTo(	m_achievementPopUp, 
			iTween.Hash(	"y", -8998.2f,
							"easetype", iTween.EaseType.easeInOutCubic,
							"delay", 2.5f)										);
	}
	
	/// <summary>
	/// Inserts line breaks for the current language. JA, ZH, ZH_CN, ZH_TW and KO break at fixed
	/// positions after cutting the width by 12. TH breaks at fixed positions at the full width.
	/// Every other language breaks at spaces. For fixed breaks, "ABCDEFGH" with width 3 gives
	/// "ABC\nDE\nFG\nH", since each inserted newline counts toward the next step.
	/// </summary>
	public static string WrapText(string p_text, int p_lineLength)
	{
		switch(Game.GetLocalizationManager().GetLanguage())
		{
		case "JA":
		case "ZH":
		case "ZH_CN":
		case "ZH_TW":
		case "KO":
					// A width of 28 becomes 16 characters per line for these languages.
					p_lineLength -= 12;
					for (int i = p_lineLength; i < p_text.Length; i += p_lineLength) 
					{
						p_text = p_text.Insert(i, "\n");
					}
			break;
		case "TH":
			for (int i = p_lineLength; i < p_text.Length; i += p_lineLength) 
			{
				p_text = p_text.Insert(i, "\n");
			}
			break;
		default:
		    // Breaks at the last space at or before each boundary. "the quick brown fox" at width
		    // 10 becomes "the quick\n brown\n fox". A word with no space inside the window gets no
		    // break.
		    for (int i = p_lineLength; i < p_text.Length; i += p_lineLength) 
			{
		        int index = p_text.LastIndexOf(" ", i);
		        // The space kept at the start of the line is no place for a new break.
		        if (index > i - p_lineLength + 1) 
				{
		            // The newline goes before the space, and the loop resumes from the break, so
		            // the next line is measured from there.
		            p_text = p_text.Substring(0, index) + "\n" + p_text.Substring(index, p_text.Length - index);
		            i = index;
		        }
		    }
			break;
		}
		
	    return p_text;
	}
	
	/// <summary>
	/// Opens a dialog when none is open and closes the open one otherwise. Either way it first
	/// picks the box (only when opening), sets the fonts and localized text, then switches screen
	/// and page buttons, the back mask and the slide or rotate tween. Opening
	/// GAME_OVER_SURVIVAL_DIALOG may call it again to open the name entry.
	/// </summary>
	private void ShowDialog(DialogType p_dialogType)
	{
		// The name entry opens from inside the game-over open, while m_isDialogOpen is already
		// true. Clearing it here makes that call open the name box instead of closing the
		// game-over box. A second call for INPUT_NAME_DIALOG still closes it.
		if(p_dialogType == DialogType.INPUT_NAME_DIALOG 
			&& m_currentDialogType != DialogType.INPUT_NAME_DIALOG)
		{
			m_isDialogOpen = false;
		}
		
		m_currentDialogType = p_dialogType;
		
		if(!m_isDialogOpen)
		{
			// The four confirmation types share the generic box. The switch below gives each its
			// text, and the Yes handler in Update gives each its action.
			if(m_currentDialogType == DialogType.EXIT_DIALOG	||	
			   m_currentDialogType == DialogType.MORE_APPS_BTN_DIALOG	||
			   m_currentDialogType == DialogType.MORE_APPS_DIALOG	||
			   m_currentDialogType == DialogType.RESET_DIALOG)
			{
				m_dialogBox = m_genericConfirmDialogBox;
			}
			else if(m_currentDialogType == DialogType.RATE_APP_DIALOG)
			{
				m_dialogBox = m_rateAppDialogBox;
			}
			else if(m_currentDialogType == DialogType.FEEDBACK_DIALOG)
			{
				m_dialogBox = m_feedbackDialogBox;
			}
			else if(m_currentDialogType == DialogType.OPTIONS_DIALOG)
			{
				m_dialogBox = m_optionsDialogBox;
			}
			else if(m_currentDialogType == DialogType.SURVIVAL_OPTIONS_DIALOG)
			{
				m_dialogBox = m_survivalOptionsDialogBox;
			}
			else if(m_currentDialogType == DialogType.PAUSE_DIALOG)
			{
				m_dialogBox = m_pauseDialogBox;
			}
			else if(m_currentDialogType == DialogType.WIN_DIALOG)
			{
				m_dialogBox = m_winDialogBox;
			}
			else if(m_currentDialogType == DialogType.PAUSE_SURVIVAL_DIALOG)
			{
				m_dialogBox = m_pauseSurvivalDialogBox;
			}
			else if(m_currentDialogType == DialogType.WIN_SURVIVAL_DIALOG)
			{
				m_dialogBox = m_winSurvivalDialogBox;
			}
			else if(m_currentDialogType == DialogType.GAME_OVER_SURVIVAL_DIALOG)
			{
				m_dialogBox = m_gameOverSurvivalDialogBox;
			}
			else if(m_currentDialogType == DialogType.RANKING_DIALOG)
			{
				m_dialogBox = m_rankingDialogBox;
			}	
			else if(m_currentDialogType == DialogType.INPUT_NAME_DIALOG)
			{
				m_dialogBox = m_inputNameDialogBox;
			}
			else if(m_currentDialogType == DialogType.TUTORIAL_POPUP)
			{
				m_dialogBox = m_tutorialPopUp;
			}
			
			// The close branch disables the box's buttons, so they are turned back on each time it
			// opens.
			UIButton[] dialogButtons = m_dialogBox.GetComponentsInChildren<UIButton>();
			
			foreach(UIButton button in dialogButtons)
			{
				button.enabled = true;
			}
		}
		
		TextMesh textMesh = null;
		TextMesh[] textMeshes = null;
		Font textMeshFont = null;
		
		// The Latin-script languages listed share the NewsCycle font. Any other code loads
		// ARIALUNI32 from the folder named after it.
		switch(Game.GetLocalizationManager().GetLanguage())
		{
		case "EN": case "DE": case "CS": case "DA": case "NL": case "FI":
		case "FR": case "IT": case "NB": case "PL": case "PT": case "ES":
		case "SV": case "TR": case "TL": case "IN": case "MS": case "NO":
		textMeshFont = Resources.Load("Localization/EN/Fonts/NewsCycle-Regular") as Font; break;
		default: textMeshFont = Resources.Load("Localization/" + Game.GetLocalizationManager().GetLanguage() + "/Fonts/ARIALUNI32") as Font; break;
		}
		
		////SURVIVAL DIALOGS
		if(m_currentDialogType == DialogType.RANKING_DIALOG
			|| m_currentDialogType == DialogType.INPUT_NAME_DIALOG
			|| m_currentDialogType == DialogType.TUTORIAL_POPUP)
		{
			// Runs on every call for these three types, opening or closing. Each name slot goes
			// back to index 0, 'A', and slot 0 is selected.
			for(int i = 0 ; i < m_characterIndexes.Length;i++)
			{
				m_characterIndexes[i] = 0;
			}
			m_currentInputNameCharacterIndex = 0;
			
			textMeshes = m_dialogBox.GetComponentsInChildren<TextMesh>();
			foreach(TextMesh tM in textMeshes)
			{
				tM.font = textMeshFont;
				tM.renderer.material = textMeshFont.material;
				if(m_currentDialogType == DialogType.TUTORIAL_POPUP)
				{
					tM.characterSize = 0.02f;
				}
				else
				{
					tM.characterSize = 0.25f;
				}
				// Every text is cleared, so only the slots the player visits get a letter. The
				// Left and Right handlers fill a blank slot when it is selected.
				tM.text = string.Empty;
			}
			
			if(m_currentDialogType == DialogType.RANKING_DIALOG)
			{
				PopulateRanking(RankingType.LOCAL_RANKING);
			}
			else if(m_currentDialogType == DialogType.INPUT_NAME_DIALOG && !m_isDialogOpen)
			{
				// On opening, the first text mesh in the box shows 'A', the letter for index 0.
				textMeshes[0].text = 
					ALPHABET[m_characterIndexes[m_currentInputNameCharacterIndex]].ToString();
			}
		}
		else
		{
			// Every other dialog has its message in the first TextMesh found in the box.
			textMesh = m_dialogBox.GetComponentInChildren<TextMesh>();
			textMesh.font = textMeshFont;
			textMesh.renderer.material = textMeshFont.material;
			textMesh.characterSize = 0.02f;
		}
			
		// Types not listed, such as PAUSE, WIN and OPTIONS, keep their prefab text and get only
		// the font changes above.
		switch(m_currentDialogType)
		{
		case DialogType.EXIT_DIALOG: 
			// 28 is the wrap width in characters that WrapText works with.
			textMesh.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.IG_QUIT), 28); 
			break;
		case DialogType.FEEDBACK_DIALOG: 
			textMesh.characterSize = 0.015f;
			textMesh.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.MSG_FEEDBACK), 28); 
			break;
		case DialogType.MORE_APPS_DIALOG: 
			textMesh.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.TTL_FREEAPP), 28); 
			break;
		case DialogType.MORE_APPS_BTN_DIALOG: 
			textMesh.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.MORE_APPS), 28); 
			break;
		case DialogType.RATE_APP_DIALOG: 
			textMesh.characterSize = 0.016f;
			textMesh.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.TXT_RATE), 28); 
			break;
		case DialogType.RESET_DIALOG: 
			textMesh.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.MSG_POPUP_5), 28); 
			break;
		case DialogType.GAME_OVER_SURVIVAL_DIALOG: 
			// The "(X)" placeholder becomes the score, so a run that cleared 7 puzzles shows 7.
			textMesh.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.IG_SCORE_MSG).Replace("(X)", m_currentSurvivalScore.ToString()), 28); 
			break;
		case DialogType.TUTORIAL_POPUP:
			foreach(TextMesh t in textMeshes)
			{
				if(t.transform.name == "Hint Tutorial Text")
				{
					// Tutorial texts wrap at different widths, 24, 28 or 35 characters, fitted to
					// their own text areas.
					t.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.IG_MECHANIC_2), 28-4);
				}
				else if(t.transform.name == "Two Pass Tutorial Text")
				{
					t.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.IG_MECHANIC_3), 28);
				}
				else if(t.transform.name == "Teleport Tutorial Text")
				{
					t.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.IG_MECHANIC_5), 28);
				}
				else if(t.transform.name == "One Directional Tutorial Text")
				{
					t.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.IG_MECHANIC_4), 28+7);
				}
				else if(t.transform.name == "Reset Tutorial Text")
				{
					t.text = WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.IG_MECHANIC_6), 28-4);
				}
				else if(t.transform.name == "Tap To Continue")
				{
					t.characterSize = 0.03f;
					t.renderer.material.color = Color.red;
					t.text = "Tap to continue...";
				}
			}
			break;	
		}
		
		// Close branch. The box's buttons are disabled, the screen buttons come back on, and the
		// dialog state resets.
		if(m_isDialogOpen)
		{
			UIButton[] buttons = m_dialogBox.GetComponentsInChildren<UIButton>();
			
			foreach(UIButton button in buttons)
			{
				button.enabled = false;
			}
			
			UIButton[] screenButtons = m_currentScreenButtons.GetComponentsInChildren<UIButton>();
			
			for(int i = 0; i < screenButtons.Length; i++)
			{
				screenButtons[i].enabled = true;
			}
			
			if(Application.loadedLevelName == "Level Select")
			{
				foreach(GameObject worldPage in m_worldPages)
				{
					UIButton[] pageButtons = worldPage.GetComponentsInChildren<UIButton>();
			
					for(int i = 0; i < pageButtons.Length; i++)
					{
						pageButtons[i].enabled = true;
					}
				}
				// Every page button was just enabled, so locked levels are disabled again here.
				LockLevelButtons();
			}
			else if(Application.loadedLevelName == "In-Game")
			{
				// Lets the puzzle take input again after the pause handlers froze it.
				m_currentPuzzle.GetComponent<Puzzle>().deactivatedNodes = false;
			}
			
			m_dialogBoxBackMask.renderer.enabled = false;
			
			// Ranking and tutorial boxes turn to 90° about y to hide and back to 0° to show. The
			// other boxes slide on y instead.
			if(	m_currentDialogType == DialogType.RANKING_DIALOG 
				|| m_currentDialogType == DialogType.TUTORIAL_POPUP)
			{
				iTween.RotateTo(	m_dialogBox, 
					iTween.Hash(	"y", 90f, 
									"time", 0.5f,
									"easetype", iTween.EaseType.easeInOutCubic)	);
			}
			else
			{
				// Slides back to y -8997.5. Opening slides boxes to -8999.8.
				iTween.MoveTo(	m_dialogBox,
					iTween.Hash(	"y", -8997.5f, 
									"easetype", iTween.EaseType.easeInOutCubic)	);
			}
			
			m_isDialogOpen = false;
			m_currentDialogType = DialogType.NO_DIALOG;
		}
		else
		{
			// Open branch. Screen buttons, and on Level Select the page buttons, stay disabled
			// until the dialog closes.
			UIButton[] screenButtons = m_currentScreenButtons.GetComponentsInChildren<UIButton>();
			
			for(int i = 0; i < screenButtons.Length; i++)
			{
				screenButtons[i].enabled = false;
			}
			
			if(Application.loadedLevelName == "Level Select")
			{
				foreach(GameObject worldPage in m_worldPages)
				{
					UIButton[] pageButtons = worldPage.GetComponentsInChildren<UIButton>();
			
					for(int i = 0; i < pageButtons.Length; i++)
					{
						pageButtons[i].enabled = false;
					}
				}
			}
		
			// The mask is shown behind the open box.
			m_dialogBoxBackMask.renderer.enabled = true;
			if(	m_currentDialogType == DialogType.RANKING_DIALOG 
				|| m_currentDialogType == DialogType.TUTORIAL_POPUP)
			{
				iTween.RotateTo(	m_dialogBox, 
					iTween.Hash(	"y", 0f, 
									"time", 0.5f,
									"easetype", iTween.EaseType.easeInOutCubic)	);
			}
			else if(m_currentDialogType == DialogType.INPUT_NAME_DIALOG)
			{
				// The name box arrives 2 s late, after the game-over box that opened it has had
				// time to show.
				iTween.MoveTo(	m_dialogBox,
					iTween.Hash(	"y", -8999.8f, 
									"easetype", iTween.EaseType.easeInOutCubic,
									"delay", 2f)	);
			}
			else
			{
				iTween.MoveTo(	m_dialogBox, 
					iTween.Hash(	"y", -8999.8f, 
									"easetype", iTween.EaseType.easeInOutCubic)	);
			}
			
			// Set before the possible recursive open. When that call returns, m_currentDialogType
			// is INPUT_NAME_DIALOG and the box is still marked open.
			m_isDialogOpen = true;
				
			if(m_currentDialogType == DialogType.GAME_OVER_SURVIVAL_DIALOG)
			{
				// When PlayerPrefsMgr.CheckForRanking accepts the score, the name entry opens on
				// top of the game-over box.
				if(m_playerPrefsMgr.CheckForRanking(m_currentSurvivalScore))
				{
					ShowDialog(DialogType.INPUT_NAME_DIALOG);
				}
			}
			
			if(Application.loadedLevelName == "In-Game")
			{
				if(m_currentDialogType == DialogType.INPUT_NAME_DIALOG
					|| m_currentDialogType == DialogType.RANKING_DIALOG)
				{
					// Only the first UIButton found in the game-over box is disabled, so it can't
					// be pressed under the name or ranking box.
					m_gameOverSurvivalDialogBox.GetComponentInChildren<UIButton>().enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs before Start, on the first scene only. It logs the network manager out and back in
	/// under a time-stamped name, requests push notifications, sets up GameHall, starts the rank
	/// upload, counts this launch and creates the two audio sources.
	/// </summary>
	void Awake()
	{	
		Game.GetNetworkManager();
		Game.IS_RELEASED = true;
		NetworkManager.GetInstance().Logout();
		NetworkManager.GetInstance().SetId(SERVER_GAME_ID);
		NetworkManager.GetInstance().Login(SERVER_GAME_NAME + DateTime.Now.ToLongDateString() + DateTime.Now.ToLongTimeString());
		notification.GetInstance().requestPush("" + SERVER_GAME_ID);
		
		GameHall.GetInstance();
		GameHall.setDebugLevel(0);
		GameHall.setGameId(SERVER_GAME_ID);
		
		// SendRankingToGlobalServer runs every 0.1 s from launch and cancels itself after the last
		// rank.
		InvokeRepeating("SendRankingToGlobalServer", 0.0f, 0.1f);
		
	    DontDestroyOnLoad(	 	this.gameObject		);
		
		// RunCounter is counted once per launch. OnLevelWasLoaded offers the more-apps dialog on
		// the third run and the rate dialog on the fifth.
		m_playerPrefsMgr.RunCounter++;
			
		m_buttonClickedSFX = gameObject.AddComponent<AudioSource>();
		m_buttonClickedSFX.clip = buttonClickedSFX; 
		// A panLevel of 0 and a spread of 360 make both sources play as flat 2D sound, whatever
		// their position.
		m_buttonClickedSFX.spread = 360;
		m_buttonClickedSFX.panLevel = 0;
		m_buttonClickedSFX.playOnAwake = false;
		
		m_gameBGM = gameObject.AddComponent<AudioSource>();
		m_gameBGM.clip = gameBGM; 
		m_gameBGM.spread = 360;
		m_gameBGM.panLevel = 0;
		m_gameBGM.playOnAwake = true;
		m_gameBGM.loop = true;
		
		// Mute flags are applied before Play, so a muted player never hears the music start.
		m_buttonClickedSFX.mute = m_playerPrefsMgr.isSFXMute;
		m_gameBGM.mute = m_playerPrefsMgr.isBGMMute;
		
		m_currentGameplayMode = m_playerPrefsMgr.GameplayMode;
		
		m_gameBGM.Play();
	}
	
	/// <summary>
	/// Unity calls this after each scene load. It creates the objects that scene needs and rewires
	/// the shared references to them. It may then show the more-apps or rate prompt.
	/// </summary>
	void OnLevelWasLoaded()
	{
		AdManager adManager = NetworkManager.GetInstance().GetAdManager();
		adManager.DisplayAds();
		adManager.ChangeAdsPos(80);
		
		if(Application.loadedLevelName == "Main Menu")
		{
			// Main Menu gets its buttons and every dialog reachable from it, including ranking,
			// survival options, tutorial and rate-app.
			m_currentScreenButtons = Instantiate(	Resources.Load(UI_PATH + "Main Menu Buttons") 
												) as GameObject;
			
			m_genericConfirmDialogBox = Instantiate(Resources.Load(UI_PATH + "Generic Dialog Box")
												) as GameObject;
												
			m_feedbackDialogBox = Instantiate(Resources.Load(UI_PATH + "Feedback Dialog Box")
												) as GameObject;
												
			m_optionsDialogBox = Instantiate(Resources.Load(UI_PATH + "Options Dialog Box") 
												) as GameObject;
			
			m_rankingDialogBox = Instantiate(Resources.Load("Prefabs/UI/Ranking Dialog Box") 
												) as GameObject;
			
			//SURVIVAL DIALOGS
			m_survivalOptionsDialogBox = Instantiate(Resources.Load("Prefabs/UI/Survival Options Dialog Box") 
												) as GameObject;
			
			m_tutorialPopUp = Instantiate(Resources.Load("Prefabs/UI/Tutorial Pop-Up")
												) as GameObject;
												
			m_rateAppDialogBox = Instantiate(Resources.Load("Prefabs/UI/Rate App Dialog Box")
												) as GameObject;
			
			//Wait for the prefabs to load before they are activated
			InvokeRepeating("InitializeToggleButtons", 0.0f, 0.1f);
			
		}
		else if(Application.loadedLevelName == "Level Select")
		{
			// Level Select always opens on world 1. LoadWorldPages lays the pages out with page 0
			// at the prefab's own x.
			m_currentPage = 0;
			m_currentWorld = 1;
			
			m_currentScreenButtons = Instantiate(	Resources.Load(UI_PATH + "Level Select Buttons") 
												) as GameObject;
			
			m_genericConfirmDialogBox = Instantiate(Resources.Load(UI_PATH + "Generic Dialog Box")
												) as GameObject;
																					
			LoadWorldPages();
			
		}
		else if(Application.loadedLevelName == "In-Game")
		{
			// Loads the puzzle for the current world and level. World 1, level 3 loads
			// "Prefabs/Game Puzzles/World 1/Puzzle 3".
			m_currentPuzzle = Instantiate(	
				Resources.Load(LEVEL_PATH + "World " + m_currentWorld + "/Puzzle " + m_currentLevel) 
												) as GameObject;
			
			m_currentScreenButtons = Instantiate(	Resources.Load(UI_PATH + "In-Game Buttons") 
												) as GameObject;
			
			//NORMAL
			if(m_currentGameMode == GameMode.NORMAL)
			{
				m_currentPuzzle.GetComponent<Puzzle>().gameMode = Puzzle.GameMode.NORMAL;
				// Maps this class's enum onto Puzzle's by value, from the saved preference.
				m_currentPuzzle.GetComponent<Puzzle>().gameplayMode = 
					(m_playerPrefsMgr.GameplayMode == GameMgr.GameplayMode.LINE_RESETS
						? Puzzle.GameplayMode.LINE_RESETS : Puzzle.GameplayMode.LINE_PERSISTS);
				
				m_pauseDialogBox = Instantiate(	Resources.Load(UI_PATH + "Pause Dialog Box") 
												) as GameObject;
				
				m_winDialogBox = Instantiate(	Resources.Load(UI_PATH + "Win Dialog Box") 
												) as GameObject;
												
				m_tutorialPopUp = Instantiate(	Resources.Load(UI_PATH + "Tutorial Pop-Up") 
												) as GameObject;
				
				// The flag is set before the tutorial opens, so the tutorial shows on the first
				// In-Game load only. Closing it reloads the scene, and that load shows the level
				// indicator instead.
				if(m_playerPrefsMgr.isTutorialDone == false)
				{
					m_playerPrefsMgr.isTutorialDone = true;
					ShowDialog(DialogType.TUTORIAL_POPUP);
				}
				else
				{
					GameObject levelIndicator = Instantiate(Resources.Load("Prefabs/UI/Level Indicator")) as GameObject;
					levelIndicator.GetComponent<TextMesh>().text = (string.Empty + m_currentLevel);
					
					// The indicator fades in and drops 0.2 over 2 s. From 1.75 s it also fades out
					// and grows to double scale over 0.75 s, gone by 2.5 s.
					iTween.FadeFrom(levelIndicator, iTween.Hash("amount", 0, "time", 2d));
					iTween.MoveBy(levelIndicator, iTween.Hash("y", -0.2f, "time", 2d));
					
					iTween.FadeTo(levelIndicator, iTween.Hash("amount", 0, "time", 0.75f, "delay", 1.75f));
					iTween.ScaleTo(levelIndicator, iTween.Hash("x", 2f, "y", 2f, "time", 0.75f, "delay", 1.75f));
				}
				
				//line resets
				if(m_currentGameplayMode == GameplayMode.LINE_RESETS)
				{
					// In LINE_RESETS mode only the reset button's renderer is hidden; its UIButton
					// stays.
					m_currentScreenButtons.transform.FindChild("Reset Path Button"
						).renderer.enabled = false;
				}
				
			}
			//SURVIVAL
			else if(m_currentGameMode == GameMode.SURVIVAL)
			{
				m_currentPuzzle.GetComponent<Puzzle>().gameMode = Puzzle.GameMode.SURVIVAL;
				// Survival forces LINE_RESETS whatever the saved preference, and it always hides
				// the reset button.
				m_currentPuzzle.GetComponent<Puzzle>().gameplayMode = Puzzle.GameplayMode.LINE_RESETS;
				
				m_currentScreenButtons.transform.FindChild("Reset Path Button").renderer.enabled = false;
				
				// The start time is stamped only on world 1, level 1, so the run time covers every
				// puzzle loaded afterwards.
				if(m_currentLevel == 1 && m_currentWorld == 1)
				{
					m_survivalStartTimeStamp = Time.time;
				}
				
				m_pauseSurvivalDialogBox = Instantiate(	Resources.Load(UI_PATH + "Pause Survival Dialog Box") 
												) as GameObject;
				
				m_winSurvivalDialogBox = Instantiate(	Resources.Load(UI_PATH + "Win Survival Dialog Box") 
												) as GameObject;
												
				m_gameOverSurvivalDialogBox = Instantiate(	Resources.Load(UI_PATH + "Game Over Survival Dialog Box") 
												) as GameObject;
					
				m_inputNameDialogBox = Instantiate(	Resources.Load(UI_PATH + "Input Name Dialog Box") 
												) as GameObject;
				
				m_rankingDialogBox = Instantiate(	Resources.Load(UI_PATH + "Ranking Dialog Box") 
												) as GameObject;
				
				m_tutorialPopUp = Instantiate(	Resources.Load(UI_PATH + "Tutorial Pop-Up") 
												) as GameObject;
				
				// Slot i gets the text mesh whose name contains i + 1; for i = 2 that is a name
				// containing "3". The array is as long as the box's text-mesh count, and a later
				// match overwrites an earlier one.
				TextMesh[] textMeshes = m_inputNameDialogBox.GetComponentsInChildren<TextMesh>();
				m_inputNameCharacters = new TextMesh[textMeshes.Length];
				for(int i = 0; i < m_inputNameCharacters.Length; i++)
				{
					foreach(TextMesh tM in textMeshes)
					{
						if(tM.transform.name.Contains(string.Empty + (i + 1)))
						{
							m_inputNameCharacters[i] = tM;
						}
					}
				}
				// ShowDialog resets the index to 0, so this normally selects the first slot.
				m_currentInputNameCharacter = m_inputNameCharacters[m_currentInputNameCharacterIndex];
			}
		}
		
		// The more-apps prompt appears on the Main Menu of the third counted launch while
		// isFirstRun is set. It is started through a 0.1 s coroutine.
		if(m_playerPrefsMgr.isFirstRun == true 
			&& Application.loadedLevelName == "Main Menu" 
			&& m_playerPrefsMgr.RunCounter == 3)
		{
			m_playerPrefsMgr.isFirstRun = false;
			StartCoroutine(DelayedShowDialog(DialogType.MORE_APPS_DIALOG));
		}
		
		// Resetting RunCounter to 0 means the rate prompt comes back five launches later unless
		// isRateAppDone is set.
		if(m_playerPrefsMgr.RunCounter == 5 && m_playerPrefsMgr.isRateAppDone == false)
		{
			m_playerPrefsMgr.RunCounter = 0;
			StartCoroutine(DelayedShowDialog(DialogType.RATE_APP_DIALOG));
		}
	}
	
	/// <summary>
	/// Called every frame on In-Game from Update, and it does nothing while a dialog is open. The
	/// win or game-over dialog it opens therefore stops it repeating until that dialog closes.
	/// </summary>
	private void CheckLevelCompletion()
	{
		if(Application.loadedLevelName == "In-Game")
		{
			if(!m_isDialogOpen)
			{
				if(m_currentPuzzle.GetComponent<Puzzle>().isPuzzleClear == true)
				{
					//Normal
					if(m_currentGameMode == GameMode.NORMAL)
					{
						// Clearing level 20 unlocks the next world's level 1, so 1-20 opens 2-1.
						// Clearing 3-20 unlocks world 4, level 1, which the expert achievement
						// checks.
						if(m_currentLevel == MAX_LEVEL_PER_WORLD)
						{
							m_playerPrefsMgr.SetLevelIsLocked(m_currentAccountID, m_currentWorld + 1, 1, false);
						}
						else
						{
							m_playerPrefsMgr.SetLevelIsLocked(m_currentAccountID, m_currentWorld, m_currentLevel + 1, false);
						}
						
						// The playthrough count goes up by one per normal clear. The replay
						// achievements read these counts.
						m_playerPrefsMgr.SetLevelPlaythrough(m_currentAccountID, m_currentWorld, m_currentLevel, 
							m_playerPrefsMgr.GetLevelPlaythrough(m_currentAccountID, m_currentWorld, m_currentLevel) + 1);
						
						// The stored best time is replaced only when it is larger than this
						// clear's puzzleFinishTime.
						if(m_playerPrefsMgr.GetLevelBestTime(m_currentAccountID, m_currentWorld, m_currentLevel) 
							> m_currentPuzzle.GetComponent<Puzzle>().puzzleFinishTime)
						{
							m_playerPrefsMgr.SetLevelBestTime(m_currentAccountID, m_currentWorld, m_currentLevel, 
								m_currentPuzzle.GetComponent<Puzzle>().puzzleFinishTime);
						}
						
						ShowDialog(DialogType.WIN_DIALOG);
					}
					//Survival
					else if(m_currentGameMode == GameMode.SURVIVAL)
					{
						// The survival score is the number of puzzles cleared in this run.
						m_currentSurvivalScore++;
						ShowDialog(DialogType.WIN_SURVIVAL_DIALOG);
					}
				}
				//Survival Lose
				else if(m_currentPuzzle.GetComponent<Puzzle>().isPuzzleSurvivalFail == true)
				{
					// Elapsed run time is taken before the game-over dialog opens.
					m_survivalFinishTime = Time.time - m_survivalStartTimeStamp;
					ShowDialog(DialogType.GAME_OVER_SURVIVAL_DIALOG);
				}
			}
		}
	}
	
	/// <summary>
	/// Called every frame on In-Game after CheckLevelCompletion. Each achievement is granted only
	/// while PlayerPrefsMgr reports it locked, so it unlocks, is sent to GameHall and shows its
	/// pop-up once. Tiers are nested: speed at 60/40/30 s, progress at worlds 2/3/4 unlocked, tries
	/// at 10/20/30 and replays at 5/10/20 playthroughs.
	/// </summary>
	private void CheckAchievement()
	{
		//Speed Related Achievement
		if(m_currentPuzzle.GetComponent<Puzzle>().puzzleFinishTime <= 60 && m_currentPuzzle.GetComponent<Puzzle>().isPuzzleClear == true)
		{
			if(m_playerPrefsMgr.GetAchievementIsLocked(1) == true)
			{
				m_playerPrefsMgr.SetAchievementIsLocked(1, false);
				
				GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_1", new string[]{"Quick eye","1"});
				
				StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_1), "Textures/New UI/Images/Achievements/quickEye"));
			}
			
			if(m_currentPuzzle.GetComponent<Puzzle>().puzzleFinishTime <= 40)
			{
				if(m_playerPrefsMgr.GetAchievementIsLocked(2) == true)
				{
					m_playerPrefsMgr.SetAchievementIsLocked(2, false);
					
					GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_2", new string[]{"Quick mind","2"});
					
					StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_2), "Textures/New UI/Images/Achievements/quickMind"));
				}
				
				if(m_currentPuzzle.GetComponent<Puzzle>().puzzleFinishTime <= 30)
				{
					if(m_playerPrefsMgr.GetAchievementIsLocked(3) == true)
					{
						m_playerPrefsMgr.SetAchievementIsLocked(3, false);
						
						GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_3", new string[]{"Quick hand","3"});
						
						StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_3), "Textures/New UI/Images/Achievements/quickHand"));
					}
				}
			}
		}
		
		//Skill Related Achievement
		if(!m_playerPrefsMgr.GetLevelIsLocked(m_currentAccountID, 2, 1))
		{
			if(m_playerPrefsMgr.GetAchievementIsLocked(4) == true)
			{
				m_playerPrefsMgr.SetAchievementIsLocked(4, false);
				
				GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_4", new string[]{"junior solver","4"});
				
				StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_4), "Textures/New UI/Images/Achievements/juniorSolver"));
			}
			
			if(!m_playerPrefsMgr.GetLevelIsLocked(m_currentAccountID, 3, 1))
			{
				if(m_playerPrefsMgr.GetAchievementIsLocked(5) == true)
				{
					m_playerPrefsMgr.SetAchievementIsLocked(5, false);
					
					GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_5", new string[]{"senior solver","5"});
					
					StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_5), "Textures/New UI/Images/Achievements/seniorSolver"));
				}
				
				// World 4, level 1 becomes unlocked only through CheckLevelCompletion on clearing
				// world 3, level 20.
				if(!m_playerPrefsMgr.GetLevelIsLocked(m_currentAccountID, 4, 1))
				{
					if(m_playerPrefsMgr.GetAchievementIsLocked(6) == true)
					{
						StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_6), "Textures/New UI/Images/Achievements/expertSolver"));
						
						m_playerPrefsMgr.SetAchievementIsLocked(6, false);
						
						GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_6", new string[]{"expert solver","6"});
					}
				}
			}
		}
		
		//Trialnerror
		if(m_currentPuzzle.GetComponent<Puzzle>().puzzleTries >= 10)
		{
			// The tries tiers don't require the puzzle to be cleared; they fire as soon as
			// puzzleTries reaches the threshold.
			if(m_playerPrefsMgr.GetAchievementIsLocked(7) == true)
			{
				m_playerPrefsMgr.SetAchievementIsLocked(7, false);
				
				GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_7", new string[]{"humble","7"});
				
				StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_7), "Textures/New UI/Images/Achievements/humble"));
			}
			
			
			if(m_currentPuzzle.GetComponent<Puzzle>().puzzleTries >= 20)
			{
				if(m_playerPrefsMgr.GetAchievementIsLocked(8) == true)
				{
					m_playerPrefsMgr.SetAchievementIsLocked(8, false);
					
					GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_8", new string[]{"motivated","8"});
					
					StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_8), "Textures/New UI/Images/Achievements/motivated"));
				}
			
				if(m_currentPuzzle.GetComponent<Puzzle>().puzzleTries >= 30)
				{
					if(m_playerPrefsMgr.GetAchievementIsLocked(9) == true)
					{
						m_playerPrefsMgr.SetAchievementIsLocked(9, false);
						
						GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_9", new string[]{"determined","9"});
						
						StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_9), "Textures/New UI/Images/Achievements/determined"));
					}
				}
			}
		}
		
		//Reviewer
		int[] levelCleared = new int[NUMBER_OF_WORLDS * MAX_LEVEL_PER_WORLD];
		// Flattens playthroughs into one array at index 20 × (world − 1) + level − 1. World 2,
		// level 5 lands at 24.
		for(int i = 1; i <= NUMBER_OF_WORLDS; i++)
		{
			for(int j = 1; j <= MAX_LEVEL_PER_WORLD; j++)
			{
				levelCleared[((MAX_LEVEL_PER_WORLD * (i - 1)) + j - 1)] = 
					(m_playerPrefsMgr.GetLevelPlaythrough(m_currentAccountID, i, j));
			}
		}
		
		int ctr = 0;
		foreach(int i in levelCleared)
		{
			if(i >= 5)
			{
				ctr++;
			}
		}
		
		// Reviewer needs at least 3 levels played through 5 or more times each.
		if(ctr >= 3)
		{
			if(m_playerPrefsMgr.GetAchievementIsLocked(10) == true)
			{
				m_playerPrefsMgr.SetAchievementIsLocked(10, false);
				
				GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_10", new string[]{"reviewer","10"});
				
				StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_10), "Textures/New UI/Images/Achievements/reviewer"));
			}
		}
		
		//Masteral
		ctr = 0;
		foreach(int i in levelCleared)
		{
			if(i >= 10)
			{
				ctr++;
			}
		}
		
		// Masteral needs at least 5 levels with 10 or more playthroughs.
		if(ctr >= 5)
		{
			if(m_playerPrefsMgr.GetAchievementIsLocked(11) == true)
			{
				m_playerPrefsMgr.SetAchievementIsLocked(11, false);
				
				GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_11", new string[]{"masteral","11"});
				
				StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_11), "Textures/New UI/Images/Achievements/masteral"));
			}
		}
		
		//Doctoral
		ctr = 0;
		foreach(int i in levelCleared)
		{
			if(i >= 20)
			{
				ctr++;
			}
		}
		
		// Doctoral needs at least 10 levels with 20 or more playthroughs.
		if(ctr >= 10)
		{
			if(m_playerPrefsMgr.GetAchievementIsLocked(12) == true)
			{
				m_playerPrefsMgr.SetAchievementIsLocked(12, false);
				
				GameHall.GetInstance().submitAchievement("com.teldetra.games.crayonpuzzles_12", new string[]{"doctoral","12"});
				
				StartCoroutine(ShowAchievementPopUp(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_12), "Textures/New UI/Images/Achievements/doctoral"));
			}
		}
	}
	
	/// <summary>
	/// Fills the ranking box. LOCAL reads slot numbers from text-mesh names; GLOBAL fills from the
	/// parsed leaderboard string by position.
	/// </summary>
	private void PopulateRanking(RankingType p_rankingType)
	{
		//Local
		if(p_rankingType == RankingType.LOCAL_RANKING)
		{
			TextMesh[] textMeshes = m_rankingDialogBox.GetComponentsInChildren<TextMesh>();
			foreach(TextMesh tM in textMeshes)
			{
				if(tM.transform.name.Contains("Name"))
				{
					// "Rank 4 Name" strips down to 4, so it shows GetRankName(4). Meshes with
					// "Rank" but not "Name" fall to the score branch, where "Rank 4 Score" gives
					// 4.
					tM.text = m_playerPrefsMgr.GetRankName(int.Parse(tM.transform.name.Replace("Rank ", string.Empty).Replace(" Name", string.Empty)));
				}
				else if(tM.transform.name.Contains("Rank"))
				{
					tM.text = m_playerPrefsMgr.GetRankScore(int.Parse(tM.transform.name.Replace("Rank ", string.Empty).Replace(" Score", string.Empty))).ToString();
				}
			}
		}
		//Global
		else if(p_rankingType == RankingType.GLOBAL_RANKING)
		{
			// Both arrays start as nulls, so text meshes past the parsed entries get null text.
			String[] playerNameList = new String[10];
			String[] scoreList = new String[10];
			if(NetworkManager.GetInstance().leaderboardString != string.Empty)
			{
			    String st;
			    int size = 0;
			    st = NetworkManager.GetInstance().leaderboardString;
			    if(st != null)
			    {
			        // The leaderboard string is '|'-separated, with entries read as triples: each
			        // field follows a separator, an id first, then the name, then the score. The cap
			        // of 30 limits it to 10 entries, which matches the arrays, and an unfinished
			        // triple is left out. For example, "|a|Bob|12|b|Ann|9" gives Bob 12 and Ann 9.
			        size = st.Split('|').Length - 1;
			        if(size > 30)
			        {
			            size = 30;
			        }
					
					int entryCtr = 0;
			        for(int i = 0; i + 3 <= size; i += 3)
			        {
						
						playerNameList[entryCtr] = st.Split('|')[i + 2];
			            scoreList[entryCtr] = st.Split('|')[i + 3];
						entryCtr++;
			        }
			    }
			}
					
			TextMesh[] textMeshes = m_rankingDialogBox.GetComponentsInChildren<TextMesh>();
			// Mesh i shows entry i / 2, so meshes 0 and 1 show entry 0 and meshes 2 and 3 show
			// entry 1. The box's name and score meshes must alternate in hierarchy order.
			for(int i = 0; i < textMeshes.Length; i++)
			{
				if(textMeshes[i].transform.name.Contains("Name"))
				{
					textMeshes[i].text = playerNameList[i/2];
				}
				else if(textMeshes[i].transform.name.Contains("Rank"))
				{
					textMeshes[i].text = scoreList[i/2];
				}
			}
		}
	}
	
	/// <summary>
	/// Calls since the last logged-in status or timeout. It reaches 101 after about 10 s without
	/// progress.
	/// </summary>
	private int m_connectCtr = 0;
	/// <summary>
	/// Next local rank to upload, from 1 to PlayerPrefsMgr.MAX_RANKS. It is reset to 1 once every
	/// rank has been tried.
	/// </summary>
	private int m_rankCtr = 1;
	
	/// <summary>
	/// Called every 0.1 s. This uploads unsent local ranks 1 through 10 one at a time while logged
	/// in, marks each one sent, and gives up on a rank after 100 calls (about 10 s) without
	/// progress. After rank 10 it logs out, goes back to rank 1 and stops.
	/// </summary>
	private void SendRankingToGlobalServer()
	{
		if(m_rankCtr > PlayerPrefsMgr.MAX_RANKS)
		{
			m_connectCtr = 0;
			m_rankCtr = 1;
			NetworkManager.GetInstance().Logout();
			CancelInvoke("SendRankingToGlobalServer");
			return;
		}
		
		// Only the first character of the status string is read, matched against the characters
		// '0', '1' and '2'.
		switch(NetworkManager.GetInstance().GetStatus(false)[0])
		{
			//UNINITIALIZED
			case '0': break;
			//INITIALIZED
			case '1': break;
			//LOGGEDIN
			case '2':
				// Clearing the counter here means any logged-in call leaves it at 1 after the
				// increment below.
				m_connectCtr = 0;
				if(m_playerPrefsMgr.GetRankisSent(m_rankCtr) == false)
				{
					NetworkManager.GetInstance().AddToLeaderboard(
						m_playerPrefsMgr.GetRankName(m_rankCtr), 
						(m_playerPrefsMgr.GetRankScore(m_rankCtr)).ToString());
				}
				
				if(NetworkManager.GetInstance().GetStatus(false)[0] != 2)
				{
					m_playerPrefsMgr.SetRankisSent(m_rankCtr, true);
					m_rankCtr++;
				}
				break;
			//Other
			default: break;
		}
		
		// Counted on every call, whatever the status, so ranks are still attempted when login
		// never succeeds.
		m_connectCtr++;
		Debug.Log("Connect Ctr: " + m_connectCtr);
		
		if(m_connectCtr > 100)
		{
			Debug.Log("Connection TimeOut");
			m_connectCtr = 0;
			m_rankCtr++;
		}
	}
	
	/// <summary>
	/// Runs in every scene. On In-Game it first checks for completion and achievements and blinks
	/// the name cursor. It then handles at most one UI event and finally the Escape key.
	/// </summary>
	void Update(  ) 
	{
		
		if(Application.loadedLevelName == "In-Game")
		{
			CheckLevelCompletion();
			CheckAchievement();
			
			if(m_currentDialogType == DialogType.INPUT_NAME_DIALOG)
			{
				// The selected name character blinks every 0.5 s and is redrawn from its index. Up
				// and Down redraw it at once, so a slot left or confirmed soon after keeps its letter.
				if(Time.time - m_inputNameTimeStamp > INPUT_NAME_FLASH_INTERVAL)
				{
					m_currentInputNameCharacter.text = ALPHABET
						[m_characterIndexes[m_currentInputNameCharacterIndex]].ToString();
					m_inputNameTimeStamp = Time.time;
					m_currentInputNameCharacter.renderer.enabled = !m_currentInputNameCharacter.renderer.enabled;
				}
			}
		}
	  
		// getEvent hands back one pending event, or null when nothing was pressed this frame.
		var evt = UIManager.GetInstance().getEvent(); 
		
		if (evt != null) 
		{ 
			// param[0] is the pressed control's name. All dispatch below matches that name, in
			// several separate if-chains, so one name can reach more than one chain.
			object[] param = evt.param as object[];
			
			m_buttonClickedSFX.Play();
			
			string buttonName = param[0].ToString();
			
			//Main Screen//
			if(buttonName == "Play Button")
			{
				// Choosing Play sets NORMAL mode before Level Select loads, so level buttons start
				// normal puzzles.
				m_currentGameMode = GameMode.NORMAL;
				Application.LoadLevel("Level Select");
			}
			else if(buttonName == "Play Survival Button")
			{
				ShowDialog(DialogType.SURVIVAL_OPTIONS_DIALOG);
			}
			else if(buttonName == "Exit Button")
			{
				ShowDialog(DialogType.EXIT_DIALOG);
			}
			else if(buttonName == "Options Button")
			{
				ShowDialog(DialogType.OPTIONS_DIALOG);
			}
			else if(buttonName == "Feedback Button")
			{
				ShowDialog(DialogType.FEEDBACK_DIALOG);
			}
			else if(buttonName == "More Apps Button")
			{
				ShowDialog(DialogType.MORE_APPS_BTN_DIALOG);
			}
			else if(buttonName == "Achievements Button")
			{
				Application.LoadLevel("New Achievements Screen");
			}
			else if(buttonName == "DORRITOR Button")
			{
				GameHall.setDebugLevel(0);
				GameHall.GetInstance().showHall();
			}
			//Dialog Box//
			 
			//Confirmation Buttons
			if(buttonName == "Yes Button")
			{
				// Yes first runs the action for the open confirm type. The ShowDialog call after
				// these branches then closes the box.
				if(m_currentDialogType == DialogType.EXIT_DIALOG)
				{
					Application.Quit();
				}
				else if(m_currentDialogType == DialogType.RESET_DIALOG)
				{
					//restores to "new account state"
					for(int i = 1; i <= NUMBER_OF_WORLDS; i++)
					{
						// Reset locks all 60 levels of the current account, then opens 1-1 again.
						// Playthroughs, best times and achievements are left as they are.
						for(int j = 1; j <= MAX_LEVEL_PER_WORLD; j++)
						{
							m_playerPrefsMgr.SetLevelIsLocked(m_currentAccountID, i, j, true);
						}
					}
					
					m_playerPrefsMgr.SetLevelIsLocked(m_currentAccountID, 1, 1, false);
					// Application.LoadLevel switches scenes at the end of this frame, so the lines
					// after it still run in this scene.
					Application.LoadLevel("Main Menu");
					
					// Setting isFirstRun again lets the more-apps prompt return when RunCounter
					// next reaches 3.
					m_playerPrefsMgr.isFirstRun = true;
					
				}
				else if(m_currentDialogType == DialogType.RATE_APP_DIALOG)
				{
					m_playerPrefsMgr.isRateAppDone = true;
					Application.OpenURL(m_rateAppLink);
				}
				else if(m_currentDialogType == DialogType.MORE_APPS_DIALOG)
				{
					// The app's own package name comes from the running Android activity through
					// AndroidJavaClass and is added to the query string.
					Application.OpenURL("http://moreapps.example/apps.php?pname=" + new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<string>("getPackageName"));
				}
				else if(m_currentDialogType == DialogType.MORE_APPS_BTN_DIALOG)
				{
					Application.OpenURL("https://play.google.com/store/apps/developer?id=DORRITOR+PH+play");
				}
				else if(m_currentDialogType == DialogType.FEEDBACK_DIALOG)
				{
					EtceteraAndroid.showEmailComposer("feedback@mail.example","User Feedback: Crayon Puzzles", "", true);
				}
				
				
				// Every Yes ends by closing the open confirm box, passing its own type.
				ShowDialog(m_currentDialogType);
			}
			else if(buttonName == "No Button")
			{
				ShowDialog(m_currentDialogType);
			}
			else if(buttonName == "Never Rate App Button")
			{
				m_playerPrefsMgr.isRateAppDone = true;
				ShowDialog(m_currentDialogType);
			}
			else if(buttonName == "Show Ranking Button")
			{
				// The open dialog must close first; while one is open, the second call would close
				// instead of opening the ranking box.
				ShowDialog(m_currentDialogType);
				ShowDialog(DialogType.RANKING_DIALOG);
			}
			else if(buttonName == "Start Survival Button")
			{
				ShowDialog(m_currentDialogType);
				Debug.Log("Game mode is survival.");
				
				// Every survival run starts at world 1, level 1 with score 0. Loading 1-1 stamps
				// the run's start time.
				m_currentGameMode = GameMode.SURVIVAL;
				m_currentWorld = 1;
				m_currentLevel = 1;
				m_currentSurvivalScore = 0;
				
				
				Application.LoadLevel("In-Game");
			}
			
			//Ranking
			if(buttonName == "Ranking Back Button")
			{
				// Ranking Back and Close Ranking both close the box. Close Ranking also leaves
				// In-Game for the main menu.
				ShowDialog(m_currentDialogType);
			}
			else if(buttonName == "Local Ranking Button")
			{
				// Redraws the ranking box from local prefs without closing it.
				PopulateRanking(RankingType.LOCAL_RANKING);
			}
			else if(buttonName == "Global Ranking Button")
			{
				// PopulateRanking reads leaderboardString as it stands when called, right after
				// the request is made.
				NetworkManager.GetInstance().SetId(SERVER_GAME_ID);
				NetworkManager.GetInstance().RequestLeaderboards();
				PopulateRanking(RankingType.GLOBAL_RANKING);
			}
			
			//Toggle Buttons
			else if(buttonName == "SFX Toggle Button")
			{
				// Each toggle flips the saved flag and applies it to its AudioSource at once.
				m_playerPrefsMgr.isSFXMute = !m_playerPrefsMgr.isSFXMute;
				m_buttonClickedSFX.mute = m_playerPrefsMgr.isSFXMute;
			}
			else if(buttonName == "BGM Toggle Button")
			{
				m_playerPrefsMgr.isBGMMute = !m_playerPrefsMgr.isBGMMute;
				m_gameBGM.mute = m_playerPrefsMgr.isBGMMute;
			}
			else if(buttonName == "Gameplay Mode Toggle Button")
			{
				// The new mode is saved and copied to m_currentGameplayMode. It takes effect on
				// the next In-Game load.
				if(m_playerPrefsMgr.GameplayMode == GameplayMode.LINE_RESETS)
				{
					m_playerPrefsMgr.GameplayMode = GameplayMode.LINE_PERSISTS;
				}
				else if(m_playerPrefsMgr.GameplayMode == GameplayMode.LINE_PERSISTS)
				{				
					m_playerPrefsMgr.GameplayMode = GameplayMode.LINE_RESETS;
				}
				
				m_currentGameplayMode = m_playerPrefsMgr.GameplayMode;
			}
			

			
			//Gameplay Buttons
			else if(buttonName == "Go To Main Menu Button")
			{
				// Leaving from the game-over dialog clears the survival score before the main menu
				// loads.
				if(m_currentDialogType == DialogType.GAME_OVER_SURVIVAL_DIALOG)
				{
					m_currentSurvivalScore = 0;
				}
				ShowDialog(m_currentDialogType);
				Application.LoadLevel("Main Menu");
			}
			else if(buttonName == "Go To Level Select Button")
			{
				ShowDialog(m_currentDialogType);
				Application.LoadLevel("Level Select");
			}
			else if(buttonName == "Resume Button")
			{
				m_currentPuzzle.GetComponent<Puzzle>().deactivatedNodes = false;
				ShowDialog(m_currentDialogType);
			}
			else if(buttonName == "Next Level Button")
			{
				// 1-20 goes to 2-1, and any level below 20 goes up by one. World 3, level 20 ends
				// the game: normal mode returns to the main menu, and survival takes its finish
				// time, raises the puzzle's fail flag, closes the dialog and loads nothing.
				if(m_currentLevel == MAX_LEVEL_PER_WORLD && m_currentWorld != NUMBER_OF_WORLDS)
				{
					m_currentLevel = 1;
					m_currentWorld++;
				}
				else if(m_currentWorld == NUMBER_OF_WORLDS && m_currentLevel == MAX_LEVEL_PER_WORLD)
				{
					if(m_currentGameMode == GameMode.SURVIVAL)
					{
						Debug.Log("Survival Ended.");
						m_survivalFinishTime = Time.time - m_survivalStartTimeStamp;
						m_currentPuzzle.GetComponent<Puzzle>().isPuzzleSurvivalFail = true;
						ShowDialog(m_currentDialogType);
						return;
					}
					else if(m_currentGameMode == GameMode.NORMAL)
					{
						Application.LoadLevel("Main Menu");
						ShowDialog(m_currentDialogType);
						return;
					}
				}
				else
				{
					m_currentLevel++;
				}
				
				// The win dialog is closed after the load is requested, so the next puzzle opens
				// with no dialog marked open.
				Application.LoadLevel("In-Game");
				ShowDialog(m_currentDialogType);
			}
			else if(buttonName == "Quit Survival Button")
			{
				// From the pause dialog, the pause box closes first so the game-over box can open
				// in its place.
				if(m_isDialogOpen)
				{
					ShowDialog(m_currentDialogType);
				}
				ShowDialog(DialogType.GAME_OVER_SURVIVAL_DIALOG);
			}
			else if(buttonName == "Close Ranking Button")
			{
				ShowDialog(m_currentDialogType);
				if(Application.loadedLevelName == "In-Game")
				{
					Application.LoadLevel("Main Menu");
				}
			}
			//Input name
			else if(buttonName == "Input Name Up Button")
			{
				// Up wraps from the last character, index 35, back to 'A' at 0. Down wraps from
				// 'A' to index 35.
				if(m_characterIndexes[m_currentInputNameCharacterIndex] + 1 >= ALPHABET.Length)
				{
					m_characterIndexes[m_currentInputNameCharacterIndex] = 0;
				}
				else
				{
					m_characterIndexes[m_currentInputNameCharacterIndex] += 1;
				}
				m_currentInputNameCharacter.text = ALPHABET
					[m_characterIndexes[m_currentInputNameCharacterIndex]].ToString();
			}
			else if(buttonName == "Input Name Down Button")
			{
				if(m_characterIndexes[m_currentInputNameCharacterIndex] - 1 < 0)
				{
					m_characterIndexes[m_currentInputNameCharacterIndex] = ALPHABET.Length - 1;
				}
				else
				{
					m_characterIndexes[m_currentInputNameCharacterIndex] -= 1;
				}
				m_currentInputNameCharacter.text = ALPHABET
					[m_characterIndexes[m_currentInputNameCharacterIndex]].ToString();
				
			}
			else if(buttonName == "Input Name Left Button")
			{
				// The slot being left is made visible first, since blinking may have left it
				// hidden.
				m_currentInputNameCharacter.renderer.enabled = true;
				
				// The cursor stops at slot 0 on the left and at the last slot on the right; it
				// does not wrap.
				if(m_currentInputNameCharacterIndex - 1 < 0)
				{
					m_currentInputNameCharacterIndex = 0;
				}
				else
				{
					m_currentInputNameCharacterIndex -= 1;
				}
				
				m_currentInputNameCharacter = m_inputNameCharacters[m_currentInputNameCharacterIndex];
				// A slot visited for the first time shows its letter, which is 'A' after the reset
				// in ShowDialog.
				if(m_currentInputNameCharacter.text == string.Empty)
				{
					m_currentInputNameCharacter.text = ALPHABET
						[m_characterIndexes[m_currentInputNameCharacterIndex]].ToString();
				}
			}
			else if(buttonName == "Input Name Right Button")
			{
				m_currentInputNameCharacter.renderer.enabled = true;
				
				if(m_currentInputNameCharacterIndex + 1 >= m_inputNameCharacters.Length)
				{
					m_currentInputNameCharacterIndex = m_inputNameCharacters.Length - 1;
				}
				else
				{
					m_currentInputNameCharacterIndex += 1;
				}
				
				m_currentInputNameCharacter = m_inputNameCharacters[m_currentInputNameCharacterIndex];
				if(m_currentInputNameCharacter.text == string.Empty)
				{
					m_currentInputNameCharacter.text = ALPHABET
						[m_characterIndexes[m_currentInputNameCharacterIndex]].ToString();
				}
			}
			else if(buttonName == "Confirm Input Name Button")
			{
				// The name is the five slot texts joined. Slots never visited are blank and add
				// nothing, so visiting only two slots can give "AB".
				if(m_playerPrefsMgr.CheckForRanking(m_currentSurvivalScore))
				{
					m_playerPrefsMgr.RegisterToRanking(
							m_inputNameCharacters[0].text
								+ m_inputNameCharacters[1].text
								+ m_inputNameCharacters[2].text
								+ m_inputNameCharacters[3].text
								+ m_inputNameCharacters[4].text, 
							m_currentSurvivalScore);
					m_playerPrefsMgr.PrintRanking();	
				
					//Upload the new ranks online here
					GameHall.GetInstance().submitScore(m_currentSurvivalScore.ToString(), new string[]{"High Score","0"});
				}
				
				// Logs in again and restarts the upload loop from its current rank. CancelInvoke
				// first stops a second copy of the loop from running.
				NetworkManager.GetInstance().SetId(SERVER_GAME_ID);
				NetworkManager.GetInstance().Login(SERVER_GAME_NAME + DateTime.Now.ToLongDateString() + DateTime.Now.ToLongTimeString());
				
				CancelInvoke("SendRankingToGlobalServer");
				InvokeRepeating("SendRankingToGlobalServer", 0.0f, 0.1f);
				
				
				// Closes the name box, then opens the ranking box, which ShowDialog fills from
				// local ranks.
				ShowDialog(m_currentDialogType);
				ShowDialog(DialogType.RANKING_DIALOG);
			}
			
			//Tutorial View
			if(buttonName == "View Tutorial Button")
			{
				ShowDialog(m_currentDialogType);
				ShowDialog(DialogType.TUTORIAL_POPUP);
			}
			
			//Generic Buttons depending on screen
			if(buttonName == "Tutorial Image")
			{
				// Closing the tutorial on In-Game reloads the scene. isTutorialDone is now set, so
				// the reload shows the level indicator.
				ShowDialog(m_currentDialogType);
				if(Application.loadedLevelName == "In-Game")
				{
					Application.LoadLevel("In-Game");
				}
			}
			
			if(buttonName == "Back To Main Menu Button")
			{
				Application.LoadLevel("Main Menu");
			}				
			//Pressing On Main Menu
			else if(buttonName == "Reset Button")
			{
				ShowDialog(DialogType.RESET_DIALOG);
			}
			//Pressing On World Page Changes
			else if(buttonName == "Next Page Button")
			{
				SwitchPage(SwitchPageDirection.FORWARD);
			}
			else if(buttonName == "Previous Page Button")
			{
				SwitchPage(SwitchPageDirection.BACKWARD);
			}
			
			//Pressing On Level Buttons and loading the game
			if(buttonName.Contains("Level Button") && !buttonName.Contains("Next Level Button"))
			{	
				// Only the current world's prefix is stripped: on world 2, "Level Button 2-7"
				// leaves "7", so m_currentLevel becomes 7.
				m_currentLevel = int.Parse(buttonName.Replace("Level Button " + m_currentWorld + "-", string.Empty));
				
				Debug.Log("Level " + m_currentWorld + "-" + m_currentLevel);
				Application.LoadLevel("In-Game");
			}
			
			//Pressing Ingame buttons
			if(buttonName == "Pause Button")
			{
				// Freezes the puzzle's nodes before the pause dialog opens. Resume and the close
				// paths unfreeze them.
				m_currentPuzzle.GetComponent<Puzzle>().deactivatedNodes = true;
				
				if(m_currentGameMode == GameMode.NORMAL)
				{
					ShowDialog(DialogType.PAUSE_DIALOG);
				}
				else if(m_currentGameMode == GameMode.SURVIVAL)
				{
					ShowDialog(DialogType.PAUSE_SURVIVAL_DIALOG);
				}
			}
			else if(buttonName == "Hint Button")
			{
				// The hint is shown only when the puzzle has a hint node.
				if(m_currentPuzzle.GetComponent<Puzzle>().hintNode != null)
				{
					m_currentPuzzle.GetComponent<Puzzle>().hintNode.ShowHint();
				}
			}
			else if(buttonName == "Reset Path Button")
			{
				m_currentPuzzle.GetComponent<Puzzle>().PuzzleReset();
			}
		}
		
		//this code is for android using the escape key as a go back button
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// With a dialog open, Escape may first change scene for the win, game-over, name and
			// In-Game ranking dialogs. It then closes the open dialog.
			if(m_isDialogOpen) //currently in a dialogbox
			{
				if(m_currentDialogType == DialogType.WIN_DIALOG)
				{
					Application.LoadLevel("Level Select");
				}
				else if((m_currentDialogType == DialogType.GAME_OVER_SURVIVAL_DIALOG)
						|| (m_currentDialogType == DialogType.INPUT_NAME_DIALOG))
				{
					Application.LoadLevel("Main Menu");
				}
				else if(m_currentDialogType == DialogType.RANKING_DIALOG
							&& Application.loadedLevelName == "In-Game")
				{
					Application.LoadLevel("Main Menu");
				}
				else if(m_currentDialogType == DialogType.PAUSE_DIALOG
					|| m_currentDialogType == DialogType.PAUSE_SURVIVAL_DIALOG)
				{
					m_currentPuzzle.GetComponent<Puzzle>().deactivatedNodes = false;
				}
			
				ShowDialog(m_currentDialogType);
			}
			else if(Application.loadedLevelName == "Main Menu")
			{
				// On the Main Menu, Escape asks for confirmation through the exit dialog instead
				// of quitting.
				ShowDialog(DialogType.EXIT_DIALOG);
				
			}
			else if(Application.loadedLevelName == "Level Select")
			{
				if(m_isDialogOpen && m_currentDialogType == DialogType.RESET_DIALOG)
				{
					ShowDialog(DialogType.RESET_DIALOG);
				}
				else
				{
					Application.LoadLevel("Main Menu");
				}
				
			}
			else if(Application.loadedLevelName == "New Achievements Screen")
			{
				Application.LoadLevel("Main Menu");
			}
			else if(Application.loadedLevelName == "Tutorial")
			{
				//nothing
			}
			else if(Application.loadedLevelName == "In-Game")
			{
				// On In-Game with no dialog open, Escape pauses the same way the Pause Button
				// does.
				m_currentPuzzle.GetComponent<Puzzle>().deactivatedNodes = true;
				if(m_currentGameMode == GameMode.NORMAL)
				{
					ShowDialog(DialogType.PAUSE_DIALOG);
				}
				else if(m_currentGameMode == GameMode.SURVIVAL)
				{
					ShowDialog(DialogType.PAUSE_SURVIVAL_DIALOG);
				}
			}
		}
	}
	
	/// <summary>
	/// Waits 0.1 s of scaled game time, then calls ShowDialog. OnLevelWasLoaded uses it for the
	/// launch-count prompts.
	/// </summary>
	IEnumerator DelayedShowDialog(DialogType p_dialogType)
	{
		yield return new WaitForSeconds(0.1f);
		ShowDialog(p_dialogType);
	}
	
	/// <summary>
	/// Draws the bundle version 40 px above the bottom-left corner, on the Main Menu only.
	/// </summary>
	void OnGUI()
	{
		if(Application.loadedLevelName == "Main Menu")
		{
			GUI.Label(new Rect(10, Screen.height - 40, 100, 100), "Version " + BUNDLE_VERSION);
		}
	}
}
