using UnityEngine;

public class CloseScript : MonoBehaviour {

	public CloseScript() { // constructor
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable () {
		// While this menu is open, the back button closes it and the ad banner is hidden.
		HardwareButtonService.AddListener(closeMenu);
		AdsManager.Instance.ShowBanner(false);

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void closeMenu(){
		AdsManager.Instance.ShowBanner(true);
		// The listener is removed here so it does not pile up when the menu is enabled again.
		HardwareButtonService.RemoveListener(closeMenu);

		gameObject.SetActive(false);
	}
}
