using UnityEngine;

/// <summary>
/// A squad's numbers, set on the unit prefab.
/// </summary>
public class UnitParams : MonoBehaviour {
	/// <summary>
	/// Same order as ArmySettings.ArmyType (Soldier, Archer, Horseman, General): the two are cast to
	/// each other and index the four-slot army arrays.
	/// </summary>
	public enum ArmyType {
		Warrior,
		Archer,
		Horse,
		Generall
	}
	public ArmyType armyType;
	public ArmySettings.Race raceType;

	public int attackRange;
	public int MaxActions;
	public int ActionsLeft;
	public int CurrentLive;

	public float HitChance;
	public float walkSpeed;
	public float AttackAnimTime;
	public float DieAnimTime;
	public float BlockAnimTime;
}
