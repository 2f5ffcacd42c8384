/*
 * On click, switches the optional toggle on and asks Game_Resources to compute the next turn,
 * looking it up again if needed.
 */
using UnityEngine;

public class EndTurn : MonoBehaviour {
	
	private Game_Resources gameresources;
	
	public UIToggle obj;
	
	void Awake (){
		gameresources = Game_Resources.FindGameResources();
	}
	
	void Start (){
		
	}
	
	
	void Update (){
	}
	
	
	public void onEndTurnClick(){
		if (gameresources == null) {
			gameresources = Game_Resources.FindGameResources ();
		}
		if (obj) {
			obj.value = true;
		}
		gameresources.NextTurnCalculate();	
	}
	public void onHelpClick(){
		
	}
	
}
