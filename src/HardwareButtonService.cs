/*
 * Routes the Escape key to a stack of callbacks: only the most recently added listener runs on
 * each press, so menus push their close handler when opened and remove it when closed. The list is
 * static and is cleared on each level load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HardwareButtonService : MonoBehaviourSingleton<HardwareButtonService>
{
    private static List<Action> OnBackButtonClickedListeners = new List<Action>();
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnBackButtonClickedListeners.Count > 0)
        {
            int lastId = OnBackButtonClickedListeners.Count - 1;
            OnBackButtonClickedListeners[lastId]();//invoking callback
        }
    }

    public static void AddListener(Action onBackButtonCallback)
    {
        // Delegate equality means the same method on the same target is added only once and keeps
        // its original place in the stack.
        int index = OnBackButtonClickedListeners.FindIndex((p) => p == onBackButtonCallback);
        if (index == -1)
        {
            OnBackButtonClickedListeners.Add(onBackButtonCallback);
        }
    }

    public static void RemoveListener(Action onBackButtonCallback)
    {
        OnBackButtonClickedListeners.Remove(onBackButtonCallback);
    }

    public void OnLevelWasLoaded(int level)
    {
        OnBackButtonClickedListeners.Clear();
    }

}
