/*
 * Fills a fixed layout of four achievement slots once, at Start, from Inspector settings and saved
 * progress. For each slot whose visible flag is set, it asks a new PlayerPrefsMgr whether that
 * achievement ID is still locked. It then puts the matching icon texture on the slot's icon child
 * and writes localized title and description text in a font chosen by the current language. For a
 * slot whose flag is off, it turns off the renderers of that slot's four children instead. The
 * four slots repeat the same steps and differ only in their field suffix and the digit in the
 * child names.
 */
using UnityEngine;

public class AchievementPage : MonoBehaviour
{
    /// <summary>
    /// Set in the Inspector; each flag defaults to false, so a slot stays hidden unless it is
    /// turned on here.
    /// </summary>
    public bool visibleAchievement1 = false,
                visibleAchievement2 = false,
                visibleAchievement3 = false,
                visibleAchievement4 = false;

    /// <summary>
    /// Achievement IDs passed to PlayerPrefsMgr.GetAchievementIsLocked, which reads an ID with no
    /// saved value as locked.
    /// </summary>
    public int achievementID1,
                achievementID2,
                achievementID3,
                achievementID4;

    /// <summary>
    /// Each slot has an unlocked and a locked texture, and either may be left empty; an empty one
    /// leaves the icon with the texture its material already has.
    /// </summary>
    public Texture textureAchievement1,
                    textureLockedAchievement1,
                    textureAchievement2,
                    textureLockedAchievement2,
                    textureAchievement3,
                    textureLockedAchievement3,
                    textureAchievement4,
                    textureLockedAchievement4;

    /// <summary>
    /// Keys passed to the localization manager's GetString to get the slot titles.
    /// </summary>
    public int titleIDStringAchievement1,
                titleIDStringAchievement2,
                titleIDStringAchievement3,
                titleIDStringAchievement4;

    /// <summary>
    /// Keys for the slot descriptions, whose localized text is also passed through
    /// GameMgr.WrapText.
    /// </summary>
    public int descriptionIDStringAchievement1,
                descriptionIDStringAchievement2,
                descriptionIDStringAchievement3,
                descriptionIDStringAchievement4;

