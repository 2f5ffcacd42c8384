/*
 * Turns a capital into either the player's conquered home province or an ordinary enemy province,
 * depending on whether its race matches the player's.
 */
using UnityEngine;

public class MapElementCapitol : MapElement

{
    public GameObject lightMap;
    public CustomRaceSprite conqueredCustomRaceSprite;
    public UIButton capitolButton;

    public string spriteFigureName;

    /// <summary>
    /// Runs in place of MapElement's Awake. A foreign capital gets ElementId 50 plus its race
    /// value, so race value 2 gives 52.
    /// </summary>
    private void Awake()
    {
        gameResources = Game_Resources.FindGameResources();

        if (gameResources)
        {
            if (gameResources.playerRace != race)
            {
                lightMap.SetActive(false);
                conqueredCustomRaceSprite.manualSet = false;
                conqueredCustomRaceSprite.changeSprite();
                ElementId = 50 + (int)race;
                isCapitol = false;
                capitolButton.isEnabled = false;
            }
            else
            {
                customFlag.spriteNameRace[(int)gameResources.playerRace] = spriteFigureName;
                conquered = true;
                isCapitol = true;
                ElementId = 0;
                conqueredCustomRaceSprite.manualSet = true;
            }
        }

        if (!isCapitol)
            FixSameRace();
    }

    void Start()
    {
        // Start runs after every Awake in the scene, so neighbours' conquered flags are already
        // set here.
        UpdateProvinceSprites();
        if (gameResources.playerRace == race)
        {
            // The player's capital is shown larger; UpdateProvinceSprites keeps this scale when a
            // neighbour refreshes it.
            conqueredSprite.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
    }

    void Update()
    {
    }
}
