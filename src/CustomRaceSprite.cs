/*
 * Sets this object's UISprite name. When spriteNameRace has entries, the name is picked by race;
 * otherwise it comes from portraitNames by portraitType. In auto mode the race comes from the
 * player's race, and Update reapplies it if spriteRace changes. The manual setters switch auto
 * mode off.
 */
using UnityEngine;

public class CustomRaceSprite : MonoBehaviour {

	public ArmySettings.Race spriteRace;
	public string[] spriteNameRace;
	
	public bool manualSet;
	
	private UISprite sprite;
 	private ArmySettings.Race oldSpriteRace;
	

	public PortraitType portraitType;
	
	/// <summary>
	/// Indexed by PortraitType, so both must keep the same order and count.
	/// </summary>
	public static string[] portraitNames = new string[]{"egypt_warior","egypt_archers","egypt_horseman","egypt_general","gall_warior","gall_archer","gal_horseman","general_1","rome_warrior","rome_archer","rome_horseman", "rome_general"};
	public enum PortraitType{
		egypt_warrior,
		egypt_archer,
		egypt_horseman,
		egypt_general,
		gall_warior,
		gall_archer,
		gall_horseman,
		gall_general,
		rome_warrior,
		rome_archer,
		rome_horseman,
		rome_general
	}
	
	// Use this for initialization
	void Awake () {
	}
	
	
	void Start () {
		if (!manualSet) {
			spriteRace = Game_Resources.Instance.playerRace;
			changeSprite();
			}
	}
	
	public void SetPortraitAuto() {
		manualSet = false;
		spriteRace = Game_Resources.Instance.playerRace;
		changeSprite();
	}
	
	public void changePortraitType(PortraitType type){
		manualSet = true;
		portraitType = type;
		changeSprite();
	}
		

	
	public void changeSprite(){
		oldSpriteRace = spriteRace;
		// The UISprite is fetched on every call, so changeSprite also works when called before
		// Start, as Gambling does.
		sprite = gameObject.GetComponent<UISprite>();
		if (spriteNameRace != null && spriteNameRace.Length >0) {
			sprite.spriteName = spriteNameRace[(int)spriteRace];
		} else {
			sprite.spriteName = portraitNames[(int)portraitType];
		}
	}
	
	public void updateSpriteManual(ArmySettings.Race newRace){
		manualSet = true;
		spriteRace = newRace;
		changeSprite();
	}
	
	// Update is called once per frame
	void Update () {
		// Only the spriteRace field is compared here; playerRace is not reread.
		if (oldSpriteRace != spriteRace && !manualSet) {
			changeSprite();
		}
	}
}
