using UnityEngine;
using System.Collections;

/// <summary>
/// The turn banner: shows whose turn begins. isShown stays true until the banner is hidden, and
/// GameSettings waits on it before the AI moves.
/// </summary>
public class Szarfa : MonoBehaviour {
	public GameObject playerBanner;
	public GameObject enemyBanner;
	public bool isShown;
	public float lifeTime = 2f;

	private bool enemy;
	// Counts shows and hides, so a hide planned by an older show does not cut a newer one short.
	private int shows;

	public void SetPlayer() {
		enemy = false;
	}

	public void SetEnemy() {
		enemy = true;
	}

	public void ShowAnim() {
		shows++;
		isShown = true;
		playerBanner.SetActive(!enemy);
		enemyBanner.SetActive(enemy);
	}

	public void HideAnim() {
		Hide();
	}

	public void Hide() {
		shows++;
		isShown = false;
		playerBanner.SetActive(false);
		enemyBanner.SetActive(false);
	}

	public void ShowAndHideAnim(float time) {
		ShowAnim();
		StartCoroutine(HideAfter(time, shows));
	}

	private IEnumerator HideAfter(float time, int show) {
		yield return new WaitForSeconds(time);
		if(show == shows) {
			Hide();
		}
	}
}
