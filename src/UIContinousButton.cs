/*
 * Repeats onClick while held. After 0.5 s, it fires on every frame after more than 0.1 s has
 * passed, and totalTime exposes the hold time.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIContinousButton  : UIButton {
	
	private bool pressedConti;
	public float totalTime;
	private float addTime;
	
	// Use this for initialization
	void Start () {
		totalTime = 0;
		addTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (pressedConti)
		{
			totalTime+=Time.deltaTime;
			addTime+=Time.deltaTime;
			if ((totalTime>0.5f) && (addTime>0.1f))
			{
				addTime = 0;
				current = this;
				if (isEnabled) EventDelegate.Execute(onClick);
				current = null;
			}
		}
	}
	
	protected virtual void OnPress (bool isPressed)
	{
		if (!pressedConti &&isPressed) {
			totalTime = 0;
			// Setting addTime to 1 makes the first repeat fire as soon as 0.5 s has passed.
			addTime = 1;
		}
		pressedConti = isPressed;
		
		base.OnPress(isPressed);
	}
}
