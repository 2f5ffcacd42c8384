using UnityEngine;
using UnityEngine.SceneManagement;

public class CitySceneBack : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The device back button returns to the map.
        HardwareButtonService.AddListener(backClickCityScene);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void backClickCityScene()
	{
		Debug.Log("CapitolButton");
        SceneManager.LoadScene("MapScene");
    }	
}
