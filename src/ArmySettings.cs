/*
 * Holds the shared enums for races, unit types, sides and facing, along with both armies' tile
 * objects and their facing directions.
 */
using UnityEngine;

public class ArmySettings : MonoBehaviour 
{
    public enum AnimDirection { BACK, FRONT };
    public enum Race { Egiptians, Gauls, Romans, MaxRace };
    public enum ArmyType { Soldier, Archer, Horseman, General, MaxArmyType }; 
    public enum Armyside { Neutral, Player, Enemy };

	public Race defaultRace; 
	public GameObject[] Army1, Army2; 
    public AnimDirection Army1Dir, Army2Dir;
}
