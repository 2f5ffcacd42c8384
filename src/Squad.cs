/*
 * Controls one squad on a tile grid. It claims tiles in their occupancy records, walks paths from
 * AStarHelper.Calculate one tile per step, tints the tiles it can reach, and resolves attacks that
 * remove soldiers from a nine-slot formation. MoveAStar builds solvedPath and starts the first
 * step through MoveTo. Update then interpolates between lastTile_ and currentTile_, advances
 * currentstep, and on the last step either redraws ranges or fires an attack queued by
 * MoveToAndAttack. AttackUnit rolls against HitChance and starts WhaitForEndOfAttack, which calls
 * the target's Deffend after the animation waits; Deffend kills soldiers by direction and
 * schedules RemoveSquad once CurrentLive reaches zero. The static isAttackStarted and
 * GameSettings.lockMove are shared by every squad and block overlapping attacks, and Start must
 * run first because it fills mapTilesProp_, unitsLocalPositions and unitsMap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Squad : MonoBehaviour {
	public UnitParams unitParams;
	
	/// <summary>
	/// Tile the squad counts as standing on for ranges, attacks and distances. MoveTo sets it to
	/// each tile as the squad starts entering it, so during a step it already names the tile ahead.
	/// </summary>
	public TileProperties walkTile_;
	/// <summary>
	/// Tile being left during the current step. Update sets it to currentTile_ once the step's
	/// interpolation finishes, so when idle both fields name the same tile.
	/// </summary>
	private TileProperties lastTile_;
	private TileProperties currentTile_;
	
	/// <summary>
	/// Soldier animation components under this squad. AttackUnit, Deffend, MoveVector and Stop
	/// re-read it; GetComponentsInChildren without includeInactive returns only active children, so
	/// soldiers whose objects were deactivated drop out.
	/// </summary>
	private UnitAnimations[] units_;
	/// <summary>
	/// Every TileProperties found under the object tagged "Triggers"; ShowRange walks all of them
	/// on each call.
	/// </summary>
	private TileProperties[] mapTilesProp_;
	
	/// <summary>
	/// Tile nodes from the last MoveAStar call. Index 0 is the start tile, and currentstep indexes
	/// the tile being entered.
	/// </summary>
	public List<PathNode> solvedPath = new List<PathNode>();
	private int currentstep;
	/// <summary>
	/// Seconds spent on the current step. The interpolation factor is delay * walkSpeed, so with
	/// walkSpeed 4 a step takes 0.25 s.
	/// </summary>
	private float delay;

	public enum SquadStates {
		IDLE,
		WALK,
		ATTACK,
		DEFFEND,
		DIE
	}
	/// <summary>
	/// MoveAStar sets this to WALK and AttackUnit sets it to ATTACK. AttackUnit also sets the
	/// target's state to DIE on a hit or DEFFEND on a miss.
	/// </summary>
	public SquadStates curState;
	
	public ArmySettings.Armyside armySide = ArmySettings.Armyside.Player;
	/// <summary>
	/// Derived from armySide in Start. TileProperties.setUnitOnTile reads it to write UnitOnTileId,
	/// and ShowRange passes it to setTilesEnabled.
	/// </summary>
	public bool isPlayer;
	
	/// <summary>
	/// Raised by MoveToAndAttack; when the walk ends, Update attacks currentEnemy and clears this
	/// flag.
	/// </summary>
	public bool inAttackMode;
	private Squad currentEnemy;

	/// <summary>
	/// Static, so one flag covers every squad. AttackUnit refuses to start while it is true, and
	/// WhaitForEndOfAttack clears it after the target's reaction wait, so at most one attack runs
	/// at a time.
	/// </summary>
	[HideInInspector]
	public static bool isAttackStarted = false;

	/// <summary>
	/// True as soon as any single soldier shows an idle label, not only when all do; an empty
	/// units_ gives false.
	/// </summary>
	public bool isIdle {
		get {
			foreach(UnitAnimations item in units_) {
				if(item.currentLabel == UnitAnimations.Labels.IDLE_BACK || item.currentLabel == UnitAnimations.Labels.IDLE_FRONT) {
					return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// Rebuilt by ShowRange(true) from the tiles the walk check accepts; every ShowRange call
	/// clears it first, including a hide.
	/// </summary>
	public List<TileProperties> tilesInWalkRange;
	public List<TileProperties> tilesInAttackRange;

	private GameSettings game;

	/// <summary>
	/// Guards Update's end-of-walk block so it runs after a walk rather than on every idle cycle.
	/// MoveAStar and each step clear it, and only the non-attack branch of that block sets it
	/// again.
	/// </summary>
	private bool isStopped = true;

	public Weights weights;
	
	private void Start () {
		// Each lookup runs only while its field is still empty, because ReCreate calls Start again
		// on a squad that is already set up.
		if(game == null) {
			game = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameSettings>();
		}
		if(mapTilesProp_ == null || mapTilesProp_.Length <= 0) {
			GameObject triggers = GameObject.FindGameObjectWithTag("Triggers");
			mapTilesProp_ = triggers.GetComponentsInChildren<TileProperties>();
		}
		if(units_ == null) {
			units_ = GetComponentsInChildren<UnitAnimations>();
		}
		
		// Puts the squad on its starting tile in the tile's occupancy record (unitOnTile, which
		// the pathfinding reads through PathNode.Invalid); setUnitOnTile also writes
		// PathNode.UnitOnTileId: 0 player, 1 other side, -1 none.
		if(lastTile_ == null || currentTile_ == null) {
			// On the first run, the starting tile is the assigned walkTile_ and serves as both the
			// left and the entered tile, so Update holds the squad on it.
			lastTile_ = currentTile_ = walkTile_;
			lastTile_.setUnitOnTile(this.gameObject);
		}
		// Claims the tile when its record is empty even though the fields above were already set,
		// as can happen on later calls of Start.
		if(lastTile_.unitOnTile == null) {
			lastTile_.setUnitOnTile(this.gameObject);
		}
		if(weights == null) {
			weights = this.GetComponent<Weights>();
		}
		
		if(armySide == ArmySettings.Armyside.Player) {
			isPlayer = true;
		}
		else {
			isPlayer = false;
		}
		
		tilesInWalkRange = new List<TileProperties>();
		tilesInAttackRange = new List<TileProperties>();
		
		// Local offsets of the nine formation slots, forming a 3x3 grid turned 45 degrees. Slot 4
		// is the centre, 0 the top, 8 the bottom, 6 the far left and 2 the far right, and slots
		// 0-1-2, 3-4-5 and 6-7-8 each lie on one diagonal line. MapUnits uses the same slot keys.
		unitsLocalPositions[0] = new Vector3(0f, 50f, 0);
		unitsLocalPositions[1] = new Vector3(45f, 25f, 0);
		unitsLocalPositions[2] = new Vector3(90f, 0f, 0);
		unitsLocalPositions[3] = new Vector3(-45f, 25f, 0);
		unitsLocalPositions[4] = new Vector3(0f, 0f, 0);
		unitsLocalPositions[5] = new Vector3(45f, -25f, 0);
		unitsLocalPositions[6] = new Vector3(-90f, 0f, 0);
		unitsLocalPositions[7] = new Vector3(-45f, -25f, 0);
		unitsLocalPositions[8] = new Vector3(0f, -50f, 0);

		// Needs units_ and the squad's world position set above, since it slots soldiers by where
		// they stand now.
		MapUnits();
		
		// Overwrites any assigned HitChance with the side's value from the Chances singleton;
		// AttackUnit compares it with a roll in [0,1].
		if(armySide == ArmySettings.Armyside.Player) {
			unitParams.HitChance = Chances.Instance.playerHitChance;
			Debug.Log("Player HIT CHANCE - " + unitParams.HitChance);
		}
		else {
			unitParams.HitChance = Chances.Instance.enemyHitChance;
			Debug.Log("Enemy HIT CHANCE - " + unitParams.HitChance);
		}
	}



	/// <summary>
	/// Places the squad on a new tile and reruns Start. Setting lastTile_ and currentTile_ first
	/// makes Start skip its own placement, while the lookups it guards by null keep their values.
	/// </summary>
	public void ReCreate (TileProperties walkTile) {
		walkTile_ = walkTile;
		lastTile_ = currentTile_ = walkTile_;
		lastTile_.setUnitOnTile(this.gameObject);
		
	
		Start();
	}

	private void Update() {
		// Runs while the step is unfinished and also when idle, when lastTile_ equals
		// currentTile_, which keeps the squad pinned to its tile. World position is grid position
		// scaled per axis by tileSize; for example, tilePosition (3,2) with tileSize (2,2,1) gives
		// (6,4,0).
		if(delay * unitParams.walkSpeed <= 1) {
			
			delay += Time.deltaTime;
			this.transform.position = Vector3.Scale(lastTile_.tileSize, Vector3.Lerp(lastTile_.tilePosition, currentTile_.tilePosition, delay * unitParams.walkSpeed));
		}
		else { 
			// Step finished: the left tile catches up, the step index advances and the timer
			// restarts. While idle, this branch still fires every 1/walkSpeed seconds.
			lastTile_ = currentTile_;
			currentstep++;
			delay = 0;
			
			// Ends the walk when the path is used up or actions run out, since each MoveTo spends
			// one. Example: with ActionsLeft 2 and a five-node path, MoveAStar enters node 1 (1
			// left), the next cycle enters node 2 (0 left), and the one after stops two tiles
			// along.
			if(currentstep >= solvedPath.Count || unitParams.ActionsLeft <= 0) {
				// Sends a zero direction to every soldier's walk animation; this repeats on each
				// idle cycle, whatever isStopped holds.
				Stop(new Vector3(0,0,0));
				if(!isStopped)
				{
					// Plain walk. Hiding first clears the tints of tiles the show pass skips,
					// since ShowRange(true) leaves untouched a tile inside the action box that
					// fails the walk check. The redraw happens only when this squad is selected or
					// none is.
					if(!inAttackMode) {
						isStopped = true;
						
						if(GameSettings.selectedSquad == null || GameSettings.selectedSquad == this) {
							ShowRange(false);
							ShowRange(true);
						}
					}
					else if(currentEnemy != null && inAttackMode) {
						AttackUnit(currentEnemy);
						inAttackMode = false;
					}
					else {
						inAttackMode = false;
					}

					Debug.Log("STOPPED");

					StopWalkSound();
					
					// A queued attack started above keeps the lock until WhaitForEndOfAttack releases it.
					if(!isAttackStarted)
						GameSettings.lockMove = false;
					if(unitParams.ActionsLeft <= 0) {
						ShowRange(true);
					}

				}
			}
			else {
				// Next tile on the path; MoveTo releases the old tile, claims this one and spends
				// an action.
				currentTile_ = solvedPath[currentstep].gameObject.GetComponent<TileProperties>();
				MoveTo(currentTile_);
				isStopped = false;
			}
			
		}
		
		// Hands control back to the AI once this squad is the AI's current one, still has actions
		// and shows an idle soldier. Depending on checkAgain, it either clears AiTestStarted or
		// sets nextAiUnitCheck, and either change stops the condition from holding again.
		if(AiScript.currentAiSquad == this) {
			// game may be unset here if Start has not yet run for this squad, so
			// GameSettings.Instance is used instead.
			if(game == null) {
				game = GameSettings.Instance;
			}
			
			if(game.aiScript.AiTestStarted && unitParams.ActionsLeft > 0 && isIdle && !game.aiScript.nextAiUnitCheck) {
				Debug.Log("ponowny test AI tego samego squada");
				
				if(game.aiScript.checkAgain) {
					game.aiScript.AiTestStarted = false;
				}
				else {
					game.aiScript.nextAiUnitCheck = true;
				}
				
			}
		}
	}
#region "MOVE"

	/// <summary>
	/// Stores the target and arms the attack; the blow lands in Update once the walk along the path
	/// ends.
	/// </summary>
	public void MoveToAndAttack(Squad currentEnemy, TileProperties moveTo) {
		this.currentEnemy = currentEnemy;
		inAttackMode = true;
		MoveAStar (moveTo);
	}

	/// <summary>
	/// Builds the path from lastTile_ and starts its first step at once. solvedPath[1] is read, so
	/// the target must yield a path of at least two nodes: the start tile and one step.
	/// </summary>
	public bool MoveAStar(TileProperties dirVect) {
		PlayWalkSound();
		curState = SquadStates.WALK;
		isStopped = false;

		
		solvedPath = AStarHelper.Calculate(lastTile_.gameObject.GetComponent<PathNode>(), dirVect.gameObject.GetComponent<PathNode>(), false, false);
		currentstep = 0;
		// Aligns lastTile_ with the path's first node before stepping.
		lastTile_ = solvedPath[currentstep].gameObject.GetComponent<TileProperties>();
		currentstep++;
		currentTile_ = solvedPath[currentstep].gameObject.GetComponent<TileProperties>();
		walkTile_ = dirVect;

		MoveTo(currentTile_);
		
		return false;
	}

	/// <summary>
	/// Works from the lastTile_ and currentTile_ fields, which callers set before the call; at both
	/// call sites the argument is the same tile as currentTile_.
	/// </summary>
	public bool MoveTo(TileProperties dirVect) {
		// Release comes before claim: if both fields name the same tile, it ends up claimed,
		// whereas the reverse order would leave it empty.
		lastTile_.setUnitOnTile(null);
		currentTile_.setUnitOnTile(this.gameObject);
		
		walkTile_ = currentTile_;
		
		unitParams.ActionsLeft--;
		
		// The direction points from the new tile back to the old one; for example, stepping from
		// (2,3) to (3,3) gives (-1,0). Resetting delay restarts the interpolation in Update.
		MoveVector(new Vector2(lastTile_.tilePosition.x - currentTile_.tilePosition.x, lastTile_.tilePosition.y - currentTile_.tilePosition.y));
		delay = 0;
		return true;
	}
	#endregion

	/// <summary>
	/// Tints tiles around walkTile_ using two square boxes, each bounding dx and dy. The outer box
	/// has radius max(attackRange, ActionsLeft). Tiles inside the ActionsLeft box that pass
	/// canMoveTo get the walk tint and join tilesInWalkRange; tiles outside it get setTilesEnabled
	/// with deselected true while actions remain. Example: with attackRange 3 and ActionsLeft 2, a
	/// tile at offset (1,2) gets the path check, (3,0) the deselected call, and (4,0) nothing. With
	/// show false, every tile is cleared.
	/// </summary>
	public void ShowRange(bool show) {
		Vector2 squadPos = walkTile_.tilePosition;
		int range = unitParams.attackRange > unitParams.ActionsLeft ? unitParams.attackRange : unitParams.ActionsLeft;
		tilesInWalkRange.Clear();
		tilesInAttackRange.Clear();
		foreach(TileProperties tile in mapTilesProp_) {
			if(show) {
				float dx = tile.tilePosition.x - squadPos.x;
				float dy = tile.tilePosition.y - squadPos.y;
				if(-range <= dx && dx <= range && -range <= dy && dy <= range) {
					int actions = unitParams.ActionsLeft;
					if(-actions <= dx && dx <= actions && -actions <= dy && dy <= actions) {
						if(canMoveTo(tile, actions, true)) {
							tile.setTilesEnabled(true, false, isPlayer, this);
							tilesInWalkRange.Add(tile);
						}
					}
					else if(actions > 0) {
						tile.setTilesEnabled(true, true, isPlayer, this);
					}
				}
			}
			else {
				tile.setTilesEnabled(false, false, isPlayer, this);
			}
		}
	}

	/// <summary>
	/// Maps a formation slot (0-8, numbered as in unitsLocalPositions) to its soldier. MapUnits
	/// fills it, Deffend removes killed soldiers, and SetUnitsLocalPositions walks it.
	/// </summary>
	public Dictionary<int, UnitAnimations> unitsMap = new Dictionary<int, UnitAnimations>();
	public Dictionary<int, Vector3> unitsLocalPositions = new Dictionary<int, Vector3> { };

	/// <summary>
	/// Slots each soldier by world position inside a 1.6-unit square centred on the squad, cut into
	/// five strips of 0.32 on each axis. x picks the column (first strip slot 6, second 3 or 7,
	/// middle 0, 4 or 8, fourth 1 or 5, the rest 2) and y picks the row within it. Example: a
	/// soldier at the centre is 0.8 from both edges, so it falls in the middle column and above
	/// max_y - 0.96, giving slot 4. A soldier below every y band gets no slot, and when two share a
	/// cell the later one stays.
	/// </summary>
	private void MapUnits() {
		unitsMap.Clear();
		float tileAssetSize = 1.6f;
		float oneBySquadUnits = tileAssetSize / 5;

		float min_x = this.transform.position.x - tileAssetSize * 0.5f;
		float max_y = this.transform.position.y + tileAssetSize * 0.5f;

		for(int i = 0; i < units_.Length; i++) {
			UnitAnimations child = units_[i];
			Vector3 childPos = child.GetComponent<Transform>().position;
			if(childPos.x < min_x +(oneBySquadUnits * 1)) {
				unitsMap[6] = child;
			}else if(childPos.x < min_x + (oneBySquadUnits * 2)) {
				if(childPos.y > max_y - (oneBySquadUnits * 2)) {
					unitsMap[3] = child;
				}else if(childPos.y > max_y - (oneBySquadUnits * 4)) {
					unitsMap[7] = child;  
				}
			}else if(childPos.x < min_x + (oneBySquadUnits * 3)) {
				if(childPos.y > max_y - (oneBySquadUnits * 1)) {
					unitsMap[0] = child;
				}else if(childPos.y > max_y - (oneBySquadUnits * 3)) {
					unitsMap[4] = child;
				}else if(childPos.y > max_y - (oneBySquadUnits * 5)) {
					unitsMap[8] = child;
				}
			}else if(childPos.x < min_x + (oneBySquadUnits * 4)) {
				if(childPos.y > max_y - (oneBySquadUnits * 2)) {
					unitsMap[1] = child;
				}else if(childPos.y > max_y - (oneBySquadUnits * 4)) {
					unitsMap[5] = child;   
				}
			}else {
				unitsMap[2] = child;
			}
		}
	}

	public void PlaySelectSound(){
		// Sound arrays are indexed by the armyType value, so their order must follow the ArmyType
		// enum.
		NGUITools.PlaySound(Sounds.selectSounds[(int)unitParams.armyType]);
	}
	
	public void PlayFightSound(){
		// Archers with any soldier flagged as in close range (set by canAttack) play
		// fightSounds[0] instead of their own entry.
		if(unitParams.armyType == UnitParams.ArmyType.Archer){
			foreach(UnitAnimations item in units_){
				if(item.archerInCloseRange){
					NGUITools.PlaySound(Sounds.fightSounds[0]);
					return;
				}
			}
		}
			NGUITools.PlaySound(Sounds.fightSounds[(int)unitParams.armyType]);
	}

	public void PlayDieSound(){
		NGUITools.PlaySound(Sounds.dieSounds[(int)unitParams.armyType]);
	}

	public void PlayDeffendSound(){
		NGUITools.PlaySound(Sounds.deffendSounds[(int)unitParams.armyType]);
	}

	public void PlayWalkSound(){
		// Starts a looping walk clip only when nothing is playing, so calling it on every move
		// does not restart the sound.
		if(!this.GetComponent<AudioSource>().isPlaying){
			this.GetComponent<AudioSource>().loop = true;
			this.GetComponent<AudioSource>().clip = Sounds.walkSounds[(int)unitParams.armyType];
			this.GetComponent<AudioSource>().Play();
		}
	}

	public void StopWalkSound(){
		if(this.GetComponent<AudioSource>().isPlaying){
			this.GetComponent<AudioSource>().loop = false;
			this.GetComponent<AudioSource>().Stop();
		}
	}

#region "ATACK"
	/// <summary>
	/// Runs only against a living target and only when no attack is under way anywhere. A hit needs
	/// HitChance &gt;= roll: with HitChance 0.7, a roll of 0.42 hits and the target loses one life,
	/// while 0.85 misses. The roll is kept in rndHitChance because the coroutine and the target's
	/// Deffend test it again.
	/// </summary>
	public void AttackUnit (Squad enemy) {
		if (enemy.unitParams.CurrentLive > 0 && !isAttackStarted) { 
			curState = SquadStates.ATTACK;
			PlayFightSound();
			// Locks moves for the whole exchange; WhaitForEndOfAttack releases both flags.
			GameSettings.lockMove = true;
			isAttackStarted = true;
			unitParams.ActionsLeft--;
			rndHitChance = UnityEngine.Random.value;
			if(unitParams.HitChance >= rndHitChance) {
				enemy.unitParams.CurrentLive--;
				enemy.curState = SquadStates.DIE;
			}
			else {
				enemy.curState = SquadStates.DEFFEND;
			}
			
			// Points from the target to this squad. SetUnitsLocalPositions changes the layout only
			// when the x component is exactly -1 or 1, so an attack from three tiles away keeps it
			// as it is.
			Vector2 dirVect = walkTile_.tilePosition - enemy.walkTile_.tilePosition;
			units_ = GetComponentsInChildren<UnitAnimations>();
			SetUnitsLocalPositions(dirVect);
			foreach(UnitAnimations child in units_) {
				// The arrow target uses the same grid-times-tileSize mapping as the positioning in
				// Update.
				child.arrowAttackPosition = Vector3.Scale(enemy.walkTile_.tilePosition , enemy.walkTile_.tileSize);
				child.AttackAnim(dirVect);
			}
			
			inAttackMode = false;
			
			// The coroutine finishes the exchange; inAttackMode is cleared on the next line,
			// before the coroutine's first wait is over.
			StartCoroutine(WhaitForEndOfAttack(enemy));


		}
	}
	#endregion
	
	
	/// <summary>
	/// Last roll of this squad; the target's Deffend reads it through the attacker reference to
	/// decide between hit and miss.
	/// </summary>
	private float rndHitChance;
	
	
	/// <summary>
	/// Waits out the attack animation: archers wait the full AttackAnimTime and then until
	/// ArrowScript.isArrowFired clears, others wait half of it. The target then reacts and the hit
	/// or block sound plays. Before releasing isAttackStarted and lockMove, it waits this squad's
	/// DieAnimTime if the target has no life left, otherwise its BlockAnimTime.
	/// </summary>
	private IEnumerator WhaitForEndOfAttack(Squad enemy) {
		if(enemy != null) {
			float timer = 0;
			if(unitParams.armyType == UnitParams.ArmyType.Archer) {
				while (timer < unitParams.AttackAnimTime) {
					timer += Time.deltaTime;
					yield return null;
				}
				while(ArrowScript.isArrowFired) {
					yield return null;
				}
			}
			else {
				while (timer < unitParams.AttackAnimTime*0.5f) {
					timer += Time.deltaTime;
					yield return null;
				}
			}
			
			
			enemy.Deffend(this);

			if(unitParams.HitChance >= rndHitChance){
				PlayDieSound();
			}else{
				PlayDeffendSound();
			}

			timer = 0;
			if(enemy.unitParams.CurrentLive <= 0) {
				while (timer < unitParams.DieAnimTime) {
					timer += Time.deltaTime;
					yield return null;
				}
			}
			else {
				while (timer < unitParams.BlockAnimTime) {
					timer += Time.deltaTime;
					
					yield return null;
				}
			}
			
			isAttackStarted = false;
			GameSettings.lockMove = false;
		}
		else {
			// With no target, only the move lock is released.
			GameSettings.lockMove = false;
		}
	}
		
	/// <summary>
	/// True when canAttack passes (actions left and path distance within attackRange), the sides
	/// differ and the target is not Neutral. canAttack also updates every soldier's
	/// archerInCloseRange, which PlayFightSound reads.
	/// </summary>
	public bool canAttackUnit(Squad enemy) {
		if (canAttack(enemy.walkTile_, unitParams.ActionsLeft, unitParams.attackRange) && armySide != enemy.armySide && enemy.armySide != ArmySettings.Armyside.Neutral) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Plays this squad's reaction to an attacker whose roll is stored in its rndHitChance. On a
	/// hit, Archer and Warrior squads lose up to three soldiers chosen by direction, Horse loses
	/// its first present slot, and Generall loses slot 4 only once CurrentLive is zero or less.
	/// </summary>
	public void Deffend(Squad enemy) {
		Vector2 dirVect = walkTile_.tilePosition - enemy.walkTile_.tilePosition;
		
		// Re-read so that soldiers removed by earlier hits are not counted; with none left,
		// nothing plays.
		units_ = GetComponentsInChildren<UnitAnimations>();

		if(units_ == null || units_.Length < 1) {	
			return;
		}

		// Rebuilds the slots from current positions, since SetUnitsLocalPositions may have moved
		// soldiers.
		MapUnits();

#region "DIE_ALIVE"
		if (enemy.unitParams.HitChance >= enemy.rndHitChance) {

			//generator efektów
			HitShowManager.Instance.Create(this.transform.position);

			
			if(unitParams.armyType == UnitParams.ArmyType.Archer || unitParams.armyType == UnitParams.ArmyType.Warrior) {
				// Diagonal directions split the slots into three lines and kill the first present
				// slot of each. Here the lines are 8-5-2, 7-4-1 and 6-3-0, so if slot 8 is already
				// gone, 5 dies in its place.
				if(dirVect.y > 0 && dirVect.x > 0) { // MAPPING SQUAD
					for(int i = 8; i > 5; i--) {
						if(unitsMap.ContainsKey(i)) {
							unitsMap[i].DieAnim(dirVect);
							unitsMap.Remove(i);

						}
						else if(unitsMap.ContainsKey(i - 3)) {
							unitsMap[i - 3].DieAnim(dirVect);
							
							unitsMap.Remove(i - 3);
						}
						else if(unitsMap.ContainsKey(i - 6)) {
							unitsMap[i - 6].DieAnim(dirVect);
							
							unitsMap.Remove(i - 6);
						}
					}
				}else if(dirVect.y < 0  && dirVect.x < 0) {
					
					for(int i = 0; i < 3; i++) {
						if(unitsMap.ContainsKey(i)) {
							unitsMap[i].DieAnim(dirVect);
							
							unitsMap.Remove(i);
						}
						else if(unitsMap.ContainsKey(i + 3)) {
							unitsMap[i + 3].DieAnim(dirVect);
							
							unitsMap.Remove(i + 3);
						}
						else if(unitsMap.ContainsKey(i + 6)) {
							unitsMap[i + 6].DieAnim(dirVect);
							
							unitsMap.Remove(i + 6);
						}
					}
				}else if(dirVect.x > 0 && dirVect.y < 0) {
					
					for(int i = 0; i < 3; i++) {
						if(unitsMap.ContainsKey(i* 3)) {
							unitsMap[i* 3].DieAnim(dirVect);
							
							unitsMap.Remove(i* 3);
						}
						else if(unitsMap.ContainsKey((i* 3) + 1)) {
							unitsMap[(i* 3) + 1].DieAnim(dirVect);
							
							unitsMap.Remove((i* 3) + 1);
						}
						else if(unitsMap.ContainsKey((i* 3) + 2)) {
							unitsMap[(i* 3) + 2].DieAnim(dirVect);
							
							unitsMap.Remove((i* 3) + 2);
						}
					}
				}else if(dirVect.x < 0 && dirVect.y > 0) {
					
					for(int i = 0; i < 3; i++) {
						if(unitsMap.ContainsKey((i* 3) + 2)) {
							unitsMap[(i* 3) + 2].DieAnim(dirVect);
							
							unitsMap.Remove((i* 3) + 2);
						}
						else if(unitsMap.ContainsKey((i* 3) + 1)) {
							unitsMap[(i* 3) + 1].DieAnim(dirVect);
							
							unitsMap.Remove((i* 3) + 1);
						}
						else if(unitsMap.ContainsKey((i* 3))) {
							unitsMap[(i* 3)].DieAnim(dirVect);
							
							unitsMap.Remove((i* 3));
						}
					}
				}else if(dirVect.x == 0 && dirVect.y > 0) {
					
					// Straight directions use three fixed triples instead, one death from each;
					// here they are 8-4-0, 7-6-3 and 5-2-1.
					if(unitsMap.ContainsKey((8))) {
						unitsMap[(8)].DieAnim(dirVect);
						
						unitsMap.Remove((8));
					}
					else if(unitsMap.ContainsKey((4))) {
						unitsMap[(4)].DieAnim(dirVect);
						
						unitsMap.Remove((4));
					}
					else if(unitsMap.ContainsKey((0))) {
						unitsMap[(0)].DieAnim(dirVect);
						
						unitsMap.Remove((0));
					}
					if(unitsMap.ContainsKey((7))) {
						unitsMap[(7)].DieAnim(dirVect);
						
						unitsMap.Remove((7));
					}
					else if(unitsMap.ContainsKey((6))) {
						unitsMap[(6)].DieAnim(dirVect);
						
						unitsMap.Remove((6));
					}
					else if(unitsMap.ContainsKey((3))) {
						unitsMap[(3)].DieAnim(dirVect);
						
						unitsMap.Remove((3));
					}
					if(unitsMap.ContainsKey((5))) {
						unitsMap[(5)].DieAnim(dirVect);
						
						unitsMap.Remove((5));
					}
					else if(unitsMap.ContainsKey((2))) {
						unitsMap[(2)].DieAnim(dirVect);
						
						unitsMap.Remove((2));
					}
					else if(unitsMap.ContainsKey((1))) {
						unitsMap[(1)].DieAnim(dirVect);
						
						unitsMap.Remove((1));
					}
				}else if(dirVect.x == 0 && dirVect.y < 0) {
					
					// Triples 0-4-8, 3-6-7 and 1-2-5.
					if(unitsMap.ContainsKey(0)) {
						unitsMap[0].DieAnim(dirVect);
						
						unitsMap.Remove((0));
					}
					else if(unitsMap.ContainsKey((4))) {
						unitsMap[(4)].DieAnim(dirVect);
						
						unitsMap.Remove((4));
					}
					else if(unitsMap.ContainsKey((8))) {
						unitsMap[(8)].DieAnim(dirVect);
						
						unitsMap.Remove((8));
					}
					
					if(unitsMap.ContainsKey((3))) {
						unitsMap[(3)].DieAnim(dirVect);
						
						unitsMap.Remove((3));
					}
					else if(unitsMap.ContainsKey((6))) {
						unitsMap[(6)].DieAnim(dirVect);
						
						unitsMap.Remove((6));
					}
					else if(unitsMap.ContainsKey((7))) {
						unitsMap[(7)].DieAnim(dirVect);
						
						unitsMap.Remove((7));
					}
					
					if(unitsMap.ContainsKey((1))) {
						unitsMap[(1)].DieAnim(dirVect);
						
						unitsMap.Remove((1));
					}
					else if(unitsMap.ContainsKey((2))) {
						unitsMap[(2)].DieAnim(dirVect);
						
						unitsMap.Remove((2));
					}
					else if(unitsMap.ContainsKey((5))) {
						unitsMap[(5)].DieAnim(dirVect);
						
						unitsMap.Remove((5));
					}
				}else if(dirVect.x > 0 && dirVect.y == 0) {
					// Triples 6-4-2, 7-8-5 and 3-0-1.
					if(unitsMap.ContainsKey(6)) {
						unitsMap[6].DieAnim(dirVect);
						
						unitsMap.Remove(6);
					}
					else if(unitsMap.ContainsKey(4)) {
						unitsMap[4].DieAnim(dirVect);
						
						unitsMap.Remove(4);
					}
					else if(unitsMap.ContainsKey(2)) {
						unitsMap[2].DieAnim(dirVect);
						
						unitsMap.Remove(2);
					}
					
					if(unitsMap.ContainsKey(7)) {
						unitsMap[7].DieAnim(dirVect);
						
						unitsMap.Remove(7);
					}
					else if(unitsMap.ContainsKey(8)) {
						unitsMap[8].DieAnim(dirVect);
						
						unitsMap.Remove(8);
					}
					else if(unitsMap.ContainsKey(5)) {
						unitsMap[5].DieAnim(dirVect);
						
						unitsMap.Remove(5);
					}
					
					if(unitsMap.ContainsKey(3)) {
						unitsMap[3].DieAnim(dirVect);
						
						unitsMap.Remove(3);
					}
					else if(unitsMap.ContainsKey(0)) {
						unitsMap[0].DieAnim(dirVect);
						
						unitsMap.Remove(0);
					}
					else if(unitsMap.ContainsKey(1)) {
						unitsMap[1].DieAnim(dirVect);
						
						unitsMap.Remove(1);
					}
				}else if(dirVect.x < 0 && dirVect.y == 0) {
					// Triples 2-4-6, 5-8-7 and 1-0-3.
					if(unitsMap.ContainsKey(2)) {
						unitsMap[2].DieAnim(dirVect);
						
						unitsMap.Remove(2);
					}
					else if(unitsMap.ContainsKey(4)) {
						unitsMap[4].DieAnim(dirVect);
						
						unitsMap.Remove(4);
					}
					else if(unitsMap.ContainsKey(6)) {
						unitsMap[6].DieAnim(dirVect);
						
						unitsMap.Remove(6);
					}
					
					if(unitsMap.ContainsKey(5)) {
						unitsMap[5].DieAnim(dirVect);
						
						unitsMap.Remove(5);
					}
					else if(unitsMap.ContainsKey(8)) {
						unitsMap[8].DieAnim(dirVect);
						
						unitsMap.Remove(8);
					}
					else if(unitsMap.ContainsKey(7)) {
						unitsMap[7].DieAnim(dirVect);
						
						unitsMap.Remove(7);
					}
					
					if(unitsMap.ContainsKey(1)) {
						unitsMap[1].DieAnim(dirVect);
						
						unitsMap.Remove(1);
					}
					else if(unitsMap.ContainsKey(0)) {
						unitsMap[0].DieAnim(dirVect);
						
						unitsMap.Remove(0);
					}
					else if(unitsMap.ContainsKey(3)) {
						unitsMap[3].DieAnim(dirVect);
						
						unitsMap.Remove(3);
					}
				}
				
				
				// Example: a full nine loses three to leave six, then three more to leave three. A
				// squad left with two after the direction kills loses both here, and one left with
				// four loses slot 4 if present.
				int count = unitsMap.Count;	
				if(count < 3) { // usuwamy całe squady z 1_3 i 2_3 (ale nie 4_6!!!) 

					List<int> keys = new List<int>(unitsMap.Keys);
					for(int i = 0; i < keys.Count; i++) {
						unitsMap[keys[i]].DieAnim(dirVect);
						unitsMap.Remove(keys[i]);
						
					}
				}else if(count == 4) { // jeżeli mamy ilość 4_9 sprawdzamy czy nie zabiliśmy ilość musi być równa 4 jeżeli jest mniejsza zabijamy dowódcę.
					if(unitsMap.ContainsKey(4)) {
						unitsMap[4].DieAnim(dirVect);
						unitsMap.Remove(4);
					}
				}
			} else if(unitParams.armyType == UnitParams.ArmyType.Horse) { // kawaleria trafiony ginie tylko jeden zawsze
				// Horse: scans slots 0 to 8 and kills only the first one present.
				for(int i = 0; i < 9; i++) {
					if(unitsMap.ContainsKey(i)) {
						unitsMap[i].DieAnim(dirVect);
						unitsMap.Remove(i);
						break;
					}
				}
			}else if(unitParams.armyType == UnitParams.ArmyType.Generall && unitsMap.ContainsKey(4) && unitParams.CurrentLive <= 0) { // dowódca ginie tylko jeden zawsze
				unitsMap[4].DieAnim(dirVect);
				unitsMap.Remove(4);
			}
			
		}
		// Survivors play the defend animation whether or not the roll hit.
		foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
			userPair.Value.DeffendAnim(dirVect);
		}
		#endregion
		if(unitParams.CurrentLive <= 0) {
			// Invoke looks the method up by name, so renaming RemoveSquad needs this string
			// changed too. The delay lets the death animation play first.
			Invoke ("RemoveSquad", unitParams.DieAnimTime);
		}
		
	}


	/// <summary>
	/// Takes the squad out of play. It releases the move lock, takes the GameSettings from the last
	/// GameController-tagged object that has one, drops this squad from army and frees both its
	/// tiles. Losing a Generall lowers MaxActions by one for every remaining squad of its side and
	/// refills ActionsLeft to it; for example, 3 becomes 2, with 2 left. The win check runs last,
	/// and the object is deactivated even if no manager was found.
	/// </summary>
	public void RemoveSquad() {	
		Debug.Log("RemoveSquad");
		GameSettings.lockMove = false;
		GameSettings gameManager = null;
		GameObject[] objects = GameObject.FindGameObjectsWithTag("GameController");
		foreach(GameObject item in objects) {
			GameSettings temp = item.GetComponent<GameSettings>();
			if(temp) {
				gameManager = temp;
			}
		}
		
		if(gameManager != null) {
			
			gameManager.army.Remove(this);
			lastTile_.setUnitOnTile(null);
			walkTile_.setUnitOnTile(null);

			if(unitParams.armyType == UnitParams.ArmyType.Generall) {
				foreach(Squad item in gameManager.army) {
					if(item.armySide == armySide) {
						item.unitParams.MaxActions--;
						item.unitParams.ActionsLeft = item.unitParams.MaxActions;
					}
				}
			}
			
			// Only for a removed non-player squad, and only while a squad is selected, is that
			// selection passed to SelectUnit by reference.
			if(GameSettings.selectedSquad != null && !isPlayer) {
				gameManager.SelectUnit(ref GameSettings.selectedSquad);
			}
			
			gameManager.CheckWhoWin(gameManager.army);
		}
		this.gameObject.SetActive(false);
	}


	private bool leftRight;
	private bool upDown;
	/// <summary>
	/// Re-lays out a partly killed formation onto unitsLocalPositions for the given direction, and
	/// only an x of exactly -1 or 1 changes anything. When x equals y, slots are taken in a
	/// straight run; otherwise they follow a fixed order. -1 reads forward and 1 reads backward,
	/// one slot per soldier, in the order unitsMap enumerates.
	/// </summary>
	private void SetUnitsLocalPositions(Vector3 dirVect) {
		if(dirVect.x != 0) {
			int count = 0;
			
			// jeżeli wartość x jest taka sama jak y - lecimy na ukos - patrz PathNode_B
			if(dirVect.x == dirVect.y) {
				// dla wojowników lub łuczników
				if(unitParams.armyType == UnitParams.ArmyType.Archer || unitParams.armyType == UnitParams.ArmyType.Warrior) {
					// A full nine keeps its placement. Example: six soldiers with x -1 take slots
					// 0 to 5, and with x 1 take slots 8 down to 3.
					if(unitsMap.Count != 9) {
						if(dirVect.x == -1) {
							leftRight = true;
							count = 0;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count++];
							}
						}else if(dirVect.x == 1) {
							leftRight = false;
							count = 8;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count--];
							}
						}
					}
				}else if(unitParams.armyType == UnitParams.ArmyType.Horse) {// dla kawalerii
					// Horse squads with three riders take slots 3, 4, 5 (or 5, 4, 3), two riders
					// take 3 and 5, and a lone rider takes slot 4.
					if(unitsMap.Count == 3) {
						if(dirVect.x == -1) {
							leftRight = true;
							count = 3;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
								count++;
							}
						
						}else if(dirVect.x == 1) {
							leftRight = false;
							count = 5;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
								count--;
							}
						
						}
					}
					if(unitsMap.Count == 2) {
						if(dirVect.x == -1) {
							leftRight = true;
							count = 3;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
								count += 2;
							}
						}else if(dirVect.x == 1) {
							leftRight = false;
							count = 5;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
								count -= 2;
							}
						}
					}
					if(unitsMap.Count == 1) {
						if(dirVect.x == -1) {
							leftRight = true;
							count = 4;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
							}
						}else if(dirVect.x == 1) {
							leftRight = false;
							count = 4;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
							}
						}
					}
				}
			} else if(dirVect.x != dirVect.y) {
				// Archers and warriors below nine read currOffsetTable from its start for -1 and
				// from its end for 1, one entry per soldier.
				if (unitParams.armyType == UnitParams.ArmyType.Archer || unitParams.armyType == UnitParams.ArmyType.Warrior) {
					if(unitsMap.Count != 9) {
						if(dirVect.x == -1) {
							upDown = true;
							count = 0;
							int[] currOffsetTable = new int[] { 2, 5, 8, 1, 4, 7, 0, 3, 6 };
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[currOffsetTable[count++]];
							}
							
						}else if(dirVect.x == 1) {
							upDown = false;
							count = 8;
							int[] currOffsetTable = new int[] { 2, 5, 8, 1, 4, 7, 0, 3, 6 };
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[currOffsetTable[count--]];
							}
						}
					}
				}else if(unitParams.armyType == UnitParams.ArmyType.Horse) {
					// Horse: three riders take slots 1, 4, 7 (or 7, 4, 1), two take 1 then 7 (or 7
					// then 1), and one takes slot 4.
					if(unitsMap.Count == 3) {
						if(dirVect.x == -1) {
							upDown = true;
							count = 1;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
								count += 3;
							}
						}else if(dirVect.x == 1) {
							upDown = false;
							count = 7;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
								count -= 3;
							}
						}
					}else if(unitsMap.Count == 2) {
						if(dirVect.x == -1) {
							upDown = true;
							count = 1;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
								count = 7;
							}
						}else if(dirVect.x == 1) {
							upDown = false;
							count = 7;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
								count = 1;
							}
						}
					}else if(unitsMap.Count == 1) {
						if(dirVect.x == -1) {
							upDown = true;
							count = 4;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
							}
						}else if(dirVect.x == 1) {
							upDown = false;
							count = 4;
							foreach(KeyValuePair<int, UnitAnimations> userPair in unitsMap) {
								userPair.Value.transform.localPosition = unitsLocalPositions[count];
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Lays out the formation for the step direction, then starts every active soldier's walk
	/// animation with it.
	/// </summary>
	public void MoveVector(Vector3 dirVect) {
		SetUnitsLocalPositions(dirVect);
		units_ = GetComponentsInChildren<UnitAnimations>();
		foreach (UnitAnimations child in units_) {
			child.walkToAnim(dirVect);
		}
	}
	
	/// <summary>
	/// Makes the same animation call with the given direction, but without the re-layout.
	/// </summary>
	public void Stop(Vector3 dirVect) {
		units_ = GetComponentsInChildren<UnitAnimations>();
		foreach (UnitAnimations child in units_) {
			child.walkToAnim(dirVect);
		}
	}

	
	/// <summary>
	/// Like Stop, but over a given array and with a random pause of up to 0.01 s between soldiers.
	/// </summary>
	IEnumerator RandomStop(Vector3 dirVect, UnitAnimations[] units) {
		foreach (UnitAnimations child in units) {
			child.walkToAnim(dirVect);
			yield return new WaitForSeconds(0.01f * UnityEngine.Random.value);
		}
	}
	
	
	/// <summary>
	/// A tile counts as reachable when a path from walkTile_ exists and its node count is at most
	/// actionsLeft; zero or fewer actions fail at once. The count is of nodes, so where the path
	/// includes the start tile, as MoveAStar's does, a tile two steps away needs actionsLeft of 3.
	/// </summary>
	public bool canMoveTo(TileProperties dirVect, int actionsLeft, bool goalAsEmpty = true) {
		if(actionsLeft <= 0) {
			return false;
		}
		
		List<PathNode> path = AStarHelper.Calculate(walkTile_.pathNode, dirVect.pathNode, false, goalAsEmpty);
		if(path != null && path.Count <= actionsLeft) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Measures path distance, not straight-line distance. As a side effect, it flags close range
	/// (distance 0 or 1) on every soldier of an archer squad. Example: with attackRange 2, a tile
	/// three steps away fails.
	/// </summary>
	private bool canAttack(TileProperties dirVect, int actionsLeft, int attackRange) {
		if(actionsLeft <= 0) {
			return false;
		}
		int distance = GetDistanceToTile(walkTile_, dirVect);
		
		
		if(unitParams.armyType == UnitParams.ArmyType.Archer) {
			bool closeRange = distance <= 1;
			foreach (UnitAnimations child in units_) {
				child.archerInCloseRange = closeRange;
			}
		}
		
		return attackRange >= distance && actionsLeft > 0;
	}

	/// <summary>
	/// Steps between two tiles, computed as the path's node count minus one, so four nodes give 3.
	/// The call relies on Calculate returning a list.
	/// </summary>
	public int GetDistanceToTile(TileProperties currentTile, TileProperties finalTile) {
		return AStarHelper.Calculate(currentTile.pathNode, finalTile.pathNode, true, false).Count - 1;
	}
	
}
