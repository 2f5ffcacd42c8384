using UnityEngine;

public class GamblingFixLayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Overrides the layer set in the editor when the object starts.
		gameObject.layer = 4;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
