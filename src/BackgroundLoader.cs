/*
 * Chooses a battle background sprite from the enemy's race and scales it to fill the main camera's
 * view. Start reads the race from saved scene parameters, or else from the first occupied tile in
 * Army2, and then LoadBackground applies it. Update reloads the sprite whenever newBackground is
 * changed from outside.
 */
using UnityEngine;

public class BackgroundLoader : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	public Sprite gallBackground;
	public Sprite egyptBackground;
	public Sprite romeBackground;
	
	public BackgroundType newBackground;
	private BackgroundType currBackground;
	
	private Sprite[] sprites;

	public enum BackgroundType { Egypt, Gall, Rome }; 
	private ArmySettings.Race enemyRace;

	// Use this for initialization
	void Start () 
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		// The sprite order follows BackgroundType, so a BackgroundType value indexes this array
		// directly.
		sprites = new Sprite[] { egyptBackground, gallBackground, romeBackground };

		Game_Resources gameResources = Game_Resources.FindGameResources();

		if(gameResources)
		{
			enemyRace = gameResources.toWarSceneParams.backgroundRace;
		}
		else
		{
			ArmySettings armySettings = FindObjectOfType<ArmySettings>();
			foreach(GameObject elem in armySettings.Army2)
			{
				TileProperties tile = elem.GetComponent<TileProperties>();
				if(tile.unitOnTile != null)
				{
					enemyRace = tile.unitOnTile.GetComponent<Squad>().unitParams.raceType;
					break;
				}
			}
		}

		// Race and BackgroundType share their order, so Egiptians 0 maps to Egypt, Gauls 1 to Gall
		// and Romans 2 to Rome. If no Army2 tile is occupied, enemyRace keeps its default,
		// Egiptians.
		newBackground = (BackgroundType)enemyRace;

		LoadBackground(newBackground);
	}

	public void LoadBackground(BackgroundType bgType) 
	{
		if(currBackground != newBackground)
		{
			currBackground = newBackground;
		}

		spriteRenderer.sprite = sprites[(int)newBackground];

		float widthCam = Camera.main.aspect;
		// Scales by the orthographic size, so size 5 with aspect 1.5 gives a scale of 7.5 by 5.
		gameObject.transform.localScale = new Vector3(widthCam * Camera.main.orthographicSize, Camera.main.orthographicSize, 1);
	}

	void Update()
	{
		if(currBackground != newBackground)
		{
			currBackground = newBackground;
			LoadBackground(newBackground);
		}
	}
}
