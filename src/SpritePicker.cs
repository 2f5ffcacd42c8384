/*
 * Holds the sprite list that PickerElement indexes by army type plus four per race.
 */
using UnityEngine;

public class SpritePicker : MonoBehaviour {

    public Sprite[] sprites;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
