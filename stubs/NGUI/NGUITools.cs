// Stand-in for NGUI's NGUITools (PlaySound), Localization (the languages and texts of a CSV) and UILocalize.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
	static AudioSource mSource;

	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null) return null;
		if (mSource == null)
		{
			GameObject go = new GameObject("NGUI Sound");
			UnityEngine.Object.DontDestroyOnLoad(go);
			mSource = go.AddComponent<AudioSource>();
		}
		mSource.clip = clip;
		mSource.Play();
		return mSource;
	}
}

public static class Localization
{
	static string mLanguage;
	static readonly Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();

	public static string[] knownLanguages { get; private set; }

	// Only a language named in the loaded CSV is taken; the texts that show a key follow it.
	public static string language
	{
		get { return mLanguage; }
		set
		{
			if (knownLanguages == null || Array.IndexOf(knownLanguages, value) < 0)
			{
				Debug.LogError("Localization: unknown language " + value);
				return;
			}
			mLanguage = value;
			foreach (UILocalize loc in UnityEngine.Object.FindObjectsOfType<UILocalize>()) loc.OnLocalize();
		}
	}

	// The header row: the key column, then one column per language; then a row per key with its texts.
	public static bool LoadCSV(TextAsset asset)
	{
		if (asset == null) return false;
		string[] rows = asset.text.Split('\n');
		string[] header = Fields(rows[0]);
		if (header.Length < 2) return false;
		knownLanguages = new string[header.Length - 1];
		Array.Copy(header, 1, knownLanguages, 0, knownLanguages.Length);
		mDictionary.Clear();
		for (int r = 1; r < rows.Length; r++)
		{
			string[] row = Fields(rows[r]);
			if (row.Length < 2 || row[0] == "") continue;
			string[] texts = new string[knownLanguages.Length];
			for (int i = 0; i < texts.Length && i + 1 < row.Length; i++) texts[i] = row[i + 1];
			mDictionary[row[0]] = texts;
		}
		return true;
	}

	// A key's text in the current language; the key itself where there is none.
	public static string Get(string key)
	{
		int i = knownLanguages != null ? Array.IndexOf(knownLanguages, mLanguage) : -1;
		return i >= 0 && mDictionary.TryGetValue(key, out string[] texts) && !string.IsNullOrEmpty(texts[i]) ? texts[i] : key;
	}

	// One CSV row: comma-separated fields, a quoted field may hold commas and doubled quotes.
	static string[] Fields(string row)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		row = row.TrimEnd('\r');
		for (int i = 0; i < row.Length; i++)
		{
			char c = row[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < row.Length && row[i + 1] == '"') field.Append(row[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { fields.Add(field.ToString()); field.Clear(); }
			else field.Append(c);
		}
		fields.Add(field.ToString());
		return fields.ToArray();
	}
}

// Sets its label's text from Localization by key, when enabled and each time the language changes.
public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable() { OnLocalize(); }

	public void OnLocalize() { GetComponent<UILabel>().text = Localization.Get(key); }
}
