// Stand-in for NGUI's interaction (UIButton, UIToggle, UIPopupList, EventDelegate): clicks and choices run their handlers.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	EventDelegate(Callback callback) { mCallback = callback; }

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d.mCallback == callback) return;
		list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++) list[i].mCallback();
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true;

	// A disabled component does not take clicks either.
	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set { mEnabled = value; }
	}

	// NGUI tints the pressed button here; the stand-in draws nothing.
	protected virtual void OnPress(bool isPressed)
	{
	}

	protected virtual void OnClick()
	{
		if (!isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIToggle : MonoBehaviour
{
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	// Turning on a toggle of a group (group != 0) turns the others of that group off first.
	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			if (value && group != 0)
				foreach (UIToggle other in FindObjectsOfType<UIToggle>())
					if (other != this && other.group == group) other.value = false;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick()
	{
		if (enabled) value = group != 0 || !mValue;
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}
