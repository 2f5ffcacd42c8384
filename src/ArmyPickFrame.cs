/*
 * Runs the pre-battle deployment screen, where the player clicks the first army's highlighted
 * tiles to place units or take them back. The units come from per-type counts shown on picker
 * elements. Start clears those tiles, puts the general on generalTile, marks the other tiles green
 * on the clickable layer, and loads the counts from saved resources or from the loader's army.
 * Update raycasts on each left-button release, places or removes a unit through ArmyLoader, moves
 * the selection on when a type runs out, and shows the start button once every count is zero.
 * Starting the battle destroys the frame, and OnDestroy gives the HUD and the battle flag back.
 */
using UnityEngine;

public class ArmyPickFrame : MonoBehaviour 
{
	[System.NonSerialized]
	private GameSettings game;
	[System.NonSerialized]
	private Game_Resources gameResources;
	[System.NonSerialized]
	private ArmyLoader armyLoader;
	[System.NonSerialized]
	private ArmySettings armySettings;

	private TileProperties[] possibleTiles;
	private int[] playerArmy;

	public PickerElement[] pickerElements;
	public TileProperties generalTile;
	
	public Color tileColor = new Color (1,1,1,1);
	/// <summary>
	/// Layer index 9. Update turns it into a bitmask with 1 &lt;&lt; playerTilesMask, so only tiles
	/// on this layer answer clicks.
	/// </summary>
	public static int playerTilesMask = 9;
	public GameObject btnStart;

	public static ArmyPickFrame Instance;

	/// <summary>
	/// True when no picker has units left, and also true when pickerElements is empty. Update uses
	/// it to show or hide the start button.
	/// </summary>
	public bool isEmpty
	{ 
		get 
		{
			foreach(PickerElement element in pickerElements)
			{
				if(element.unitsLeft > 0)
					return false;
			}
			return true;
		}
	}

    void Awake() 
    {
        // The first frame to wake becomes the shared Instance, and later ones leave it as it is.
        if (Instance == null)
        {
            Instance = this;
        }
    }
	
	void Start()
	{
		game = GameSettings.Instance;
		GameSettings.inBattle = false;

		gameResources = Game_Resources.FindGameResources();
		armySettings = FindObjectOfType<ArmySettings>();
		// Each Army1 object is expected to carry a TileProperties, and possibleTiles keeps them in
		// the same order.
		possibleTiles = new TileProperties[armySettings.Army1.Length];
		armyLoader = FindObjectOfType<ArmyLoader>();

        for (int i = 0; i < possibleTiles.Length; i++)
        {
            possibleTiles[i] = armySettings.Army1[i].GetComponent<TileProperties>();
        }
      
		HUD_Control.Instance.statsBox.SetActive(false);
		HUD_Control.Instance.btnEndTurn.SetActive(false);

		foreach(TileProperties tile in possibleTiles)
		{
			tile.setUnitOnTile(null);
			if(tile == generalTile)
			{
				armyLoader.createUnitAtTile(ArmySettings.ArmyType.General, tile, pickerElements[0].armyRace, ArmySettings.Armyside.Player, false, false);
			}
			else
			{
				tile.SetTileType(TileProperties.TileType.green);
				tile.gameObject.layer = playerTilesMask;
			}
		}

		// Saved resources give the counts directly. Otherwise each of the four ArmyType slots
		// (Soldier 0 to General 3) counts the loader's army1 units of that type, so two archers
		// set playerArmy[1] to 2.
		if(gameResources)
        {  
            playerArmy = gameResources.Army;
        }
        else
		{
			playerArmy = new int[4];
			
			for(int i = 0; i < playerArmy.Length; i++)
			{
				playerArmy[i] = 0;
				foreach(GameObject unit in armyLoader.army1)
				{
					Squad cmp = unit.GetComponent<Squad>();
					if ((int)cmp.unitParams.armyType == i)
					{
						playerArmy[i]++;
					}
				}
			}
		}

		// Counts line up by index, so picker i is expected to stand for ArmyType i. The removal
		// path in Update matches pickers by armyType instead.
		for(int i = 0; i < pickerElements.Length; i++)
		{
			PickerElement cmp = pickerElements[i];
			cmp.unitsLeft = playerArmy[i];
			cmp.OnToggleChange();
		}

		// Selects the first picker that still has units. If every count is zero, no picker is
		// selected.
		for(int i = 0; i < pickerElements.Length; i++)
		{
			PickerElement cmp = pickerElements[i];

			if(cmp.unitsLeft > 0)
			{
				cmp.toggle.value = true;
				break;
			}
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonUp (0)) {
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Vector2 mousePos2D = new Vector2 (mousePos.x, mousePos.y);
			
			// A zero-length direction makes the raycast a point test at the clicked position.
			RaycastHit2D hit = Physics2D.Raycast (mousePos2D, Vector2.zero, 100f, 1 << playerTilesMask);

			if (hit) {
				TileProperties tile = hit.collider.GetComponent<TileProperties> ();
				PickerElement currentPicker = null;
				int idx = 0;
				// The first picker whose toggle is on gives the current type, and idx records its
				// position for the advance below.
				for(int i = 0; i < pickerElements.Length; i++)
				{
					if (pickerElements [i].toggle.value) {
						currentPicker = pickerElements [i];
						idx = i;
						break;
					} 
				}

				// No toggle is on when every count started at zero: there is nothing to place.
				if(currentPicker == null) return;

				// Clicking a free tile places one unit of the current type. Clicking an occupied
				// tile removes its unit, whatever the current type, and credits the picker whose
				// armyType matches that unit.
				if(tile.unitOnTile == null && currentPicker.unitsLeft > 0)
				{
					tile.SetTileType(TileProperties.TileType.empty);
					LoadPlayerSquad(currentPicker, tile);
					currentPicker.unitsLeft--;
					NGUITools.PlaySound(Sounds.Instance.armyPlace);		     
				}
				else if(tile.unitOnTile != null)
				{
					tile.SetTileType(TileProperties.TileType.green);

					foreach(PickerElement element in pickerElements)
					{
						if((int)element.armyType == (int)tile.unitOnTile.GetComponent<Squad>().unitParams.armyType)
						{
							element.unitsLeft++;
							break;
						}
					}

					UnloadPlayerSquad(tile);
					NGUITools.PlaySound(Sounds.Instance.armyPlace);		  
				}
				
				// When the current type runs out it is greyed and the selection wraps to the next
				// index. With three pickers, idx 2 moves to 0.
				if(currentPicker.unitsLeft <= 0)
				{
					currentPicker.darkVersion.SetActive(true);

					if(!isEmpty)
					{
						idx = (idx + 1) % pickerElements.Length;
						currentPicker = pickerElements[idx]; 
						currentPicker.toggle.value = true;
					}
				}
				else
				{
					currentPicker.darkVersion.SetActive(false);
				}
			}
		}

		// The start button shows only once every unit has been placed.
		if(isEmpty) 
		{
			if(!btnStart.activeSelf)
				btnStart.SetActive(true);
		}
		else
		{
			if(btnStart.activeSelf)
				btnStart.SetActive(false);
		}
	}

