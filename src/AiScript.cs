/*
 * Drives the enemy side's turn one squad at a time. RunAiTurn splits game.army into AI and player
 * lists, orders the AI squads by distance to the nearest player squad and starts UpdateAI. Each
 * pass of that coroutine either puts the squad at unitIndex into the static currentAiSquad, or
 * lets TestAISquad start AILoop for it or move on to the next squad. AILoop attacks, walks toward
 * its cached target playerUnit, or sets nextAiUnitCheck to give up the turn; the turn ends when
 * GameSettings.AiTurn goes false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AiScript : MonoBehaviour {
    /// <summary>
    /// Filled in Awake from objects tagged GameController; when several carry GameSettings the last
    /// one found is kept, and when none do the Inspector value stays.
    /// </summary>
    public GameSettings game;
    public float nextMoveDelay = 1.0f;
    public List<Squad> currentAiArmy = new List<Squad>();
    public List<Squad> currentPlayerArmy = new List<Squad>();
    int unitIndex = 0;
    /// <summary>
    /// Target of the current AI squad. It is kept between AILoop calls for the same squad and
    /// cleared in TestAISquad when the next squad takes over, or in AILoop once its CurrentLive
    /// drops below 1.
    /// </summary>
    Squad playerUnit = null;
    /// <summary>
    /// Static, so every AiScript shares it. Null tells UpdateAI to pick the squad at unitIndex;
    /// non-null means that squad is being handled.
    /// </summary>
    public static Squad currentAiSquad = null;
    /// <summary>
    /// Set just before AILoop runs and cleared only when moving to the next squad or starting a
    /// turn, so within this class AILoop starts once per squad.
    /// </summary>
    public bool AiTestStarted = false;
    /// <summary>
    /// Set by AILoop when the current squad should give up its turn; TestAISquad then moves on even
    /// if actions remain.
    /// </summary>
    public bool nextAiUnitCheck = false;
    public bool checkAgain = false;

    void Awake() {
        GameObject[] controllers = GameObject.FindGameObjectsWithTag("GameController");
        foreach(GameObject go in controllers) {
            GameSettings gs = go.GetComponent<GameSettings>();
            if (gs) {
                game = gs;
            }
        }
    }

    public void RunAiTurn() {
        if (!GameSettings.AiTurn || GameSettings.lockMove) return;
        Debug.Log("RunAiTurn");
        currentAiArmy.Clear();
        currentPlayerArmy.Clear();
        unitIndex = 0;
        nextAiUnitCheck = false;
        checkAgain = false;

        foreach (Squad squad in game.army) {
            if (squad.armySide == ArmySettings.Armyside.Enemy) {
                currentAiArmy.Add(squad);
            }
            else if (squad.armySide == ArmySettings.Armyside.Player) {
                currentPlayerArmy.Add(squad);
            }
        }

        // The AI squad closest to any player squad ends up at index 0 and acts first.
        SortBasedOnDistance(currentAiArmy, currentPlayerArmy);
        for (int i = 0; i < currentAiArmy.Count; i++) {
            Debug.Log(currentAiArmy[i].weights.distanceToPlayer);
        }

        AiTestStarted = false;
        game.RenewActions();
        // The turn runs only while both armies have squads.
        if (currentAiArmy.Count > 0 && currentPlayerArmy.Count > 0)
            StartCoroutine(UpdateAI());
        else Debug.Log("conajmniej 1 armia jest pusta - Game Over ?");

    }

    /// <summary>
    /// Stores each AI squad's distance to its nearest player squad, truncated to int, in
    /// weights.distanceToPlayer, then sorts the AI list in place ascending. Example: nearest
    /// distances 7, 3 and 5 give the order 3, 5, 7. List.Sort is not stable, so equal distances may
    /// come out in any order.
    /// </summary>
    void SortBasedOnDistance(List<Squad> aiArmy, List<Squad> playerArmy) {
        foreach (Squad aiUnit in aiArmy) {
            float shortestDist = float.MaxValue;
            aiUnit.weights.distanceToPlayer = (int)shortestDist;

            // This loop variable hides the playerUnit field; the cached target is not changed
            // here.
            foreach (Squad playerUnit in playerArmy) {
                float currentDist = AStarHelper.Distance(aiUnit.walkTile_.pathNode, playerUnit.walkTile_.pathNode, true);
                if (shortestDist > currentDist) {
                    shortestDist = currentDist;
                    aiUnit.weights.distanceToPlayer = (int)shortestDist;
                }
            }
        }

        aiArmy.Sort(delegate (Squad lhs, Squad rhs) {
            return lhs.weights.distanceToPlayer.CompareTo(rhs.weights.distanceToPlayer);
        });
    }

    /// <summary>
    /// Yields at least one frame per pass, so a squad's attack or move can play out between checks.
    /// </summary>
    IEnumerator UpdateAI() {

        while (GameSettings.AiTurn) {
            // With no player squads left it ends the AI turn and waits a frame; the rest of this
            // pass still runs, and the while condition stops the loop at its next check.
            if (currentPlayerArmy == null || currentPlayerArmy.Count < 1) {
                GameSettings.AiTurn = false;
                yield return null;
            }
            if (unitIndex >= currentAiArmy.Count) {
                Debug.Log("ostatni squad AI sprawdzony - koniec tury AI - czekaj do zmiany");
                yield return new WaitForSeconds(2.0f);
                Debug.Log("Tura Playera - wlacz");
                GameSettings.AiTurn = false;
            } else if (currentAiSquad == null) {
                Debug.Log("wybrac kolejny squad AI");

                currentAiSquad = currentAiArmy[unitIndex];
                Debug.Log(currentAiSquad.name + " - testing");
                StatsBoxManager.Instance.unitSelected = currentAiSquad;

            } else {
                // True means one squad finished and another waits, so a pause of 0.3 to 0.8
                // seconds (0.3 plus 0.5 times Random.value) separates them.
                if (TestAISquad()) {
                    yield return new WaitForSeconds(0.3f + Random.value * 0.5f);
                } else {
                    yield return null;
                }
            }
            yield return null;
        }

        // Runs after the loop: it clears the tiles, shows the end-turn button again only while the
        // battle goes on (it stays hidden once the battle is over) and, if the player has units
        // left, plays the banner for the player's turn.
        game.ClearTiles();

        HUD_Control.Instance.btnEndTurn.SetActive(GameSettings.inBattle);

        // Rebuilt so the check below sees the player's army after this turn, not the list taken
        // when the turn began.
        RefreshPlayerArmy();
        if (currentPlayerArmy.Count > 0) {
            Szarfa szarfa = HUD_Control.Instance.szarfa;
            szarfa.SetPlayer();
            szarfa.ShowAndHideAnim(szarfa.lifeTime);
        }

        Debug.Log("END UpdateAI - clear");

    }

    /// <summary>
    /// Returns true only after moving on to a next AI squad that exists; false while the current
    /// one is busy, after starting AILoop, or after the last squad.
    /// </summary>
    bool TestAISquad() {
        // A squad is done when idle with no actions left, or when AILoop flagged it. Clearing
        // currentAiSquad makes UpdateAI pick the next one; clearing playerUnit makes that squad
        // choose its own target.
        if ((currentAiSquad.unitParams.ActionsLeft <= 0 && currentAiSquad.isIdle) || nextAiUnitCheck) {
            unitIndex++;
            currentAiSquad = null;
            playerUnit = null;

            if (unitIndex < currentAiArmy.Count) {
                Debug.Log("czekaj next");


                AiTestStarted = false;
                nextAiUnitCheck = false;
                checkAgain = false;
                return true;
            } else {
                AiTestStarted = false;
                nextAiUnitCheck = false;
                checkAgain = false;
                Debug.Log("czekaj tylko przy wyjsciu");
                return false;
            }

        }
        // AILoop waits while any squad's attack is playing, since Squad.isAttackStarted is static.
        if (!AiTestStarted && !Squad.isAttackStarted) {

            AiTestStarted = true;
            AILoop(ref currentAiSquad);
            Debug.Log(AiTestStarted + " AiTestStarted");


        }
        return false;

    }


    private void RefreshPlayerArmy() {
        currentPlayerArmy.Clear();
        foreach (Squad squad in game.army) {
            if (squad.armySide == ArmySettings.Armyside.Player) {
                currentPlayerArmy.Add(squad);
            }
        }
    }

    /// <summary>
    /// TestAISquad passes currentAiSquad by reference, and the same reference goes on to
    /// Weights.Calculate when a new target is needed.
    /// </summary>
    public void AILoop(ref Squad aiUnit) {
        Debug.Log("AILoop started");
        RefreshPlayerArmy();

        aiUnit.ShowRange(false);
        aiUnit.ShowRange(true);

        checkAgain = false;

        // The general first checks whether any player squad threatens it: a non-archer whose path
        // between them has no more nodes than its MaxActions, or an archer whose path, minus one
        // node, fits its attackRange. Example: a four-node path to an archer with attackRange 3
        // counts.
        if (aiUnit.unitParams.armyType == UnitParams.ArmyType.Generall) {
            bool isPlayerInRangeOfAttack = false;
            List<PathNode> path = null;
            foreach (Squad pSquad in currentPlayerArmy) {
                if (pSquad.unitParams.armyType != UnitParams.ArmyType.Archer) {
                    path = AStarHelper.Calculate(aiUnit.walkTile_.pathNode, pSquad.walkTile_.pathNode, false, true);
                    if (path != null && path.Count <= pSquad.unitParams.MaxActions) {
                        isPlayerInRangeOfAttack = true;
                        break;
                    }
                } else {
                    path = AStarHelper.Calculate(aiUnit.walkTile_.pathNode, pSquad.walkTile_.pathNode, true, false);
                    if (path != null && path.Count - 1 <= pSquad.unitParams.attackRange) {
                        isPlayerInRangeOfAttack = true;
                        break;
                    }
                }
            }

            // Without a threat the general sits out, but only while both armies have more than two
            // squads; otherwise it acts like any other squad.
            if (!isPlayerInRangeOfAttack && currentPlayerArmy.Count > 2 && currentAiArmy.Count > 2) {

                nextAiUnitCheck = true;
                checkAgain = false;
                return;
            }
        }

        if (playerUnit != null && playerUnit.unitParams.CurrentLive < 1) {
            playerUnit = null;
        }
        if (currentPlayerArmy.Count > 0 && playerUnit == null) {
            playerUnit = Weights.Calculate(ref aiUnit, ref playerUnit, currentPlayerArmy);
        } else if (currentPlayerArmy == null || currentPlayerArmy.Count < 1) {
            nextAiUnitCheck = true;
            return;
        }

        if (playerUnit) {
            // Both attack branches need actions left; either canAttackUnit agrees or the target's
            // weights.distanceToPlayer is within this squad's attackRange.
            if (aiUnit.unitParams.ActionsLeft > 0 && aiUnit.canAttackUnit(playerUnit)) {
                Debug.Log("Player w zasiegu ataku - atak");
                aiUnit.AttackUnit(playerUnit);
                checkAgain = true;
            } else if (aiUnit.unitParams.ActionsLeft > 0 && playerUnit.weights.distanceToPlayer <= aiUnit.unitParams.attackRange) {
                Debug.Log("Player w zasiegu ataku - atak");
                aiUnit.AttackUnit(playerUnit);
                checkAgain = true;
            } else if (playerUnit.weights.actionsReqToAttackPlayer <= aiUnit.unitParams.ActionsLeft) {

                // próba podejść do najbliższej wrogiej jednostki:                

                Debug.Log("Player poza zasiegiem ataku - podejsc do najblizszego tila");
                TileProperties target = null;


                // The target is reachable with the actions left. A non-archer walks to the last
                // node of pathAiToPlayer; an archer searches pathAiToPlayerABS from its end for
                // the first node it has a path of more than one node to, and steps to that path's
                // second node.
                if (aiUnit.unitParams.armyType != UnitParams.ArmyType.Archer) {
                    List<PathNode> pathToPlayer = playerUnit.weights.pathAiToPlayer;
                    if (pathToPlayer == null || pathToPlayer.Count < 1) {
                        checkAgain = false;
                        return;
                    }
                    target = pathToPlayer[pathToPlayer.Count - 1].GetComponent<TileProperties>();

                    aiUnit.MoveAStar(target);
                    checkAgain = true;
                    return;
                } else if (aiUnit.unitParams.armyType == UnitParams.ArmyType.Archer) {
                    List<PathNode> listA = playerUnit.weights.pathAiToPlayerABS;
                    if (listA == null || listA.Count <= 0) {
                        checkAgain = false;
                        return;
                    }
                    target = null;
                    for (int i = listA.Count - 1; i >= 0; i--) {
                        List<PathNode> targetList = AStarHelper.Calculate(aiUnit.walkTile_.pathNode, listA[i], false, false);
                        if (targetList != null && targetList.Count > 1) {
                            target = targetList[1].GetComponent<TileProperties>();
                            break;
                        }
                    }

                    if (target == null) {
                        checkAgain = false;
                        return;
                    }

                    aiUnit.MoveAStar(target);
                    checkAgain = true;
                    return;
                }

            } else if (aiUnit.unitParams.ActionsLeft > 0) {
                // Too few actions to reach the target, so the squad moves part of the way, or the
                // whole path against an archer target.
                List<PathNode> pathToPlayer = playerUnit.weights.pathAiToPlayer;
                if (pathToPlayer == null || pathToPlayer.Count < 1) {
                    if (aiUnit.unitParams.armyType != UnitParams.ArmyType.Archer) {
                        checkAgain = false;
                        return;
                    }
                }

                if (aiUnit.unitParams.armyType != UnitParams.ArmyType.Archer) {
                    if (playerUnit.unitParams.armyType != UnitParams.ArmyType.Archer) {
                        // Random.Range with ints excludes its upper bound, so this picks 1 to
                        // ActionsLeft, capped by the path's last index. Example: ActionsLeft 3 on
                        // a six-node path gives 1, 2 or 3; on a two-node path always 1.
                        int targetIndex = Mathf.Min(pathToPlayer.Count - 1, Random.Range(1, aiUnit.unitParams.ActionsLeft + 1));
                        aiUnit.MoveAStar(pathToPlayer[targetIndex].GetComponent<TileProperties>());
                        checkAgain = false;
                        return;
                    } else {
                        aiUnit.MoveAStar(pathToPlayer[pathToPlayer.Count - 1].GetComponent<TileProperties>());
                        checkAgain = false;
                        return;
                    }

                } else {
                    List<PathNode> link = playerUnit.weights.pathAiToPlayerABS;
                    TileProperties target = null;
                    // Takes the first node, counting from the end of pathAiToPlayerABS, that the
                    // archer has any path to, and moves to that path's last node.
                    for (int i = link.Count - 1; i >= 0; i--) {
                        List<PathNode> targetList = AStarHelper.Calculate(aiUnit.walkTile_.pathNode, link[i], false, false);
                        if (targetList != null) {
                            target = targetList[targetList.Count - 1].GetComponent<TileProperties>();
                            break;
                        }
                    }

                    if (target == null) {
                        checkAgain = false;
                        return;
                    }

                    aiUnit.MoveAStar(target);
                    checkAgain = false;
                    return;
                }
            } else {
                nextAiUnitCheck = true;
                checkAgain = false;
                return;
            }
        } else {
            Debug.Log(playerUnit + "-----NULL playerUnit- GAME_OVER");
            nextAiUnitCheck = true;
            Debug.Log("AI");

        }
    }


    private IEnumerator WaitForEndOfMove(TileProperties targetTile, Squad aiSq) {
        while (targetTile.tilePosition != aiSq.walkTile_.tilePosition)
            yield return null;
        nextAiUnitCheck = true;
    }


    /// <summary>
    /// Returns the free neighbour of target with the fewest path nodes from start; ties keep the
    /// first in Connections order. Unreachable tiles score int.MaxValue, which never beats the
    /// start value, so null means no reachable free neighbour.
    /// </summary>
    public TileProperties GetBestEmptyAdjTile(TileProperties start, TileProperties target) {
        List<PathNode> connections = target.pathNode.Connections;
        TileProperties bestTile = null, currTile = null;
        int shortestDistance = int.MaxValue;
        foreach (PathNode node in connections) {
            currTile = node.GetComponent<TileProperties>();
            if (currTile != null && currTile.unitOnTile == null) {
                List<PathNode> path = AStarHelper.Calculate(start.pathNode, currTile.pathNode, false, false);

                int dist = path == null ? int.MaxValue : path.Count;

                if (shortestDistance > dist) {
                    bestTile = currTile;
                    shortestDistance = dist;
                }
            }
        }
        return bestTile;
    }
    /// <summary>
    /// Shuffles the list in place by swapping each position with a randomly chosen one.
    /// </summary>
    private void RandomizeArmy(List<Squad> armyToRandomize) {
        for (int i = 0; i < armyToRandomize.Count; i++) {
            // Save the current foo in a temporary variable
            Squad temp = armyToRandomize[i];

            // Choose a random index between 0 and list.Count, get the foo stored at the chosen index
            int randomIndex = (int)(armyToRandomize.Count * Random.value);

            // Replace the foo at index 'i' with the one stored in randomIndex
            armyToRandomize[i] = armyToRandomize[randomIndex];

            // Take the foo we stored in temp and put it at randomIndex
            armyToRandomize[randomIndex] = temp;
        }
    }
}
