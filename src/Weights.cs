using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the AI knows of a squad it may go for, filled by Calculate and read by AiScript.AILoop. The
/// AI's own squads keep only distanceToPlayer, for the order they act in.
/// </summary>
public class Weights : MonoBehaviour {
	public int distanceToPlayer;
	public int actionsReqToAttackPlayer;
	public List<PathNode> pathAiToPlayer;
	public List<PathNode> pathAiToPlayerABS;

	/// <summary>
	/// Fills the weights of every living player squad as seen from aiUnit and picks the one it needs
	/// the fewest moves to attack; ties go to the nearer one, then to the one with fewer lives. A
	/// melee squad counts the moves to the free tile beside the target, an archer the moves that
	/// bring the target within attackRange. An unreachable target needs int.MaxValue moves.
	/// </summary>
	public static Squad Calculate(ref Squad aiUnit, ref Squad playerUnit, List<Squad> playerArmy) {
		Squad best = null;
		PathNode start = aiUnit.walkTile_.pathNode;
		foreach(Squad target in playerArmy) {
			if(target.unitParams.CurrentLive < 1) {
				continue;
			}
			Weights w = target.weights;
			PathNode goal = target.walkTile_.pathNode;
			// The straight path goes through occupied tiles too; it counts as Squad.GetDistanceToTile.
			w.pathAiToPlayerABS = AStarHelper.Calculate(start, goal, true, false);
			if(w.pathAiToPlayerABS == null) {
				continue;
			}
			w.distanceToPlayer = w.pathAiToPlayerABS.Count - 1;
			// Ends on the tile beside the target, which is left out.
			w.pathAiToPlayer = AStarHelper.Calculate(start, goal, false, true);

			if(aiUnit.unitParams.armyType == UnitParams.ArmyType.Archer) {
				w.actionsReqToAttackPlayer = Mathf.Max(0, w.distanceToPlayer - aiUnit.unitParams.attackRange);
			}
			else {
				w.actionsReqToAttackPlayer = w.pathAiToPlayer == null ? int.MaxValue : w.pathAiToPlayer.Count - 1;
			}

			if(best == null || w.actionsReqToAttackPlayer < best.weights.actionsReqToAttackPlayer
				|| (w.actionsReqToAttackPlayer == best.weights.actionsReqToAttackPlayer
					&& (w.distanceToPlayer < best.weights.distanceToPlayer
						|| (w.distanceToPlayer == best.weights.distanceToPlayer && target.unitParams.CurrentLive < best.unitParams.CurrentLive)))) {
				best = target;
			}
		}
		playerUnit = best;
		return best;
	}
}
