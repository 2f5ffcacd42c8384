/*
 * Shows WonderProgress/WonderMax, clamped to 0..1, as a percentage and as two complementary bars.
 * BuildWonder forwards to Game_Resources.
 */
using UnityEngine;


public class WonderProgress : MonoBehaviour
{
	public UIProgressBar wonder_on;
	public UIProgressBar wonder_off;
	public UILabel wonderProgress;
	
	private Game_Resources gameResources;
	
	// Use this for initialization
	void Start () {
		gameResources = Game_Resources.FindGameResources();
	}
	
	// Update is called once per frame
	void Update () {
		float fraction = gameResources.WonderProgress /(float) gameResources.WonderMax;
		fraction = Mathf.Clamp(fraction,0,1);
		wonderProgress.text = (fraction*100.0f).ToString(".000");
		wonder_on.value = fraction;
		wonder_off.value = 1-fraction;
	}
	
	public void BuildWonder(){
		
		gameResources.BuildWonder();
		
	}
}
