/*
 * Mirrors one Game_Resources value into a UILabel. It rebuilds the text only when the value
 * changes, choosing the sign, colour tag and pre/post text from the inspector flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class CitySceneFillLabel : MonoBehaviour
{
	private UILabel label;
	private Game_Resources gameResources;
	
	public bool showNegative;
	public bool hideSign;
	public bool color;
	public string pre_text;
	public string post_text;

	public bool colorIfChange;

	/// <summary>
	/// Starts far below normal values so the first frame always renders.
	/// </summary>
	private int lastValue = -9999999;
	public Game_Resources.GetValueEnum value;
	
	// Use this for initialization
	void Start ()
	{
		gameResources = Game_Resources.FindGameResources();
		
		label = gameObject.GetComponent<UILabel> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		ChangeValue();
	}
		
	
	
	public void ChangeValue()
	{			
		if (!gameResources) {
			gameResources = Game_Resources.FindGameResources();
		} else {
			int val = gameResources.getValue(value);		
			if (lastValue != val) {
	            int change = 0;

	            if( lastValue > val )
	                change = -1;
	            else if( lastValue < val )
	                change = 1;

	            lastValue = val;

	            // The colour tag is added only on a drop, and no sign is added.
	            if( colorIfChange ) {
	                label.text = (change < 0 ? "[DC143C]" : string.Empty) + pre_text + val.ToString() + post_text;
	            }
	            else if(val < 0 || (showNegative && val > 0)) {
					// With showNegative a positive 5 reads "-5"; a negative value keeps its own
					// minus.
					label.text = (color ? "[990000]" : string.Empty) + pre_text + ((showNegative && val >= 0 && !hideSign)? "-" : string.Empty) + val.ToString() + post_text;
				} else {
					// Covers zero and, without showNegative, positive values; with color set and
					// hideSign clear, 7 reads "+7".
					label.text = (color ? "[009900]" : string.Empty) + pre_text + ((val > 0 && color && !hideSign)? "+" : string.Empty) + val.ToString() + post_text;
				}
			}
		}
	}
}
