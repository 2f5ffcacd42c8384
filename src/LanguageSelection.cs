using UnityEngine;

/// <summary>
/// Add this script to your scene to easily create a language drop-down controlled via the popup list.
/// It fills the popup list with the known languages and switches the localization language on change.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// With no known languages, the list keeps its existing items, but the change handler is
		// still hooked.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
			{
				mList.items.Add(Localization.knownLanguages[i]);
			}

			// This is set before OnChange is hooked, so the initial selection does not reassign
			// the language.
			mList.value = Localization.language;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange ()
	{
		// UIPopupList.current is the list raising this onChange.
		Localization.language = UIPopupList.current.value;
	}
}
