/*
 * Scene-wide holder of HUD references: buttons, the summary menu, the stats box, labels, szarfa
 * and the confirm box. Other scripts reach them through Instance.
 */
using UnityEngine;

public class HUD_Control : MonoBehaviour {
	public GameObject btnEndTurn;
	public GameObject btnBack;
	public GameObject summaryMenu;
    public GameObject statsBox;
    public UILabel winTxt;
    public UILabel loseTxt;
    public Szarfa szarfa;
    public GameObject confirmBox;

    public static HUD_Control Instance;

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }
}
