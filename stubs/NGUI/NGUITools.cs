// Stand-in for NGUI's NGUITools (PlaySound) and Localization (languages read from the CSV header).
using System;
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

	public static string[] knownLanguages { get; private set; }

	// Only a language named in the loaded CSV is taken.
	public static string language
	{
		get { return mLanguage; }
		set
		{
			if (knownLanguages != null && Array.IndexOf(knownLanguages, value) >= 0) mLanguage = value;
			else Debug.LogError("Localization: unknown language " + value);
		}
	}

	// The header row: the key column, then one column per language.
	public static bool LoadCSV(TextAsset asset)
	{
		if (asset == null) return false;
		string[] header = asset.text.Split('\n')[0].Split(',');
		if (header.Length < 2) return false;
		knownLanguages = new string[header.Length - 1];
		for (int i = 1; i < header.Length; i++) knownLanguages[i - 1] = header[i].Trim(' ', '\r', '"');
		return true;
	}
}
