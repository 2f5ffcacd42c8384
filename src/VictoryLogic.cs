/*
 * Fills the end-of-game screen once, in Start, from the Game_Resources object: the first entry of
 * ConqueredProvincesId picks the win or loss banner and sound, and the labels get the turn,
 * resources, battles, army and science values. Without Game_Resources nothing here is changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class VictoryLogic : MonoBehaviour {

    Game_Resources gameResources;

    // flaga zwycięstwa/porażki
    public GameObject WIN, LOST;
    // pola statystyczne
    public UILabel turn, difficult;
    public UILabel population, lands;
    public UILabel food, minerals, gold;
    public UILabel battleWon, battleLost;
    public UILabel soldier, archer, horseman;
    public UILabel scientists;
    public UILabel[] scienceLevel;
    public UILabel wonder;
    public AudioSource sound;
    public AudioClip win;
    public AudioClip lost;

    // Use this for initialization
    void Start() {

        gameResources = Game_Resources.FindGameResources();
        bool won = false;

        if (gameResources) {
            if (gameResources.ConqueredProvincesId[0]) {
                won = true;
                WIN.SetActive(true);
                LOST.SetActive(false);
                sound.clip = win;
            } else {
                WIN.SetActive(false);
                LOST.SetActive(true);
                sound.clip = lost;
            }
            sound.Play();
            turn.text = gameResources.TurnNumber.ToString();
            difficult.text = gameResources.difficult.ToString();

            // Only a won game on Ranking difficulty is posted to the leaderboard.
            if (gameResources.difficult == Game_Resources.Diffucult.Ranking && won) {
                gameResources.PostLeaderBord();
            }

            lands.text = gameResources.Cities.ToString();
            population.text = gameResources.Population.ToString();
            food.text = gameResources.Food.ToString();
            minerals.text = gameResources.Minerals.ToString();
            gold.text = gameResources.Gold.ToString();
            battleWon.text = gameResources.BattleWinLost[0].ToString();
            battleLost.text = gameResources.BattleWinLost[1].ToString();
            // Army slots 0 to 2 go to the soldier, archer and horseman labels; any later slot
            // isn't shown.
            soldier.text = gameResources.Army[0].ToString();
            archer.text = gameResources.Army[1].ToString();
            horseman.text = gameResources.Army[2].ToString();
            scientists.text = gameResources.Scientists.ToString();
            // scienceLevel needs at least MaxSience labels; levels are floored, so 2.7 shows 2.
            for (int i = 0; i < (int)Game_Resources.ScienceEnum.MaxSience; i++) {
                scienceLevel[i].text = Mathf.FloorToInt(gameResources.ScienceLevel[i]).ToString();
            }
            // Progress as a share of WonderMax, clamped to 0 to 100 percent (in long, so a large progress can't overflow).
            wonder.text = (Mathf.Clamp(gameResources.WonderProgress, 0, gameResources.WonderMax) * 100L / gameResources.WonderMax).ToString() + " %";
        }
    }
}
