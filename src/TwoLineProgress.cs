/*
 * Spreads one value across several progress bars, each covering an equal share of the maximum. It
 * starts at 0 of 10, and in live mode it reads both values each frame.
 */
using UnityEngine;

public class TwoLineProgress : MonoBehaviour {
	public UIProgressBar[] progress;
	
	protected Game_Resources gameResources;
	
	public bool liveEnumUpdate;
	
	public Game_Resources.GetValueEnum mainValue;
	public Game_Resources.GetValueEnum totalValueSlider;
	
	
	// Use this for initialization
	void Awake () {
		if (!gameResources) {
			gameResources = Game_Resources.FindGameResources();
		}
	}
	
	// Use this for initialization
	void Start () {
		updateProgressValue(0,10);
	}
	
	// Update is called once per frame
	void Update () {
		if (liveEnumUpdate) {
			if (!gameResources) {
			gameResources = Game_Resources.FindGameResources();
			}
			int soldiers = gameResources.getValue(totalValueSlider);
			if (mainValue == Game_Resources.GetValueEnum.Soldiers) {
				// For soldiers, the maximum is fixed at 10.
				soldiers = 10;
			}
			updateProgressValue(gameResources.getValue(mainValue), soldiers);
		}
		
	}
	
	public void updateProgressValue(int value,int maxValue) {
		float toSpread = value;
		float singleWidth = maxValue / (float) progress.Length;
		int minus = progress.Length;
		// Full bars are filled while the remainder exceeds one share; the next bar gets the
		// fraction left and later bars get 0. For example, 3 bars with a maximum of 30 and a value
		// of 25 give 1, 1 and 0.5.
		for (int i=0; i<progress.Length;i++) {
			if (i>= minus) {
				progress[i].value = 0;
			} else if (toSpread>singleWidth){
				progress[i].value = 1;
				toSpread-=singleWidth;
			} else {
				progress[i].value = toSpread/singleWidth;
				minus = i;
			}
		}
	}
}
