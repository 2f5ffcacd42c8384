using UnityEngine;

/// <summary>
/// The battle stats box: the portrait of the selected squad and a heart for each of its lives.
/// </summary>
public class StatsBoxManager : MonoBehaviour {
	public static StatsBoxManager Instance;

	public Squad unitSelected;

	private Portraits portrait;
	private Lives[] lives;

	void Awake() {
		Instance = this;
	}

	void Start() {
		portrait = GetComponentInChildren<Portraits>();
		lives = GetComponentsInChildren<Lives>();
	}

	/// <summary>
	/// Redrawn every frame, as lives are lost while the squad stays selected. With nothing selected
	/// every heart is empty.
	/// </summary>
	void Update() {
		int live = 0;
		if(unitSelected != null) {
			live = unitSelected.unitParams.CurrentLive;
			portrait.SetPortrait(unitSelected.unitParams.armyType, unitSelected.unitParams.raceType);
		}
		for(int i = 0; i < lives.Length; i++) {
			lives[i].SetLife(i < live ? Lives.LifeType.full : Lives.LifeType.empty);
		}
	}
}