    private void Start()
    {
        //Check if achievement is unlocked
        PlayerPrefsMgr playerPrefsMgr = new PlayerPrefsMgr();
        // English uses its own font. Every other language loads ARIALUNI32 from its own
        // Localization folder, so that font must exist there or textFont stays null and the text
        // setup below throws.
        Font textFont = null;
 
        //Check Language
        switch (Game.GetLocalizationManager().GetLanguage())
        {
            // The code "EN" is matched exactly; every other code, including one with no
            // Localization folder, takes the default branch.
            case "EN":
                textFont = Resources.Load("Localization/EN/Fonts/NewsCycle-Regular") as Font;
                break;
            default:
                textFont = Resources.Load("Localization/" + Game.GetLocalizationManager().GetLanguage() + "/Fonts/ARIALUNI32") as Font;
                break;
        }

        // Reused for each title and description mesh in turn, and looked up again by child name
        // before each use.
        TextMesh tempTextMesh;

        // A shown slot needs children named "Achievement Icon 1", "Achievement Title 1" and
        // "Achievement Description 1". FindChild returns null for a missing name, and the chained
        // member access then throws, which stops the rest of Start.
        if (visibleAchievement1)
        {
            // GetAchievementIsLocked returns true for an ID stored as 1 or never saved, so the
            // unlocked branch runs only when some other value has been stored for this ID.
            if (!playerPrefsMgr.GetAchievementIsLocked(achievementID1))
            {
                //Unlocked
                if (textureAchievement1 != null)
                {
                    transform.FindChild("Achievement Icon 1").renderer.material.mainTexture = textureAchievement1;
                }
            }
            else
            {
                //Locked
                if (textureLockedAchievement1 != null)
                {
                    transform.FindChild("Achievement Icon 1").renderer.material.mainTexture = textureLockedAchievement1;
                }
            }

            //Set Title text
            tempTextMesh = transform.FindChild("Achievement Title 1").GetComponent<TextMesh>();
            tempTextMesh.font = textFont;
            // A TextMesh draws its glyphs from the font texture in the font's material, so the
            // renderer is given that material along with the font; setting only the font would
            // leave the mesh drawing with its previous material.
            tempTextMesh.renderer.material = textFont.material;
            // Titles use 0.0165 and descriptions use 0.01, so titles come out 1.65 times the size
            // of descriptions.
            tempTextMesh.characterSize = 0.0165f;
            tempTextMesh.text = Game.GetLocalizationManager().GetString(titleIDStringAchievement1);

            //Set Desc text
            tempTextMesh = transform.FindChild("Achievement Description 1").GetComponent<TextMesh>();
            tempTextMesh.font = textFont;
            tempTextMesh.renderer.material = textFont.material;
            tempTextMesh.characterSize = 0.01f;
            // The localized description is passed through GameMgr.WrapText with 40 before it is
            // shown, while titles are shown exactly as GetString returns them.
            tempTextMesh.text = GameMgr.WrapText(Game.GetLocalizationManager().GetString(descriptionIDStringAchievement1), 40);
        }
        else
        {
            // Hiding only disables renderers; the child objects stay active and keep their
            // components. The BG child is touched only in this branch, but a hidden slot still
            // needs all four children to exist.
            transform.FindChild("Achievement BG 1").renderer.enabled = false;
            transform.FindChild("Achievement Icon 1").renderer.enabled = false;
            transform.FindChild("Achievement Title 1").renderer.enabled = false;
            transform.FindChild("Achievement Description 1").renderer.enabled = false;
        }

        // Slot 2 repeats the slot 1 steps with the suffix-2 fields and the children whose names
        // end in "2".
        if (visibleAchievement2)
        {
            if (!playerPrefsMgr.GetAchievementIsLocked(achievementID2))
            {
                //Unlocked
                if (textureAchievement2 != null)
                {
                    transform.FindChild("Achievement Icon 2").renderer.material.mainTexture = textureAchievement2;
                }
            }
            else
            {
                //Locked
                if (textureLockedAchievement2 != null)
                {
                    transform.FindChild("Achievement Icon 2").renderer.material.mainTexture = textureLockedAchievement2;
                }
            }

            //Set Title text
            tempTextMesh = transform.FindChild("Achievement Title 2").GetComponent<TextMesh>();
            tempTextMesh.font = textFont;
            tempTextMesh.renderer.material = textFont.material;
            tempTextMesh.characterSize = 0.0165f;
            tempTextMesh.text = Game.GetLocalizationManager().GetString(titleIDStringAchievement2);

            //Set Desc text
            tempTextMesh = transform.FindChild("Achievement Description 2").GetComponent<TextMesh>();
            tempTextMesh.font = textFont;
            tempTextMesh.renderer.material = textFont.material;
            tempTextMesh.characterSize = 0.01f;
            tempTextMesh.text = GameMgr.WrapText(Game.GetLocalizationManager().GetString(descriptionIDStringAchievement2), 40);

        }
        else
        {
            transform.FindChild("Achievement BG 2").renderer.enabled = false;
            transform.FindChild("Achievement Icon 2").renderer.enabled = false;
            transform.FindChild("Achievement Title 2").renderer.enabled = false;
            transform.FindChild("Achievement Description 2").renderer.enabled = false;
        }

        // Slot 3 repeats the same steps with the suffix-3 fields and children.
        if (visibleAchievement3)
        {
            if (!playerPrefsMgr.GetAchievementIsLocked(achievementID3))
            {
                //Unlocked
                if (textureAchievement3 != null)
                {
                    transform.FindChild("Achievement Icon 3").renderer.material.mainTexture = textureAchievement3;
                }
            }
            else
            {
                //Locked
                if (textureLockedAchievement3 != null)
                {
                    transform.FindChild("Achievement Icon 3").renderer.material.mainTexture = textureLockedAchievement3;
                }
            }

            //Set Title text
            tempTextMesh = transform.FindChild("Achievement Title 3").GetComponent<TextMesh>();
            tempTextMesh.font = textFont;
            tempTextMesh.renderer.material = textFont.material;
            tempTextMesh.characterSize = 0.0165f;
            tempTextMesh.text = Game.GetLocalizationManager().GetString(titleIDStringAchievement3);

            //Set Desc text
            tempTextMesh = transform.FindChild("Achievement Description 3").GetComponent<TextMesh>();
            tempTextMesh.font = textFont;
            tempTextMesh.renderer.material = textFont.material;
            tempTextMesh.characterSize = 0.01f;
            tempTextMesh.text = GameMgr.WrapText(Game.GetLocalizationManager().GetString(descriptionIDStringAchievement3), 40);
        }
        else
        {
            transform.FindChild("Achievement BG 3").renderer.enabled = false;
            transform.FindChild("Achievement Icon 3").renderer.enabled = false;
            transform.FindChild("Achievement Title 3").renderer.enabled = false;
            transform.FindChild("Achievement Description 3").renderer.enabled = false;
        }

        // Slot 4 repeats the same steps with suffix 4; each slot is handled on its own, so any mix
        // of shown and hidden slots works.
        if (visibleAchievement4)
        {
            if (!playerPrefsMgr.GetAchievementIsLocked(achievementID4))
            {
                //Unlocked
                if (textureAchievement4 != null)
                {
                    transform.FindChild("Achievement Icon 4").renderer.material.mainTexture = textureAchievement4;
                }
            }
            else
            {
                //Locked
                if (textureLockedAchievement4 != null)
                {
                    transform.FindChild("Achievement Icon 4").renderer.material.mainTexture = textureLockedAchievement4;
                }
            }

            //Set Title text
            tempTextMesh = transform.FindChild("Achievement Title 4").GetComponent<TextMesh>();
            tempTextMesh.font = textFont;
            tempTextMesh.renderer.material = textFont.material;
            tempTextMesh.characterSize = 0.0165f;
            tempTextMesh.text = Game.GetLocalizationManager().GetString(titleIDStringAchievement4);

            //Set Desc text
            tempTextMesh = transform.FindChild("Achievement Description 4").GetComponent<TextMesh>();
            tempTextMesh.font = textFont;
            tempTextMesh.renderer.material = textFont.material;
            tempTextMesh.characterSize = 0.01f;
            tempTextMesh.text = GameMgr.WrapText(Game.GetLocalizationManager().GetString(descriptionIDStringAchievement4),40);
        }
        else
        {
            transform.FindChild("Achievement BG 4").renderer.enabled = false;
            transform.FindChild("Achievement Icon 4").renderer.enabled = false;
            transform.FindChild("Achievement Title 4").renderer.enabled = false;
            transform.FindChild("Achievement Description 4").renderer.enabled = false;
        }
    }
}
