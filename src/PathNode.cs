/*
 * Graph node for the pathfinding code, held as a MonoBehaviour on a tile or a spawned cube.
 * Position and Invalid read a TileProperties on the same object when one exists, so tile nodes use
 * the tile's logical position and are blocked while a unit stands on them. CreateGrid builds a
 * standalone grid of cube nodes, optionally with random holes, and links each node to up to eight
 * neighbours.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathNode : MonoBehaviour, IPathNode<PathNode>
{
	public bool Invalid {
		get {
			var tile = gameObject.GetComponent<TileProperties>();
            // With a tile, an occupied tile means blocked; without one, Unity's overloaded null
            // check marks a destroyed node invalid.
            if (tile)
				return tile.unitOnTile != null;
			else
				return this == null;
		}
	}
	
	public List<PathNode> connections;
	public List<PathNode> Connections {
		get {
			return connections;
		}
	}
	
	public bool Equals (PathNode other)
	{
		// Two nodes match by position, using Vector3's tolerant equality.
		return Position == other.Position;
	}
	
	public Vector3 Position {
		get {
			var tile = gameObject.GetComponent<TileProperties>();
            if (tile)
				return tile.tilePosition;
			else
				return transform.position;
		}
	}

	public void Update ()
	{
		
	}
	
	public void Awake()
	{
		// Keeps the serialized list and creates one only when none exists.
		if (connections == null) {
			connections = new List<PathNode>();
		}
	}
	/// <summary>
	/// A counter used only to make spawned names unique.
	/// </summary>
	public static int pnIndex = 0;

	public TileProperties tile;
	/// <summary>
	/// Who stands on the tile, written by TileProperties.setUnitOnTile: 0 player, 1 other side, -1 none.
	/// </summary>
	public int UnitOnTileId = -1;
	
	void Start()
	{
		tile = GetComponent<TileProperties>();
	}
	
	// inPosition -wordlposition.
	static public PathNode Spawn(Vector3 inPosition)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		
		go.name = "pn_" + pnIndex;
		go.transform.position = inPosition;
		
		++pnIndex;
		PathNode node = go.AddComponent<PathNode>();
		
		return node;
	}
	//general console quality hardcoded random grid;
	public static List<PathNode> CreateGrid(Vector3 center, Vector3 spacing, int[] dim, float randomSpace)
	{

		GameObject go = new GameObject("grid");
		// A fixed seed makes the random holes repeat on every call.
		Random.seed = 1337;
		
		int columns = dim[0];
		int rows = dim[1];
		
		float playareaWidth = spacing.x * columns;
		float playareahight = spacing.z * rows;
		
		float startPosX = center.x - (playareaWidth / 2f) + spacing.x / 2f;
		float startPosZ = center.z - (playareahight / 2f) + spacing.z / 2f;
	
		var list = new List<PathNode>();
		for (int i = 0; i < columns; i++) 
		{
			float posX = i * spacing.x + startPosX;

			for (int j = 0; j < rows; j++) 
			{
				// A hole stays in the list as null, so every cell keeps index i × rows + j.
				if (randomSpace > 0.0f && Random.value <= randomSpace) {
					list.Add(null);
					continue;
				}

				float posZ = j * spacing.z + startPosZ;
				
				
				PathNode node = PathNode.Spawn(new Vector3(posX, 0.0f, posZ));
				list.Add(node);
				node.transform.parent = go.transform;
			}
		}

		for (int i = 0; i < columns; i++) 
		{			
			for (int j = 0; j < rows; j++) 
			{
				// With 3 rows, column 1 and row 2 give index 5.
				int index = i * rows + j;
				var connections = new List<int>();
				var current = list[index];
				if (AStarHelper.Invalid(current)) {
					continue;
				}

				/*            
					col[i-1,j-1]   col[i-1,j]      col[i-1,j+1]                
					col[i,j-1]       curr[i,j]       col[i,j+1]   
					col[i+1,j-1]      col[i+1,j]      col[i+1,j+1]
				 */
				
				
				if (i != 0) { // xo          
					connections.Add((i - 1) * rows + (j));
				}
				if (i != columns - 1) { // xd
					connections.Add((i + 1) * rows + (j));
				}
				if (j != 0) { // yo               
					connections.Add((i)     * rows + (j - 1));
				}
				if (j != rows - 1) { // yd
					connections.Add((i)     * rows + (j + 1));
				}
				
				if (i != 0 && j != 0) {// xo yo   
					connections.Add((i - 1) * rows + (j - 1));
				}
				if (i != columns - 1 && j != rows - 1) { // xd yd   
					connections.Add((i + 1) * rows + (j + 1));
				}
				if (i != 0 && j != rows - 1) { // xo yd       
					connections.Add((i - 1) * rows + (j + 1));
				}
				if (i != columns - 1 && j != 0) { // xd yo   
					connections.Add((i + 1) * rows + (j - 1));
				}
				        
				// Links are added one way here; each valid neighbour adds its own back-link on its
				// own turn.
				for (int c = 0; c < connections.Count; ++c) {
					var node = list[connections[c]];
					if (AStarHelper.Invalid(node)) {
						continue;
					}
					
					current.Connections.Add(node);
				}
			}
		}
		
		return list;
	}
}
