/*
 * Unit-picker entry. Awake finds its count label and portrait by child name. Start resolves the
 * player's race from Game_Resources, or from ArmyLoader if that is absent. Update redraws the
 * portrait whenever armyType changes. A dark overlay follows the toggle.
 */
using UnityEngine;

public class PickerElement : MonoBehaviour{


	private UILabel unitsLeftLabel;
    public ArmySettings.ArmyType armyType;
    [HideInInspector]
    public ArmySettings.Race armyRace;
    [HideInInspector]
    public UI2DSprite ui_sprite;
    private SpritePicker spritePicker;
    public GameObject darkVersion;
    public UI2DSprite darkPortrait;
    /// <summary>
    /// MaxArmyType never equals a set armyType here, so the first Update always draws a portrait.
    /// </summary>
    private ArmySettings.ArmyType oldArmyType = ArmySettings.ArmyType.MaxArmyType;

    private int _unitsLeft;
	[HideInInspector]
	public UIToggle toggle;
    [HideInInspector]
    public UI2DSprite background;

    public int unitsLeft{
        get { return _unitsLeft; }
        set {
            _unitsLeft = value;
            unitsLeftLabel.text = _unitsLeft.ToString();
        }
    }

    /// <summary>
    /// Children are matched by exact name. The "Frame" child's first child holds the portrait, and
    /// "Frame" itself holds the background.
    /// </summary>
    void Awake(){
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            switch (child.name) {
                case "label_value":
                    unitsLeftLabel = child.GetComponent<UILabel>();
                    break;
                case "Frame":
                    ui_sprite = child.transform.GetChild(0).GetComponent<UI2DSprite>();
                    ui_sprite.material.SetFloat("_ColorRange", 0.0f);
                    background = child.GetComponent<UI2DSprite>();
                    background.material.SetFloat("_ColorRange", 0.0f);
					break;

            }
        }
		toggle = GetComponent<UIToggle>();
    }

    void Start() {
        spritePicker = GetComponentInChildren<SpritePicker>();
        Game_Resources resO = Game_Resources.FindGameResources();
        if (resO) {
            armyRace = resO.playerRace;
        }else{
            ArmyLoader aL = FindObjectOfType<ArmyLoader>();
            armyRace = aL.army1Race;
        }
        OnToggleChange();
    }
    void Update(){
        if (oldArmyType != armyType) {
            oldArmyType = armyType;
            SetPortrait(armyType, armyRace);
        } 
    }

	public void SetPortrait(ArmySettings.ArmyType armyType, ArmySettings.Race raceType){
        // Sprites are grouped four per race. Example: armyType 2 with race 1 picks sprites[6].
        int index = (int)armyType + 4*(int)raceType;
        ui_sprite.sprite2D = spritePicker.sprites[index];
        darkPortrait.sprite2D = spritePicker.sprites[index];
    }

    /// <summary>
    /// The overlay appears when the toggle is off. It is hidden only when the toggle is on and
    /// units remain, so on with zero units leaves it as it was.
    /// </summary>
    public void OnToggleChange() {
        if (!toggle.value) {
            darkVersion.SetActive(true);
        }else if(toggle.value && unitsLeft > 0){
            darkVersion.SetActive(false);
        }
    }
}
