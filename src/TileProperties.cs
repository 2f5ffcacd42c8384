using UnityEngine;

public class TileProperties : MonoBehaviour {
    public enum TileTypeIndex {
	    NONE,
	    GRASS,
	    SAND,
		NIEPRZEKRACZALNA,
		STONE,
		SNOW,
		WATER
    }
    public TileTypeIndex tileType;
	
	public int cost;
    
    public PathNode pathNode;
    
    public GameObject emptyArea;
    public GameObject canStepArea;
    public GameObject canAttackArea;
    public Texture area;

	////	pozycja tile na mapie
	public Vector2 tilePosition;
	public Vector3 tileSize;
    private GameObject unitOnTile_;
    public GameObject unitOnTile {
        get {
            return unitOnTile_;
        }
    }
    
    /// <summary>
    /// Also sets the pathfinding marker on the PathNode: 0 for a player squad, 1 for any other
    /// side, and -1 when the tile is empty. The object passed in must have a Squad component.
    /// </summary>
    public void setUnitOnTile(GameObject go) {

		unitOnTile_ = go;



		if(unitOnTile_ != null)
		{
			//dodawanie dla AI
			if(unitOnTile_.GetComponent<Squad>().isPlayer)
				pathNode.UnitOnTileId = 0;
			else
				pathNode.UnitOnTileId = 1;
		}
		else
		{
			pathNode.UnitOnTileId = -1;
		}

    }
	
	/// <summary>
	/// Placement highlight: green, a unit may go here; red, it may not; grey, the plain grid; empty, none.
	/// Shown on the area objects with the same tints setTilesEnabled uses.
	/// </summary>
	public enum TileType { empty, green, red, grey }

	public void SetTileType(TileType type)
	{
		emptyArea.GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, type == TileType.grey ? 0.25f : 0f);
		canStepArea.GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, type == TileType.green ? 0.5f : 0f);
		canAttackArea.GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, type == TileType.red ? 0.5f : 0f);
	}

	//zmienna deselected dla odznaczania gdy nie mozna podejsc lub zaatakowac

	public bool setTilesEnabled(bool show, bool deselected, bool isPlayer, Squad selectedSquad)
	{
		Color temp;
		Color transparent = new Color(1f,1f,1f,0f);
		Color almostTransparent = new Color(1f,1f,1f,0.25f);

		if(show)
		{
			//schowaj domyslną kratefke
			emptyArea.GetComponent<MeshRenderer>().material.color = transparent;

			if(unitOnTile_ != null)
			{
				//sprawdzamy czy przyjzaany squad jest graczem
				if(selectedSquad.isPlayer)
				{
					Squad unitOnTileSquad = unitOnTile_.GetComponent<Squad>();
					if(unitOnTile_.GetComponent<Squad>().isPlayer != isPlayer){

						if(selectedSquad.canAttackUnit(unitOnTileSquad))
						{
							
							if(!deselected)
							{
								temp = new Color(1f, 1f, 1f, 0.5f);
								//pokażemy mozliwy atak
								canAttackArea.GetComponent<MeshRenderer>().material.color = temp;
							}

							canStepArea.GetComponent<MeshRenderer>().material.color = transparent;
						}
						else
						{
							//ten squad nie atakuje gdy ma zero akcji
							canAttackArea.GetComponent<MeshRenderer>().material.color = transparent;
							
							
							// The enemy cannot be attacked from here, so a red tint marks it if
							// the tile is still reachable with one action fewer.
							if(selectedSquad.canMoveTo(this, selectedSquad.unitParams.ActionsLeft - 1))
							{
								//pokazuję niemozliwy atak bo squad idzie na pole z przyjacielem
								temp = new Color(1, 0, 0, 0.25f);
								canStepArea.GetComponent<MeshRenderer>().material.color = temp;
							}
							else
							{
								if(!deselected)
								{
									//pokazuję domyślna kratkę
									temp = almostTransparent;
									emptyArea.GetComponent<MeshRenderer>().material.color = temp;
								}	

								canStepArea.GetComponent<MeshRenderer>().material.color = transparent;
								
								
							}			
							
						}
					}
				}
			}
			else
			{
				//squad nie moze pójsc
				if(!selectedSquad.canMoveTo(this, selectedSquad.unitParams.ActionsLeft))
				{
					//nie schodzimy z deselected = true
					if(!deselected)
					{
						//pokazuję domyślna kratkę
						temp = almostTransparent;
						emptyArea.GetComponent<MeshRenderer>().material.color = temp;
					}
					canAttackArea.GetComponent<MeshRenderer>().material.color = transparent;
					canStepArea.GetComponent<MeshRenderer>().material.color = transparent;						
				}
				else
				{
						canAttackArea.GetComponent<MeshRenderer>().material.color = transparent;
						
						temp = new Color(1f, 1f, 1f, 0.5f);
						canStepArea.GetComponent<MeshRenderer>().material.color = temp;

				}
			}
			
			// An impassable tile reports false even after its overlay has been drawn.
			if(tileType != TileTypeIndex.NIEPRZEKRACZALNA) 
			{
				return show;
			}
		}
		else
		{
			emptyArea.GetComponent<MeshRenderer>().material.color = transparent;
			canStepArea.GetComponent<MeshRenderer>().material.color = transparent;
			canAttackArea.GetComponent<MeshRenderer>().material.color = transparent;


			return show;
		}

		
		
		return false;
	}
}
