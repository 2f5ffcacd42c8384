/*
 * Drives a buy/sell control for one resource in Game_Resources. Holding AddButton buys mainValue
 * and pays each costValue entry times its multiplayerBuy; holding SubButton sells and refunds
 * multiplayerSell per unit. costValue, multiplayerBuy and multiplayerSell are parallel arrays, so
 * they need matching lengths. Update polls the resources every frame to enable or disable both
 * buttons. AddPresed and SubPresed apply a change sized by hold time, and updateSliderValue then
 * refreshes the label and the progress bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CitySceneAddSubSlider : MonoBehaviour
{
	public string Name;
	
	/// <summary>
	/// Both flags track the state last written to a button: isDisabledBuy true means AddButton is
	/// off, while isDisabledSell true means SubButton is on. Writing only on a change keeps
	/// isEnabled from being set every frame.
	/// </summary>
	protected bool isDisabledBuy = false;
	
	protected bool isDisabledSell = false;

	protected Game_Resources gameResources;
	
	public Game_Resources.GetValueEnum mainValue;
	
	public Game_Resources.GetValueEnum[] costValue;
	
	public float[] multiplayerBuy;
	
	public float[] multiplayerSell;
	
	public UILabel valueLabel;
	public UILabel[] costLabel;

	private float time = 0;

	public Game_Resources.GetValueEnum TotalValueSlider;

	public UIContinousButton AddButton;
	public UIContinousButton SubButton;
	public TwoLineProgress slider;
	
	void Awake () {
		gameResources = Game_Resources.FindGameResources();
	}
	
	// Use this for initialization
	void Start ()
	{
		isDisabledBuy = false;
		isDisabledSell = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (!gameResources)
        {
            gameResources = Game_Resources.FindGameResources();
        }
        time += Time.deltaTime;
		// True when any cost cannot pay for one more unit.
		bool disabled = checkResources(1);

		var val = gameResources.getValue(mainValue);
		if(val <= 0 && isDisabledSell) {
			isDisabledSell = false;
			SubButton.isEnabled = false;
		}
        if (val > 0 && !isDisabledSell)
        {
            isDisabledSell = true;
            SubButton.isEnabled = true;
        }
        if (mainValue == Game_Resources.GetValueEnum.Gold)
        {
            // The gold cap grows with cities: BaseGoldLimit 100, GoldLimit 50 and 2 cities give
            // 200.
            if (val >= gameResources.BaseGoldLimit + (gameResources.GoldLimit * gameResources.Cities))
            {
                disabled = true;
            }
        }

        if (!isDisabledBuy && disabled)
		{
			Debug.Log("DISABLE BUTTON");
			isDisabledBuy = true;
			AddButton.isEnabled = false;
		}
		
		if (isDisabledBuy && !disabled)
		{
			isDisabledBuy = false;
			AddButton.isEnabled = true;
		}

        updateSliderValue(val);

    }

    public void AddPresed()
	{
		bool disabled = checkResources(1);
		if (disabled)
		{
			AddButton.isEnabled = false;
		}
		
		// Also returns when Update already disabled the button, for example at the gold cap.
		if (!AddButton.isEnabled) {
			return;
		}
		
		AddSubValue(true);
	}

    public void SubPresed()
	{
		var val = gameResources.getValue(mainValue);
		bool disabled = val <= 0;
		
		if (disabled)
		{
			SubButton.isEnabled = false;
		}
		
		if (!SubButton.isEnabled) {
			return;
		}
		
		AddSubValue(false);
	}

	private void AddSubValue(bool add)
	{	
		int addToAmount = 1;
		if (add)
		{
			// The amount grows with the square of hold time: 0.3 s gives floor(0.45) = 0, which is
			// raised to 1, and 2 s gives 20.
			addToAmount = (int)Mathf.Floor(5 * AddButton.totalTime * AddButton.totalTime);
			if (addToAmount == 0) {
				addToAmount = 1;
			}
			if(checkResources(addToAmount))
			{
				// getMaxResources returns how many units the first cost that falls short can pay for.
				addToAmount = getMaxResources(addToAmount);
			}
			// Gold stops at the cap at which Update disables the add button.
			int goldLimit = gameResources.BaseGoldLimit + (gameResources.GoldLimit * gameResources.Cities);
			if (mainValue == Game_Resources.GetValueEnum.Gold && gameResources.getValue(mainValue) + addToAmount > goldLimit) {
				addToAmount = goldLimit - gameResources.getValue(mainValue);
			}
		} else {
			addToAmount = (int)Mathf.Floor(5 * SubButton.totalTime * SubButton.totalTime);
			if (addToAmount == 0) {
				addToAmount = 1;
			}
			// Selling is clamped to what is held, so the value never drops below zero.
			if (gameResources.getValue(mainValue) - addToAmount < 0) {
				addToAmount = gameResources.getValue(mainValue);
				Debug.Log("Var:" + gameResources.getValue(mainValue)+ " Add " +addToAmount);
			}
			// Selling makes addToAmount negative, so the cost loop below adds multiplayerSell × amount
			// back.
			addToAmount *= -1;
		}
		int cValue = gameResources.getValue(mainValue) + addToAmount;
		
		gameResources.setValue(mainValue, cValue);
        

		for(int i = 0; i < costValue.Length; i++)
		{
			float multi = multiplayerSell[i];
			
			if (add)
			{
				multi = multiplayerBuy[i];
			}
			
			int tvalue = gameResources.getValue(costValue[i]);
			// Costs are floored at zero; buying 7 at multiplier 2 with 15 available leaves 1.
			int value = tvalue - (int)(multi * addToAmount);
			if (value < 0) {
				value = 0;
			}
			gameResources.setValue(costValue[i], value);
		}
		
		updateSliderValue(cValue);
	}
	
	/// <summary>
	/// Applies newValue directly at buy prices, with no affordability or cap check; a negative
	/// newValue refunds at buy prices.
	/// </summary>
	public void setSliderValue(int newValue)
	{
		int cValue = 0;
		if (gameResources)
		{
			cValue = gameResources.getValue(mainValue) + newValue;
	
			gameResources.setValue(mainValue, cValue);
	
			int i = 0;
			foreach (float multi in multiplayerBuy)
			{
				int tvalue = gameResources.getValue(costValue[i]);
				int value = tvalue - (int)(multi * newValue);
				if (value < 0) {
					value = 0;
				}
				gameResources.setValue(costValue[i], value);
				i++;
			}
		}
		updateSliderValue(cValue);
	}
	
	public void updateSliderValue(int value)
	{
		if (valueLabel) {
			valueLabel.text = value.ToString();
		}
		if (slider) {
            // When the bar totals the same resource, its maximum adds the first cost times its buy
            // multiplier, for example 10 + 20 × 2 = 50.
            if (TotalValueSlider == mainValue)
            {
                var fArgent = gameResources.getValue(costValue[0]);
                slider.updateProgressValue(value, (int)(gameResources.getValue(TotalValueSlider) + fArgent * multiplayerBuy[0]));

            }
            else
            {
                slider.updateProgressValue (value, gameResources.getValue (TotalValueSlider));
            }
		}
	}
	
	/// <summary>
	/// Returns true, meaning disabled, when any cost holds less than multiplayerBuy[i] × value.
	/// </summary>
	public bool checkResources(int value)
	{
		bool disabled = false;
		int i = 0;
		foreach(Game_Resources.GetValueEnum cost in costValue)
		{
			int available = gameResources.getValue(cost);
			if (available < multiplayerBuy[i] * value)
			{ //if there is less argent that could be in city then trade is modify
				disabled = true;
			}
			i++;
		}
		return disabled;
	}
	
	/// <summary>
	/// Uses &lt;=, so a cost exactly equal to the need also caps the amount. With 15 available,
	/// multiplier 2 and a request of 20, it returns (int)7.5 = 7. It returns value unchanged when
	/// no cost falls short.
	/// </summary>
	public int getMaxResources(int value)
	{
		int i = 0;
		foreach(Game_Resources.GetValueEnum cost in costValue)
		{
			int available = gameResources.getValue(cost);
			if (available <= multiplayerBuy[i] * value)
			{ //if there is less argent that could be in city then trade is modify
				return (int)(available / multiplayerBuy[i]);
			}
			i++;
		}
		return value;
	}
		
}
