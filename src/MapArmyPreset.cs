/*
 * Stores an army preset for a map: a unit list, army and background races, a level, and spy and
 * bribe costs. copyValue copies the unit list and both races into another preset and leaves its
 * ID, level and costs unchanged.
 */
using UnityEngine;

public class MapArmyPreset : MonoBehaviour {

    public int PresetID;

    public ArmySettings.Race settingsForRace;
    public ArmySettings.ArmyType[] army;

    public class MapArmyParams
    {

        public MapArmyParams()
        {
            // Fixed at 20 slots, each starting as MaxArmyType.
            army = new ArmySettings.ArmyType[20];
            for (int i = 0; i < 20; i++)
            {
                army[i] = ArmySettings.ArmyType.MaxArmyType;
            }

        }
        public ArmySettings.ArmyType[] army;
        public ArmySettings.Race armyRace;
        public ArmySettings.Race backgroundRace;
    }


    public int armyLevel;

	public ArmySettings.Race armyRace = ArmySettings.Race.Romans;
    public ArmySettings.Race backgroundRace = ArmySettings.Race.Romans;


    public int spyCost = 10;
    public int bribeCost = 100;

	// Update is called once per frame
	void Update () {
	
	}

    public void copyValue(MapArmyPreset copyTo)
    {
        // Loops over this preset's length and writes into the target's existing array, so the
        // target's army must be at least as long or an index exception is thrown.
        for (int i = 0; i < army.Length; i++)
        {
            copyTo.army[i] = army[i];
        }
        copyTo.armyRace = armyRace;
        copyTo.backgroundRace = backgroundRace;
    }

    public void GenerateArmy()
    {
      
    }
    
}
