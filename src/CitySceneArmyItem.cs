/*
 * Specialises the buy/sell control for one army unit type. The count lives in gameResources.Army
 * at armyEnum, costs come from the inherited parallel arrays, and buying stops once Soldiers
 * reaches 10. Its Update, AddPresed, SubPresed and checkResources hide the base versions. This
 * checkResources also paints each CostLabel, red when that cost is short.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CitySceneArmyItem : CitySceneAddSubSlider
{
	public ArmySettings.ArmyType armyEnum;

	public CustomRaceSprite spriteSoldier;

	public UILabel[] CostLabel;

    void Awake () {
		gameResources = Game_Resources.FindGameResources();
	}
	
	// Use this for initialization
	void Start ()
	{ 
		isDisabledBuy = false;
		isDisabledSell = true;
        // Portraits come in blocks of four per race: armyEnum 2 with playerRace 1 picks 6.
        spriteSoldier.changePortraitType((CustomRaceSprite.PortraitType)((int)armyEnum + (int)gameResources.playerRace * 4));
        
    }
	
	// Update is called once per frame
	void Update ()
	{

		bool disabled = checkResources(1);

		int val = gameResources.Army[(int)armyEnum];
		if(val <= 0 && isDisabledSell) {
			isDisabledSell = false;
			SubButton.isEnabled = false;
		}
		if(val > 0 && !isDisabledSell) {
			isDisabledSell = true;
			SubButton.isEnabled = true;
		}

		if (!isDisabledBuy)
		{
			// Buying is also blocked at 10 soldiers, and the achievement unlocks at that moment if
			// there are 10 or more horsemen.
			if(disabled || gameResources.Soldiers >= 10)
			{
				Debug.Log("DISABLE BUTTON");
				isDisabledBuy = true;
				AddButton.isEnabled = false;
				if(gameResources.Army[(int)ArmySettings.ArmyType.Horseman] >= 10) {                    
                    SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("emg.grandarmy");
                }
			}
		}
		if (isDisabledBuy && !disabled && gameResources.Soldiers < 10)
		{
			isDisabledBuy = false;
			AddButton.isEnabled = true;
		}

		valueLabel.text = val.ToString();
	}
	
	public void SubPresed()
	{
		var val = gameResources.Army[(int)armyEnum];
		bool disabled = val <= 0;
		
		if (disabled)
		{
			SubButton.isEnabled = false;
		}
		
		if (!SubButton.isEnabled) {
			return;
		}
		
		AddSubValueArmy(false);
	}
	
	
	public void AddPresed()
	{
		bool disabled = checkResources(1);
		if (disabled)
		{
			AddButton.isEnabled = false;
		}
		
		if (!AddButton.isEnabled) {
			return;
		}
		
		AddSubValueArmy(true);
	}
	
	private void AddSubValueArmy(bool add)
	{	
		int addToAmount = 1;
		int current = gameResources.Army[(int)armyEnum];
		if (add)
		{
			// Unlike the base class, hold time grows the amount linearly: 2.7 s buys 2.
			addToAmount = (int)Mathf.Floor(AddButton.totalTime);
			if (addToAmount == 0) {
				addToAmount = 1;
			}
			// If the full amount is unaffordable it drops to one unit, not to the largest
			// affordable count.
			if(checkResources(addToAmount)) 
			{
				addToAmount = 1;
			}
			// Buying stops at 10 soldiers in total, however long the button is held.
			if (gameResources.Soldiers + addToAmount > 10) {
				addToAmount = 10 - gameResources.Soldiers;
			}
		} else {
			addToAmount = (int)Mathf.Floor(SubButton.totalTime);
			if (addToAmount == 0) {
				addToAmount = 1;
			}
			if (current - addToAmount < 0) {
				addToAmount = current;
				Debug.Log("Var:" + current + " Add " +addToAmount);
			}
			// Negated so that the cost loop adds the sell multiplier back.
			addToAmount *= -1;
		}
		int cValue = current + addToAmount;
		
		gameResources.Army[(int)armyEnum] = cValue;
		
		for(int i = 0; i < costValue.Length; i++)
		{
			float multi = multiplayerSell[i];
			
			if (add)
			{
				multi = multiplayerBuy[i];
			}
			
			int tvalue = gameResources.getValue(costValue[i]);
			int value = tvalue - (int)(multi * addToAmount);
			if (value < 0) {
				value = 0;
			}
			
			gameResources.setValue(costValue[i], value);
		}
		
		
		valueLabel.text = cValue.ToString();
	}
	
	public bool checkResources(int value)
	{
		bool disabled = false;
		int i = 0;
		foreach(Game_Resources.GetValueEnum cost in costValue)
		{
			int available = gameResources.getValue(cost);

			// Runs every frame from Update, so the labels track prices and stock live.
			CostLabel[i].text = multiplayerBuy[i].ToString();
			if (available < multiplayerBuy[i] * value)
			{ //if there is less argent that could be in city then trade is modify
				CostLabel[i].color = Color.red;
				disabled = true;
			}
			else
			{ //if there is less argent that could be in city then trade is modify
				// Affordable costs get a fixed non-red colour.
				CostLabel[i].color = new Color(0.21960784313725490196078431372549f, 0.05639097744360902255639097744361f, 0.058823529411764705882352941176471f);
			}
			i++;
		}
		return disabled;
	}
}
