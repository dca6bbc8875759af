/*
 * Supplies localized strings and fonts, with the language chosen once from the device locale.
 * GetString, getFont and GetLanguage each call init, which sets the language only on its first
 * run; in the editor the language is always EN. Each language has a single strings resource, and
 * the integer constants give zero-based positions in it. encode remaps characters through a
 * per-language charmap, and because it does not call init, it uses EN until another method has
 * run.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class _ILocalizedResource_Impl : MonoBehaviour, ILocalizedResource	
{
	/// <summary>
	/// These names must match the upper-cased locale code, because SetLanguage parses them by name.
	/// </summary>
	public enum Languages
	{
		EN = 0,
		JA = 1,
		ZH_TW = 2,
		ZH_HANT = 3,
		ZH = 4,
		ZH_CN = 5,
		DE = 6,
		CS = 7,
		DA = 8,
		NL = 9,
		FI = 10,
		FR = 11,
		EL = 12,
		HE = 13,
		IW = 14,
		HI = 15,
		IT = 16,
		KO = 17,
		NO = 18,
		NB = 19,
		PL = 20,
		PT = 21,
		RU = 22,
		ES = 23,
		SV = 24,
		TR = 25,
		TL = 26,
		AR = 27,
		IN = 28,
		MS = 29,
		TH = 30
	}

	public const string RESOURCE_PATH = "localization/";		
	
	public const int LANGUAGE 					= 0; 

	public const int MAIN_TITLE 				= 1; 
	public const int MAIN_DESCRIPTION 			= 2;
	
	public const int FEATURES_TITLE 			= 3;	//3
	public const int FEATURES_1 				= 4;	//4
	public const int FEATURES_2 				= 5;	//5
	public const int FEATURES_3 				= 6;	//6
	public const int FEATURES_4 				= 7;	//7
	public const int FEATURES_5 				= 8;	//8
	
	public const int PROMO_TEXT_TITLE 			= 9;	//9
	public const int PROMO_TEXT_DESCRIPTION 	= 10;	//10
	
	public const int IN_APP_TEXT 				= 11;	//11
	
	public const int ACHIEVEMENT_TITLE_1 		= 12;
	public const int ACHIEVEMENT_TITLE_2 		= 13;
	public const int ACHIEVEMENT_TITLE_3 		= 14;
	public const int ACHIEVEMENT_TITLE_4 		= 15;
	public const int ACHIEVEMENT_TITLE_5 		= 16;
	public const int ACHIEVEMENT_TITLE_6 		= 17;
	public const int ACHIEVEMENT_TITLE_7 		= 18;
	public const int ACHIEVEMENT_TITLE_8 		= 19;
	public const int ACHIEVEMENT_TITLE_9 		= 20;
	/// <summary>
	/// Positions follow the order of the strings file, where TITLE_13 sits between 9 and 10;
	/// PopulateAchievements reads 1 to 12 in order.
	/// </summary>
	public const int ACHIEVEMENT_TITLE_13 		= 21;
	public const int ACHIEVEMENT_TITLE_10 		= 22;
	public const int ACHIEVEMENT_TITLE_11 		= 23;
	public const int ACHIEVEMENT_TITLE_12 		= 24;
	
	public const int ACHIEVEMENT_DESC_1 		= 25;
	public const int ACHIEVEMENT_DESC_2 		= 26;
	public const int ACHIEVEMENT_DESC_3 		= 27;
	public const int ACHIEVEMENT_DESC_4 		= 28;
	public const int ACHIEVEMENT_DESC_5 		= 29;
	public const int ACHIEVEMENT_DESC_6 		= 30;
	public const int ACHIEVEMENT_DESC_7 		= 31;
	public const int ACHIEVEMENT_DESC_8 		= 32;
	public const int ACHIEVEMENT_DESC_9 		= 33;
	public const int ACHIEVEMENT_DESC_13 		= 34;
	public const int ACHIEVEMENT_DESC_10 		= 35;
	public const int ACHIEVEMENT_DESC_11 		= 36;
	public const int ACHIEVEMENT_DESC_12 		= 37;

	public const int IG_RETURN 					= 38;
	public const int IG_HINT			 		= 39;
	public const int IG_MECHANIC_1 				= 40;
	public const int IG_MECHANIC_2 				= 41;
	public const int IG_MECHANIC_3 				= 42;
	public const int IG_MECHANIC_4 				= 43;
	public const int IG_MECHANIC_5 				= 44;
	public const int IG_MECHANIC_6 				= 45;
	public const int IG_HIGHSCORE 				= 46;
	public const int IG_SCORE_MSG 				= 47;
	public const int IG_LEVEL_CLEAR 			= 48;
	public const int IG_LOCAL_RANKING 			= 49;
	public const int IG_GLOBAL_RANKING 			= 50;
	public const int IG_QUIT 					= 51; 
	public const int IG_CONFIRM_LVL_SELECT		= 52;
	public const int IG_ONE_TOUCH_PUZZLE 		= 53;
	public const int IG_STARTING_DOT 			= 54; 
	public const int IG_SINGLE_PASS 			= 55;
	public const int IG_DOUBLE_PASS 			= 56;
	public const int IG_ONE_DIRECTION 			= 57;
	public const int IG_TELEPORT_DOT 			= 58;
	
	public const int MSG_POPUP_1				= 59;
	public const int MSG_POPUP_2				= 60;
	public const int MSG_POPUP_3				= 61;
	public const int MSG_POPUP_4				= 62;
	public const int MSG_POPUP_5				= 63;
	public const int MSG_FEEDBACK				= 64;
	
	public const int MORE_APPS					= 65;			
	
	public const int TTL_FREEAPP				= 66;
	public const int TXT_FREEAPP				= 67;
	
	public const int TTL_RATE					= 68;
	public const int TXT_RATE					= 69;
	
	public const int LBL_YES					= 70;
	public const int LBL_NO						= 71;
	

	/// <summary>
	/// Defaults to EN (0) until SetLanguage runs.
	/// </summary>
	private Languages m_curLang;
	private bool m_hasInit; 
		
	private void SetLanguage()
	{
		if(Application.isEditor){
			m_curLang = Languages.EN;
			return;
		}
		
		string curLang = null;
    	using (AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale"))
		{
   			using (AndroidJavaObject localeObject = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
			{
    			curLang = localeObject.Call<string>("getLanguage");

				// Only Chinese appends the country, so zh with TW becomes zh_TW and then parses as
				// ZH_TW.
				if(curLang.CompareTo("zh") == 0)
				{
					 curLang = curLang + "_" +  localeObject.Call<string>("getCountry");// zh_TW, zh_CN			
				}
			}
		}
		
		// Any code not in the enum, such as zh with a country other than TW or CN, makes
		// Enum.Parse throw, and the language falls back to EN.
		try{ 
			m_curLang = (Languages)System.Enum.Parse(typeof(Languages), curLang.ToUpper());
		}catch{
			m_curLang = Languages.EN;
		}
	}

	
	// initialize the localization setting 
	private void init()	
	{
		// Guards against repeated locale lookups, so the language is fixed after the first call.
		if(m_hasInit){ return; }		
		SetLanguage();
		m_hasInit = true;
	}
	
	
	// used by special fonts 
	public string encode(string p_str)
	{
		// The charmap holds comma-separated code points, and the entry at position i maps to i.
		// For the text "65,66," the character A maps to 0 and B maps to 1. The field after the
		// last comma is not read, and any input character missing from the map throws.
		TextAsset map = Resources.Load(RESOURCE_PATH + m_curLang + "/charmap") as TextAsset;
		if(map == null){ return p_str; }
		Dictionary<int, int> charMap = new Dictionary<int, int>();
		string[] charMapStr = (map.text.Split(new char[] { ',' }));

		for (int i = 0; i < charMapStr.Length - 1; i++) { 
			charMap[int.Parse(charMapStr[i])] = i;
		}
		string conv = string.Empty;
		char[] str_chr = p_str.ToCharArray();
		for (int j = 0; j < str_chr.Length ; j++)
		{
			conv += char.ConvertFromUtf32(charMap[System.Convert.ToInt32(str_chr[j])]);
		}
		
		return conv;
	}
	
	
	
	public Font getFont(string p_font)
	{
		init();		
		Font font = null;
		
		// Locale Font 
		font = Resources.Load(RESOURCE_PATH + m_curLang+ "/Fonts/" + p_font, typeof(Font)) as Font; 
		if(font != null){ return font; }
		
		// EN Font
		font = Resources.Load(RESOURCE_PATH + "en/Fonts/" + p_font, typeof(Font)) as Font;
		if(font != null){ return font; }
		
		return font;
	}
	

	
	public string GetString(int p_stringIdx)
	{
		init();
		// The whole file is read again and scanned from the start on every call. Each character
		// with code 1 ends a string, and the count of strings ended so far gives its index, so for
		// text A, code 1, B, code 1, index 1 returns B. An index with no terminated string returns
		// the not-found text.
		TextAsset ta = Resources.Load(RESOURCE_PATH + m_curLang + "/strings") as TextAsset;		
		MemoryStream ms = new MemoryStream(ta.bytes);
		StreamReader sr = new StreamReader(ms);
			
		int curIdx = 0;
		string curStr = string.Empty;
		while(sr.EndOfStream == false) 
		{	
			int curChar = sr.Read(); 
			if(curChar != 1){ 
				curStr+= char.ConvertFromUtf32(curChar);
			}else if(curIdx != p_stringIdx){
				curStr = string.Empty;
				curIdx++;
			}else{
				return curStr;
			}
		}
		
		// not exist so return error message
		return "!string-not-found";
	}
	

	public string GetLanguage()
	{
		init();
		// Returns the enum name, such as ZH_TW, which other classes compare against codes like EN
		// and JA.
		return string.Empty + m_curLang;
	}
}
