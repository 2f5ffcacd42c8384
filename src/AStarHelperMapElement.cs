/*
 * Runs the same A* search as the PathNode helper, but over MapElement objects and without the
 * option to treat the goal as empty. Calculate grows an open list from start and always expands
 * the entry with the lowest f score, which is steps so far plus Chebyshev distance to the goal. It
 * records each node's cheapest predecessor and returns the start-to-goal chain, or null when the
 * goal cannot be reached. With forceCheckGoal set, invalid elements can be walked and Distance
 * measures them normally.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AStarHelperMapElement{
	
	public static bool Invalid(MapElement inNode)
	{
		if(inNode == null || inNode.Invalid)
			return true;
		return false;
	}
	
	public static float Distance(MapElement start, MapElement goal, bool forceCheckGoal = false)
	{
		if(goal == null || start == null)
			return float.MaxValue;
		if(!forceCheckGoal && Invalid(goal))
			return float.MaxValue;
		// Truncation happens per axis, so a gap of (2.9, 1.2) counts as max(2,1) = 2.
		int dist = Mathf.Max(Mathf.Abs((int)(start.Position.x-goal.Position.x)),Mathf.Abs((int)(start.Position.y-goal.Position.y)));
		return dist;
	}
	private static float HeuristicCostEstimate(MapElement start, MapElement goal, bool forceCheckGoal = false)
	{
		return Distance (start, goal,forceCheckGoal);
	}
	private static MapElement LowestScore(List<MapElement> openset, Dictionary<MapElement,float> scores)
	{
		int index = 0;
		float f = float.MaxValue;
		for (int i = 0; i < openset.Count; i++) {
			// A lower or equal score replaces the current pick, so the last of several equal
			// scores is returned.
			if(scores[openset[i]] > f)
				continue;
			index = i;
			f = scores[openset[i]];
		}
		return openset [index];
	}
	public static List<MapElement> Calculate(MapElement start, MapElement goal, bool forceCheckGoal = false)
	{
		List<MapElement> closedset = new List<MapElement> ();
		List<MapElement> openset = new List<MapElement> ();
		openset.Add (start);
		Dictionary<MapElement,MapElement> came_from = new Dictionary<MapElement, MapElement>();
		Dictionary<MapElement,float> g_score = new Dictionary<MapElement, float>();
		g_score [start] = 0;
		Dictionary<MapElement,float> h_score = new Dictionary<MapElement, float> ();
		h_score[start] = HeuristicCostEstimate (start, goal,forceCheckGoal);
		Dictionary<MapElement,float> f_score = new Dictionary<MapElement, float> ();
		f_score [start] = h_score [start];
		
		while (openset.Count != 0) {
			MapElement current = LowestScore(openset,f_score);
			if (current.Equals(goal)) {
				var path = new List<MapElement>();
				ReconstructPath(came_from, current, ref path);
				return path;
			}
			openset.Remove(current);
			closedset.Add(current);
			foreach (MapElement node in current.Connections) {
				if(!forceCheckGoal)
				{
					// Invalid neighbors are skipped unless forced. Closed ones are always skipped,
					// so each element is expanded at most once.
					if( Invalid(node) || closedset.Contains(node))
					   continue;
				}
				else if(closedset.Contains(node))
					continue;
				float tempGScore = g_score[current] + Distance(current, node,forceCheckGoal);
				bool isBetter = false;
				if (!openset.Contains(node)) {
					openset.Add(node);
					isBetter = true;
				} else if (tempGScore < g_score[node]){
					isBetter = true;
				}
				
				if (isBetter) {
					came_from[node] = current;
					g_score[node] = tempGScore;
					h_score[node] = HeuristicCostEstimate(node, goal,forceCheckGoal);
					f_score[node] = g_score[node] + h_score[node];
				}
			}
		}
		
		// Reached only when every reachable element is closed without meeting the goal.
		return null;
	}
	
	private static void ReconstructPath(Dictionary<MapElement, MapElement> came_from, MapElement current_node,ref List<MapElement> result)
	{
		if (came_from.ContainsKey(current_node)) {
			ReconstructPath(came_from, came_from [current_node], ref result);
			result.Add(current_node);
		} else {
			result.Add(current_node);
		}
	}
}
