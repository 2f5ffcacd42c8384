// Stand-in for Ultimate Mobile's SA_Singleton<T> (one kept instance, made on first use) and its UnionAssets.FLE namespace.
using System;
using System.Collections;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}

	// The store and the ad network answer on a later frame, not inside the call.
	internal void Later(Action answer) { StartCoroutine(Answer(answer)); }

	static IEnumerator Answer(Action answer)
	{
		yield return null;
		answer();
	}
}

namespace UnionAssets.FLE
{
	// The game imports this namespace but uses nothing from it.
	internal static class Placeholder { }
}
