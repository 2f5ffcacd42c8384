using UnityEngine;

/// <summary>
/// Covers the screen while a purchase is in progress.
/// </summary>
public class WaitingScreen : MonoBehaviourSingleton<WaitingScreen> {

	public void OnShow(bool open) {
		gameObject.SetActive(open);
	}
}
