/*
 * Portrait sprite setter for the UI. It picks a name from CustomRaceSprite.portraitNames by army
 * type and race, and skips work when neither has changed since the last sprite was set.
 */
using UnityEngine;

public class Portraits : MonoBehaviour {

    public CustomRaceSprite.PortraitType oldPortraitType;
    public UnitParams.ArmyType oldArmyType;
    public ArmySettings.Race oldRaceType;
    public string currentImgName;

    [HideInInspector]
    public UISprite ui_sprite;

	void Start () {
        ui_sprite = GetComponent<UISprite>();
        // The sprite stays blank until the first SetPortrait call.
        if(currentImgName == null)
            ui_sprite.spriteName = "";
    }

   

    public void SetPortrait(UnitParams.ArmyType armyType, ArmySettings.Race raceType) {
        // The first call always sets a sprite, even with the starting values.
        if(string.IsNullOrEmpty(currentImgName) || oldArmyType != armyType || oldRaceType != raceType){
            oldArmyType = armyType;
            oldRaceType = raceType;
            // Names are grouped four per race. Example: armyType 1 with race 2 picks index 9.
            int index = (int)armyType + 4 * (int)raceType;
            currentImgName = CustomRaceSprite.portraitNames[index];
            ui_sprite.spriteName = currentImgName;
        }   
    }
}
