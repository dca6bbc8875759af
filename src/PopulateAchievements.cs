using UnityEngine;
using System;

/// <summary>
/// This fills the title and description arrays from localized strings and registers each
/// achievement with the Android host.
/// </summary>
public class PopulateAchievements : MonoBehaviour {
	// icon path
	public const string M_ICON = "Textures/UI/Images/icon_achievements2 In-game";
	// Reference to this class
	public static PopulateAchievements ACH_POPULATE;
	// reference to achievements class
	private Achievements m_achievements;
	// maximum amount of achievements
	public int MAX_ACHIEVEMENTS;
	// achievement list title
	public string[] M_TITLES;
	// achievement list desc
	public string[] M_DESCRIPTIONS;
	
	/// <summary>
	/// Populate Achievements with inital contents.
	/// </summary>
	public void Populate() {
		// The Achievements component must be on the same GameObject.
		m_achievements = GetComponent<Achievements>();
		
		SetTitleLocalization();
		SetDescriptionLocalization();
		
		// These twelve calls assume MAX_ACHIEVEMENTS is at least 12; higher indices are skipped by
		// the check in AddAchievements.
		AddAchievements(0,GetAchievementTitle(0), GetAchievementDescription(0));
		AddAchievements(1,GetAchievementTitle(1), GetAchievementDescription(1));
		AddAchievements(2,GetAchievementTitle(2), GetAchievementDescription(2));
		AddAchievements(3,GetAchievementTitle(3), GetAchievementDescription(3));
		AddAchievements(4,GetAchievementTitle(4), GetAchievementDescription(4));
		AddAchievements(5,GetAchievementTitle(5), GetAchievementDescription(5));
		AddAchievements(6,GetAchievementTitle(6), GetAchievementDescription(6));
		AddAchievements(7,GetAchievementTitle(7), GetAchievementDescription(7));
		AddAchievements(8,GetAchievementTitle(8), GetAchievementDescription(8));
		AddAchievements(9,GetAchievementTitle(9), GetAchievementDescription(9));
		AddAchievements(10,GetAchievementTitle(10), GetAchievementDescription(10));
		AddAchievements(11,GetAchievementTitle(11), GetAchievementDescription(11));
		
	}
	
	public void SetTitleLocalization()
	{
		M_TITLES = new string[MAX_ACHIEVEMENTS];
		M_TITLES[0] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_1);
		M_TITLES[1] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_2);
		M_TITLES[2] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_3);
		M_TITLES[3] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_4);
		M_TITLES[4] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_5);
		M_TITLES[5] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_6);
		M_TITLES[6] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_7);
		M_TITLES[7] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_8);
		M_TITLES[8] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_9);
		// ACHIEVEMENT_TITLE_13 is skipped, so slot 9 takes ACHIEVEMENT_TITLE_10.
		M_TITLES[9] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_10);
		M_TITLES[10] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_11);
		M_TITLES[11] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_TITLE_12);
	}
	
	public void SetDescriptionLocalization()
	{
		M_DESCRIPTIONS = new string[MAX_ACHIEVEMENTS];
		M_DESCRIPTIONS[0] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_1), 40);
		M_DESCRIPTIONS[1] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_2), 40);
		M_DESCRIPTIONS[2] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_3), 40);
		M_DESCRIPTIONS[3] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_4), 40);
		M_DESCRIPTIONS[4] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_5), 40);
		M_DESCRIPTIONS[5] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_6), 40);
		M_DESCRIPTIONS[6] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_7), 40);
		M_DESCRIPTIONS[7] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_8), 40);
		M_DESCRIPTIONS[8] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_9), 40);
		// ACHIEVEMENT_DESC_13 is skipped in the same way as its title.
		M_DESCRIPTIONS[9] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_10), 40);
		M_DESCRIPTIONS[10] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_11), 40);
		M_DESCRIPTIONS[11] = PopulateAchievements.WrapText(Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_12), 40);
	}
	
	/// <summary>
	/// Adds the achievements.
	/// </summary>
	/// <param name="ach_index">Selects an index.</param>
	/// <param name="ach_title">Title of the achievement.</param>
	/// <param name="ach_description">Description of the achievement.</param>
	public void AddAchievements(int ach_index, string ach_title, string ach_description) {
		if(ach_index < MAX_ACHIEVEMENTS) {
			M_TITLES[ach_index] = ach_title;
			M_DESCRIPTIONS[ach_index] = ach_description;
			// Only the title is sent to the host; the icon is loaded from Resources on each call.
			m_achievements.AddAchievement(ach_index, M_TITLES[ach_index], Resources.Load(M_ICON) as Texture2D);
		}
	}
	
	/// <summary>
	/// Gets the achievement title.
	/// </summary>
	/// <returns>Returns achievement title.</returns>
	/// <param name="ach_index">Selects an index.</param>
	public string GetAchievementTitle(int ach_index) {
		return M_TITLES[ach_index];
	}
	
	/// <summary>
	/// Gets the achievement description.
	/// </summary>
	/// <returns>Returns achievement description.</returns>
	/// <param name="ach_index">Selects an index.</param>
	public string GetAchievementDescription(int ach_index) {
		return M_DESCRIPTIONS[ach_index];
	}
	
	/// <summary>
	/// Sets the max achievements.
	/// </summary>
	/// <param name="num">Number to convert to.</param>
	public void SetMaxAchievements(int num) {
		MAX_ACHIEVEMENTS = num;
	}
	
	void Awake() {
		ACH_POPULATE = this;
	}
	
	private static string WrapText(string p_text, int p_lineLength)
	{
		switch(Game.GetLocalizationManager().GetLanguage())
		{
			case "JA":
			case "ZH":
			case "ZH_CN":
			case "ZH_TW":
			case "KO":
				// CJK text has no spaces, so it is cut every 25 characters. The inserted "\n"
				// shifts later cut points by one character.
				p_lineLength -= 15;
				for (int i = p_lineLength; i < p_text.Length; i+=p_lineLength)
				{   
	        		p_text = p_text.Insert(i, "\n");
				}
				break;
			default:
				
				for (int i = p_lineLength; i < p_text.Length; i+=p_lineLength)
				{
					// This searches back from i to the last space. The space is kept at the start
					// of the new line.
					int spaceIndex = p_text.LastIndexOf(" ", i);
					
					// The space kept at the start of the line is no place for a new break.
					if (spaceIndex > i - p_lineLength + 1)
					{
	                	p_text = p_text.Substring(0, spaceIndex) + "\n" + p_text.Substring(spaceIndex, p_text.Length - spaceIndex);
						// The loop restarts counting from the break, so a line is at most about 40
						// characters. If no space past the line's start is found before i, the text
						// is left unbroken there.
						i = spaceIndex;
					}
				}
				break;
		}
        
        return p_text;
	}
}
