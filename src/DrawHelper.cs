/*
 * Debug helper that outlines a box centred on position, drawn in the Scene view for one frame.
 */
using UnityEngine;

public class DrawHelper
{
	public static void DrawCube(Vector3 position, Vector3 size, Color color)
	{
		//bottom pattern
		var bfl = new Vector3(-size.x/2, -size.y/2, -size.z/2);
		var bfr = new Vector3(size.x/2, -size.y/2, -size.z/2);
		var bbr = new Vector3(size.x/2, size.y/2, -size.z/2);
		var bbl = new Vector3(-size.x/2, size.y/2, -size.z/2);
 
		//top pattern
		var tfl = new Vector3(-size.x/2, -size.y/2, size.z/2);
		var tfr = new Vector3(size.x/2, -size.y/2, size.z/2);
		var tbr = new Vector3(size.x/2, size.y/2, size.z/2);
		var tbl = new Vector3(-size.x/2, size.y/2, size.z/2);
 
		var points = new [] {bfl, bfr, bbr, bbl, tfl, tfr, tbr, tbl};
 
		for (int i = 0; i < points.Length; ++i)
			points[i] += position;
 
		//Draws the pattern betwen all points to create a cube
		for (int i = 0; i < points.Length; ++i)
		{
			// Joins every pair of the eight corners, edges and diagonals alike, and each pair
			// twice, for 56 lines.
			for (int j = 0; j < points.Length; ++j)
			{
				if (i != j)
					Debug.DrawLine(points[i], points[j], color);
			}
		}
	}
}
