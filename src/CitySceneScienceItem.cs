/*
 * Drives one science row. Update sets the Add and Sub buttons' enabled state from the scientist
 * count and checkResources, then shows the level and the rate. Presses go through
 * AddSubValueScience, which changes this science's scientistsInScience entry and charges or
 * refunds the inherited costValue resources by multiplayerBuy per scientist.
 */
using UnityEngine;

public class CitySceneScienceItem : CitySceneAddSubSlider {
	public Game_Resources.ScienceEnum scienceEnum;
	public UISlider progressSlider;
	public UILabel levelLabel;
	public UILabel progressLabel;
	
	public GameObject infoTable;
	
	void Awake(){
		gameResources = Game_Resources.Instance;
		infoTable.SetActive(false);
	}
	
	void Start () {
		 // The flags hold the state last written to each button, so Update writes isEnabled only
		 // on a change. Starting isDisabledSell at true makes a zero count disable Sub on the
		 // first Update.
		 isDisabledBuy = false;
		 isDisabledSell = true;
		 infoTable.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		bool canBuy = checkResources(1);
		int count = gameResources.scientistsInScience[(int)scienceEnum];
		if (count <= 0) {
				if (isDisabledSell) {
					isDisabledSell = false;
					SubButton.isEnabled = false;
				}
		} 
		if (count > 0) {
			if (!isDisabledSell) {
				isDisabledSell = true;
				SubButton.isEnabled = true;
				
			}
		}
		if (!isDisabledBuy && canBuy) {
			Debug.Log("DISABLE BUTTON");
			isDisabledBuy = true;
			AddButton.isEnabled = false;
		} else if(isDisabledBuy && !canBuy) {
			isDisabledBuy = false;
			AddButton.isEnabled = true;
		}
		
		
		updateValues();
		updateSliderValue(count);
	
	}
	
	public void updateValues() {
		// The integer part of ScienceLevel is the shown level and the fractional part fills the
		// slider. The rate halves with each level: 6 scientists, a factor sum of 2 and level 3
		// give 6*2/8 = 1.5, shown as "150.0%".
		float fraction = gameResources.ScienceLevel[(int)scienceEnum] - Mathf.Floor(gameResources.ScienceLevel[(int)scienceEnum]);
		int level = Mathf.FloorToInt(gameResources.ScienceLevel[(int)scienceEnum]);
		progressSlider.value = fraction;
		levelLabel.text = level.ToString();
		
		float scientistPower = gameResources.scientistsInScience[(int)scienceEnum]
			*(gameResources.ScientistsMulti+gameResources.ScientistsMultiLevel*Mathf.FloorToInt(gameResources.ScienceLevel[(int)Game_Resources.ScienceEnum.Science]))
				/ Mathf.Pow(2,level);
		scientistPower*=100f;
		progressLabel.text = scientistPower.ToString("0.0")+ "%";
	}
	
	public void SubPresed(){
		bool scientistMin = (gameResources.scientistsInScience[(int)scienceEnum] <= 0);
		if (scientistMin) {
			SubButton.isEnabled = false;
		}
		
		if (!SubButton.isEnabled) {
			return;
		}
		AddSubValueScience(false);
	}
	
	public void AddPresed() {
		
		bool maxed = checkResources(1);
		if (maxed) {
			AddButton.isEnabled = false;
		}
		
		if (!AddButton.isEnabled) {
			return;
		}
		AddSubValueScience(true);
	}
	
	public void ShowInfoPresed() {
		if (!infoTable.activeInHierarchy) {
			infoTable.SetActive(true);
		} else {
			infoTable.SetActive(false);
		}
	}	
	
	public void CloseInfoPresed() {
		infoTable.SetActive(false);
	}
	
	
	private void AddSubValueScience (bool add){
		
		int addToAmount = 1;
		int current = gameResources.scientistsInScience[(int)scienceEnum];
	if(add) {
		// The step grows with hold time as floor(5*t*t), and is at least 1, so holding for 2 s
		// gives 20. Removal is capped at the current count so the total never drops below zero.
		addToAmount = (int) Mathf.Floor(5f* AddButton.totalTime*AddButton.totalTime);
		if (addToAmount == 0) {
			addToAmount = 1;
		}
		if (checkResources(addToAmount)) {
			addToAmount = getMaxResources(addToAmount);
		}
		} else {
			addToAmount = (int) Mathf.Floor(5f*SubButton.totalTime*SubButton.totalTime);
			if (addToAmount == 0) {
				addToAmount = 1;
			}
			
			if (current-addToAmount < 0) {
				addToAmount = current;
				Debug.Log("Var:"+current+" Add "+ addToAmount);
			}
			addToAmount*=-1;
		}
		
		 int set = current+addToAmount;
		gameResources.scientistsInScience[(int)scienceEnum] = set;
		
		int i = 0; 
		// Costs scale with the signed amount, so removing scientists refunds. The cast truncates
		// toward zero, and no resource is left below 0.
		foreach (float x in multiplayerBuy){
			int a = gameResources.getValue(costValue[i]);
			int b = a - (int) (x*addToAmount);
			if (b<0) {
				b=0;
			}
			gameResources.setValue(costValue[i],b);
			i++;
		}
		updateSliderValue(set);
		
	}
}
