using UnityEngine;

/// <summary>
/// The localized strings and fonts of the current language.
/// </summary>
public interface ILocalizedResource
{
	string encode(string p_str);
	Font getFont(string p_font);
	string GetString(int p_stringIdx);
	string GetLanguage();
}
