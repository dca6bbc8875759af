/*
 * Gives the title object, once at Start, the material that matches the language code reported by
 * the localization manager. Each listed code maps to one of the eleven Inspector materials, and
 * any code not listed falls back to the English material.
 */
using UnityEngine;

public class MainTitleLocalize : MonoBehaviour {
 
    public Material AR_Material;
    public Material ZHCN_Material;
    public Material ZH_Material;
    public Material EL_Material;
    public Material EN_Material;
    public Material JA_Material;
    public Material HE_Material;
    public Material HI_Material;
    public Material KO_Material;
    public Material RU_Material;
    public Material TH_Material;
   
	// Use this for initialization
	void Start ()
    {
        switch (Game.GetLocalizationManager().GetLanguage())
        {
            case "AR":
                transform.renderer.material = AR_Material;
            break;

            // ZH_CN has its own material, while plain ZH and the codes ZH_TW and ZH_HANT share
            // ZH_Material.
            case "ZH_CN":
                transform.renderer.material = ZHCN_Material;
            break;

            case "ZH":
            case "ZH_TW":
            case "ZH_HANT":
                transform.renderer.material = ZH_Material;
            break;

            case "EL":
                transform.renderer.material = EL_Material;
            break;

            case "EN":
                transform.renderer.material = EN_Material;
            break;

            case "JA":
                transform.renderer.material = JA_Material;
            break;

            // IW is the older ISO 639 code for Hebrew, so both codes reach the Hebrew material.
            case "HE":
            case "IW":
                transform.renderer.material = HE_Material;
            break;

            case "HI":
                transform.renderer.material = HI_Material;
            break;

            case "KO":
                transform.renderer.material = KO_Material;
            break;

            case "RU":
                transform.renderer.material = RU_Material;
            break;

            case "TH":
                transform.renderer.material = TH_Material;
            break;

            // Codes are matched exactly and case-sensitively, so a lower-case code such as "en"
            // also ends up here.
            default:
                transform.renderer.material = EN_Material;
            break;
        }
    }
}
