/*
 * Singleton holding the game's audio clips. Awake also copies the per-unit clips into static
 * arrays, so other code can pick a clip by unit-kind index without an instance. If a second copy
 * wakes, its GameObject is destroyed at once.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {

    public AudioClip armyPlace;
    public AudioClip armySelectArcher;
    public AudioClip armySelectKnight;
    public AudioClip armySelectHorseman;
    public AudioClip armySelectGeneral;

    public AudioClip archerFight;
    public AudioClip knightFight;
    public AudioClip horsemanFight;
    public AudioClip generaltFight;

    public AudioClip walkArcher;
    public AudioClip walkKnight;
    public AudioClip walkHorseman;
    public AudioClip walkGeneral;

    public AudioClip deffendArcher;
    public AudioClip deffendKnight;
    public AudioClip deffendHorseman;
    public AudioClip deffendGeneral;

    public AudioClip dieArcher;
    public AudioClip dieKnight;
    public AudioClip dieHorseman;
    public AudioClip dieGeneral;

    public AudioClip buttonClick;
    public AudioClip buttonClick2;

    public AudioClip background;
    public static AudioClip[] selectSounds;
    public static AudioClip[] fightSounds;
    public static AudioClip[] walkSounds;
    public static AudioClip[] deffendSounds;
    public static AudioClip[] dieSounds;

    public static Sounds Instance; // singleton

    void Awake() {
        if (Instance == null) {
            Instance = this;
        } else {
            DestroyImmediate(gameObject);
        }
        // All five arrays use the same order — archer, knight, horseman, general — so one index
        // from 0 to 3 picks the matching clip from any of them.
        selectSounds = new AudioClip[4] { armySelectArcher, armySelectKnight, armySelectHorseman, armySelectGeneral };
        fightSounds = new AudioClip[4] { archerFight, knightFight, horsemanFight, generaltFight };
        walkSounds = new AudioClip[4] { walkArcher, walkKnight, walkHorseman, walkGeneral };
        deffendSounds = new AudioClip[4] { deffendArcher, deffendKnight, deffendHorseman, deffendGeneral };
        dieSounds = new AudioClip[4] { dieArcher, dieKnight, dieHorseman, dieGeneral };
    }
}
