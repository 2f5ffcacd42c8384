/*
 * Loads the localisation table from languagesFile and applies the selected language, in edit mode
 * as well. The first instance persists across scenes and later ones are destroyed. Update
 * reapplies the language whenever currentLanguage changes, and it re-reads the file once each time
 * reLoad is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LocalizationManager : MonoBehaviour
{

	public enum Languages
	{
		Polski,
		English,
		DEUTSCH
	}

	public TextAsset languagesFile;

	public Languages currentLanguage;
	/// <summary>
	/// Indexed by the enum value, so the order must match Languages: Polski is 0 and maps to
	/// POLSKI.
	/// </summary>
	public string[] langNames = {"POLSKI", "ENGLISH", "DEUTSCH"};
	Languages prevLang;

	public bool reLoad;

	public static LocalizationManager Instance;

	void Awake()
	{
        if (Instance == null)
        {
            Localization.LoadCSV(languagesFile);
            Localization.language = langNames[(int)currentLanguage];
            prevLang = currentLanguage;
            Instance = this;

            DontDestroyOnLoad(this.gameObject);
        }
        else
            DestroyImmediate(this.gameObject);
	}

	void Update () {	
		
		if(prevLang != currentLanguage)
		{
			prevLang = currentLanguage;
			Localization.language = langNames[(int)currentLanguage];			
		}

		if(reLoad)
		{
			reLoad = false;
			Localization.LoadCSV(languagesFile);
			Localization.language = langNames[(int)currentLanguage];		
		}
	}
}
