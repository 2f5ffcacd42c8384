/*
 * Heart icon that shows one of two sprite names from lifeNames, indexed by LifeType. SetLife swaps
 * the sprite only when the type actually changes.
 */
using UnityEngine;

public class Lives : MonoBehaviour {

    public enum LifeType {
        empty,
        full,        
    }

    [HideInInspector]
    public UISprite ui_sprite;

    public string[] lifeNames = { "empty_heart", "full_life" };

    private LifeType oldLifeType;

    /// <summary>
    /// oldLifeType starts at its default, empty, so a heart begins with lifeNames[0].
    /// </summary>
    void Start () {
        ui_sprite = GetComponent<UISprite>();
        ui_sprite.spriteName = lifeNames[(int)oldLifeType];
    }
	
	public void SetLife(LifeType lifeType){
        if(oldLifeType!=lifeType){
            oldLifeType = lifeType;
            ui_sprite.spriteName = lifeNames[(int)oldLifeType];
        }
    }
}