	public void SetClickableLayer()
	{
        // Returns early when called before Start has filled possibleTiles.
        if (possibleTiles == null)
            return;
		foreach(TileProperties tile in possibleTiles)
		{
			// The general's tile stays off the clickable layer, as Start leaves it.
			if(tile != generalTile)
				tile.gameObject.layer = playerTilesMask;
		}
	}
	
	public void SetUnClickableLayer()
	{
		// Moves every tile, the general's included, to Ignore Raycast so clicks pass through them
		// until SetClickableLayer restores the layer.
		foreach(TileProperties tile in possibleTiles)
		{
			tile.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		}
	}

	public void OnClickStart()
	{

		BG_Sound backgroundSound = FindObjectOfType<BG_Sound>();
		backgroundSound.ChangeSoundWar();

		GameSettings.Instance.showTurnInfo = true;
		GameSettings.lockMove = false;

		Szarfa szarfa = HUD_Control.Instance.szarfa;
		szarfa.SetPlayer();
        szarfa.ShowAndHideAnim(szarfa.lifeTime);

		// Destroying the frame runs OnDisable and OnDestroy, which both set GameSettings.inBattle
		// back to true.
		Destroy(this.gameObject);
	}

	private void LoadPlayerSquad(PickerElement picker, TileProperties tile)
	{
		armyLoader.createUnitAtTile(picker.armyType, tile, picker.armyRace, ArmySettings.Armyside.Player, false, true);
	}

	private void UnloadPlayerSquad(TileProperties tile)
	{
		armyLoader.removeUnitAtTile(tile, true);
	}

	/// <summary>
	/// inBattle stays false while the frame is active. CameraZoom.Update checks this flag, so touch
	/// panning and zooming wait until deployment ends.
	/// </summary>
	private void OnEnable()
	{
		GameSettings.inBattle = false;
	}
	
	private void OnDisable()
	{
		GameSettings.inBattle = true;
	}

	private void OnDestroy()
	{
		HUD_Control.Instance.statsBox.SetActive(true);
		HUD_Control.Instance.btnEndTurn.SetActive(true);

		game.ClearTiles();

		game = null;
		gameResources = null;
		armyLoader = null;
		armySettings = null;

		GameSettings.inBattle = true;
		// The start button is destroyed along with the frame.
		Destroy(btnStart);
	}
}
