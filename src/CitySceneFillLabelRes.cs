/*
 * Keeps a label showing one Game_Resources value, colored by comparison with a second value.
 * Update calls ChangeValue every frame, but the label is rebuilt only when either value has
 * changed since the last rebuild. If no Game_Resources was found, the lookup is retried instead.
 */
using UnityEngine;

public class CitySceneFillLabelRes : MonoBehaviour {

	private UILabel label;
	private Game_Resources gameResources;

	public bool showNegativeSign;
	public bool invertTest;
	public bool showPositiveSign;
	

	public bool color;
	public Color colorGood;
	public Color colorBad;
	
	public string pre_text;
	public string post_text;
	
	public Game_Resources.GetValueEnum value;
	public Game_Resources.GetValueEnum totalVal;
	/// <summary>
	/// The sentinel makes the first successful read differ from the cache, so the label is written
	/// at least once.
	/// </summary>
	private int lastValue = -9999999;
	private int lastSubValue = -9999999;
	//! Called after the script is loaded.
	void Start() {
		 gameResources = Game_Resources.FindGameResources ();
		 label = gameObject.GetComponent<UILabel> ();
	}
	
	//! Called every frame.
	void Update() {
		ChangeValue();
	}
	
	public void ChangeValue() {
		if (gameResources) {
			int val = gameResources.getValue (value);
			int subVal = gameResources.getValue (totalVal);

			if (lastValue != val || lastSubValue != subVal) {	
				lastValue = val;
				lastSubValue = subVal;
				// A value equal to the total counts as good. For example, 12 against 10 is bad
				// unless invertTest is set, and with showPositiveSign it reads "+12".
				if ((val > subVal && !invertTest) || (invertTest && val < subVal)) {
					label.color = colorBad;
					label.text = pre_text + (showNegativeSign ? "-" : string.Empty) + (showPositiveSign ? "+" : string.Empty) +  val.ToString () + post_text;
				} else {
					label.color = colorGood;
					label.text = pre_text + (showNegativeSign ? "-" : string.Empty) + (showPositiveSign ? "+" : string.Empty) +  val.ToString () + post_text;
				}
			}
		} else {
			gameResources = Game_Resources.FindGameResources ();
		}
	}
}
