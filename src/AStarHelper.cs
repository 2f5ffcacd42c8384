/*
 * Finds a path between PathNode objects using A*. Chebyshev distance (the larger of the x and y
 * gaps) is both the step cost and the heuristic. Calculate keeps open and closed lists plus g, h
 * and f score maps, expands the open node that LowestScore picks, and on reaching the goal has
 * ReconstructPath follow the came_from links back to start. forceCheckGoal lets invalid nodes be
 * walked. goalAsEmpty replaces goal with a clone whose tile gets setUnitOnTile(null), and that
 * clone is destroyed before returning.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AStarHelper{

	public static bool Invalid(PathNode inNode)
	{
		if(inNode == null || inNode.Invalid)
			return true;
		return false;
	}
	
	public static float Distance(PathNode start, PathNode goal, bool forceCheckGoal = false)
	{
		if(goal == null || start == null)
			return float.MaxValue;
		if(!forceCheckGoal && Invalid(goal))
			return float.MaxValue;
		// Each axis gap is truncated to int before taking the larger one. For example, start (0,0)
		// and goal (3.7,-2) give max(3,2) = 3.
		int dist = Mathf.Max(Mathf.Abs((int)(start.Position.x-goal.Position.x)),Mathf.Abs((int)(start.Position.y-goal.Position.y)));
		return dist;
	}
	private static float HeuristicCostEstimate(PathNode start, PathNode goal, bool forceCheckGoal = false)
	{
		return Distance (start, goal,forceCheckGoal);
	}
	private static PathNode LowestScore(List<PathNode> openset, Dictionary<PathNode,float> scores)
	{
		int index = 0;
		float f = float.MaxValue;
		for (int i = 0; i < openset.Count; i++) {
			// Because the test is > and not >=, ties go to the later list entry. The caller's loop
			// guarantees the list is never empty here.
			if(scores[openset[i]] > f)
				continue;
			index = i;
			f = scores[openset[i]];
		}
		return openset [index];
	}
	public static List<PathNode> Calculate(PathNode start, PathNode goal, bool forceCheckGoal = false, bool goalAsEmpty = false)
	{
        if (goalAsEmpty) {
			goal = GameObject.Instantiate(goal,goal.transform.position,goal.transform.rotation);
			goal.tile.setUnitOnTile(null);
		}

		List<PathNode> closedset = new List<PathNode> ();
		List<PathNode> openset = new List<PathNode> ();
		openset.Add (start);
		Dictionary<PathNode,PathNode> came_from = new Dictionary<PathNode, PathNode>();
		Dictionary<PathNode,float> g_score = new Dictionary<PathNode, float>();
		g_score [start] = 0;
		Dictionary<PathNode,float> h_score = new Dictionary<PathNode, float> ();
		h_score[start] = HeuristicCostEstimate (start, goal,forceCheckGoal);
		Dictionary<PathNode,float> f_score = new Dictionary<PathNode, float> ();
		f_score [start] = h_score [start];

		while (openset.Count != 0) {
			PathNode current = LowestScore(openset,f_score);
			if (current.Equals(goal)) {
				var path = new List<PathNode>();
				ReconstructPath(came_from, current, ref path);
				if(goalAsEmpty)
				{
					// Drops the last entry, the goal itself, so the returned path stops at the
					// step before the goal.
					path.RemoveAt(path.Count-1);
					GameObject.DestroyImmediate(goal.gameObject);
				}
                return path;
			}
			openset.Remove(current);
			closedset.Add(current);
			foreach (PathNode node in current.Connections) {
				if(!forceCheckGoal)
				{
					if(!goalAsEmpty)
					{
						if(Invalid(node) || closedset.Contains(node))
							continue;
					}
					else{
						// The goal neighbor is accepted even if it is invalid; it is skipped only
						// when already closed.
						if(node.Equals(goal))
						{
							if(closedset.Contains(node)){
								continue;
							}
						}
						else if(Invalid(node) || closedset.Contains(node)){
                            continue;
						}
					}
				}
				else if(closedset.Contains(node)){
                    continue;
				}
				float tempGScore = g_score[current] + Distance(current, node,forceCheckGoal);
				bool isBetter = false;
				// A node seen for the first time is always recorded. A node already in the open
				// list is updated only if the new route is strictly cheaper.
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
		if (goalAsEmpty)
        {
            if(goal != null)
		        GameObject.DestroyImmediate(goal.gameObject);
		}
        // The open list ran out without reaching the goal, so callers get null rather than an
        // empty list.
        return null;
	}
	
	private static void ReconstructPath(Dictionary<PathNode, PathNode> came_from, PathNode current_node,ref List<PathNode> result)
	{
		// The recursion reaches start first, as it is the only node without a came_from entry, so
		// the list runs from start to goal. Recursion depth equals the path length.
		if (came_from.ContainsKey(current_node)) {
			ReconstructPath(came_from, came_from [current_node], ref result);
			result.Add(current_node);
		} else {
			result.Add(current_node);
		}
	}
}
