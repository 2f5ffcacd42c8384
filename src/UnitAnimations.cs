using UnityEngine;
using System.Collections;

/// <summary>
/// One soldier of a squad, or a racing horse. It keeps the label of the animation it shows: an attack
/// or a block goes back to idle after its time, a dead soldier leaves the squad after the die time,
/// and an archer attacking beyond close range fires an arrow. Times come from the squad's UnitParams.
/// </summary>
public class UnitAnimations : MonoBehaviour {
	/// <summary>
	/// Each action has a BACK and a FRONT label, in ArmySettings.AnimDirection order, so the label is
	/// the action's BACK label plus the direction.
	/// </summary>
	public enum Labels {
		IDLE_BACK,
		IDLE_FRONT,
		WALK_BACK,
		WALK_FRONT,
		ATTACK_BACK,
		ATTACK_FRONT,
		DEFFEND_BACK,
		DEFFEND_FRONT,
		DIE_BACK,
		DIE_FRONT
	}

	/// <summary>
	/// Index race + 3 x type, as ArmyLoader sets it.
	/// </summary>
	public enum UnitAnimNameEnum {
		EgiptiansWarrior,
		GaulsWarrior,
		RomansWarrior,
		EgiptiansArcher,
		GaulsArcher,
		RomansArcher,
		EgiptiansHorse,
		GaulsHorse,
		RomansHorse,
		EgiptiansGenerall,
		GaulsGenerall,
		RomansGenerall
	}

	public Labels currentLabel;
	public UnitAnimNameEnum unitAnimName;
	public Vector3 arrowAttackPosition;
	public bool archerInCloseRange;

	private ArmySettings.AnimDirection direction;
	// Counts the labels set, so a timer only brings back idle when nothing was played after it.
	private int played;

	/// <summary>
	/// Directions are the unit's tile minus the tile it turns to, as Squad passes them: a target
	/// below (dir.y > 0) is faced FRONT, one above BACK. A level or zero dir keeps the facing.
	/// </summary>
	private bool Play(Labels backLabel, Vector3 dir) {
		if(currentLabel >= Labels.DIE_BACK) {
			return false;
		}
		if(dir.y != 0) {
			direction = dir.y > 0 ? ArmySettings.AnimDirection.FRONT : ArmySettings.AnimDirection.BACK;
		}
		currentLabel = (Labels)((int)backLabel + (int)direction);
		played++;
		return true;
	}

	public void standToAnim(Vector3 dir) {
		Play(Labels.IDLE_BACK, dir);
	}

	/// <summary>
	/// A zero dir ends a walk only: Squad sends it over and over while standing, and it must not cut
	/// an attack, a block or a death short.
	/// </summary>
	public void walkToAnim(Vector3 dir) {
		if(dir != Vector3.zero) {
			Play(Labels.WALK_BACK, dir);
		}
		else if(currentLabel == Labels.WALK_BACK || currentLabel == Labels.WALK_FRONT) {
			Play(Labels.IDLE_BACK, dir);
		}
	}

	public void AttackAnim(Vector3 dir) {
		if(!Play(Labels.ATTACK_BACK, dir)) {
			return;
		}
		UnitParams unitParams = Params();
		if(unitParams.armyType == UnitParams.ArmyType.Archer && !archerInCloseRange) {
			ArrowScript arrow = new GameObject("Arrow").AddComponent<ArrowScript>();
			arrow.startPos = transform.position;
			arrow.endPos = arrowAttackPosition;
			// Set at once, as the squad may look before the arrow's Start runs.
			ArrowScript.isArrowFired = true;
		}
		StartCoroutine(BackToIdle(unitParams.AttackAnimTime));
	}

	public void DeffendAnim(Vector3 dir) {
		if(Play(Labels.DEFFEND_BACK, dir)) {
			StartCoroutine(BackToIdle(Params().BlockAnimTime));
		}
	}

	public void DieAnim(Vector3 dir) {
		if(Play(Labels.DIE_BACK, dir)) {
			StartCoroutine(Leave(Params().DieAnimTime));
		}
	}

	private IEnumerator BackToIdle(float time) {
		int label = played;
		yield return new WaitForSeconds(time);
		if(label == played) {
			Play(Labels.IDLE_BACK, Vector3.zero);
		}
	}

	/// <summary>
	/// Squad.Deffend builds its slot map again from the soldiers still there.
	/// </summary>
	private IEnumerator Leave(float time) {
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}

	/// <summary>
	/// The squad's UnitParams, on the soldier or on one of its parents.
	/// </summary>
	private UnitParams Params() {
		Transform t = transform;
		while(t.GetComponent<UnitParams>() == null) {
			t = t.parent;
		}
		return t.GetComponent<UnitParams>();
	}
}
