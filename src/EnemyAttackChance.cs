using UnityEngine;

/// <summary>
/// Map label (tagged "AttackLabel") showing the chance of an enemy attack, in percent.
/// </summary>
public class EnemyAttackChance : MonoBehaviour {

	private void OnEnable() {
		ChangeValue();
	}

	public void ChangeValue() {
		Game_Resources gameResources = Game_Resources.FindGameResources();
		if(gameResources) {
			GetComponent<UILabel>().text = (int)(gameResources.EnemyRideChance() * 100 + 0.5f) + "%";
		}
	}
}
