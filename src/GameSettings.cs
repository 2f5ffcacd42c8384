/*
 * Runs the turn-based battle scene. Update turns taps and clicks into selecting squads, moving
 * them, or attacking. Static flags track whose turn it is, whether an ordered action is still
 * playing (lockMove), and whether input is live (inBattle). EndTurn hands control to AiScript once
 * lockMove clears and the szarfa banner is hidden. CheckWhoWin ends the battle when only one side
 * has squads left. The confirm box switches tiles and squads between the Ignore Raycast and
 * Default layers, so clicks cannot reach the board while the box is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameSettings : MonoBehaviour {

    /// <summary>
    /// Holds squads of both sides. Start replaces it with an empty list before armyloader.LoadUnits
    /// runs. Win, Lose, RenewActions and the confirm-box layer switches all walk this list.
    /// </summary>
    public List<Squad> army;    
    public ArmyLoader armyloader;
    public GameObject selectedUnit;
    public GameObject mapTiles;
    public ArmySettings.Armyside currentSideTurn;
    public int TurnNumber = 0;

    public UILabel debugInfo;

    /// <summary>
    /// Cached once in Start from every TileProperties under mapTiles, including nested children.
    /// ClearTiles and both confirm-box methods iterate it, so it must be filled before they run.
    /// </summary>
    private TileProperties[] mapTilesProp_;
    
    private Squad selectedPlayerSquad;

    /// <summary>
    /// Backing pair for playerTurn and AiTurn. Each property setter writes both fields as
    /// opposites.
    /// </summary>
    private static bool _playerTurn;
    private static bool _AiTurn;
    /// <summary>
    /// Set true in Start, where playerTurn is true, and again just before the AI turn is started.
    /// </summary>
    public static bool playerIsStopped;
    /// <summary>
    /// True while a player-ordered move or attack is in progress. It blocks new orders and
    /// deselection in Update, and CheckForEndOfTurn waits for it to turn false. Win and Lose clear
    /// it; CheckWhoWin sets it to freeze the board.
    /// </summary>
    public static bool lockMove = false;
    /// <summary>
    /// Update ignores all input while this is false. Start and CheckWhoWin set it false.
    /// </summary>
    public static bool inBattle = false;
    /// <summary>
    /// EndTurn raises this flag when in battle, and ShowTurnInfo clears it before starting the
    /// coroutine. Back-to-back calls therefore start only one banner.
    /// </summary>
    [HideInInspector]
    public bool showTurnInfo = false;

    [HideInInspector]
    public AiScript aiScript;

    /// <summary>
    /// The getter recomputes _playerTurn from _AiTurn, so the two always read as opposites. For
    /// example, after playerTurn = false, AiTurn reads true.
    /// </summary>
    public static bool playerTurn {
        get {
            _playerTurn = !_AiTurn;
            return _playerTurn;
        }
        set {
            _playerTurn = value;
            _AiTurn = !_playerTurn;
        }
    }

    /// <summary>
    /// Mirror of playerTurn: the getter derives _AiTurn from _playerTurn.
    /// </summary>
    public static bool AiTurn{
        get {
            _AiTurn = !_playerTurn;
            return _AiTurn;
        }
        set {
            _AiTurn = value;
            _playerTurn = !_AiTurn;
        }
    }

    /// <summary>
    /// Null when nothing is selected. It is written by Start, SelectUnit and DeselectUnit.
    /// </summary>
    public static Squad selectedSquad = null;

    //Singleton Pattern
    public static GameSettings Instance;

    void ShowTurnInfo(float time = 2.0f) {
        if (showTurnInfo) {
            showTurnInfo = false;
            StartCoroutine(TurnInfoCor());
        }
    }

    /// <summary>
    /// On the player's turn the banner stays up until the left mouse button is released, checked
    /// once per frame. playerTurn is read again after that wait, so if the turn changed meanwhile,
    /// the enemy banner follows and hides itself after szarfa.lifeTime.
    /// </summary>
    IEnumerator TurnInfoCor() {
        var szarfa = HUD_Control.Instance.szarfa;
        if (playerTurn) {
            szarfa.isShown = true;
            szarfa.SetPlayer();
            szarfa.ShowAnim();
            while (!Input.GetMouseButtonUp(0)) {
                yield return null;
            }
            szarfa.HideAnim();
           
        }

        if (!playerTurn) {
            szarfa.isShown = true;
            szarfa.SetEnemy();
            szarfa.ShowAndHideAnim(szarfa.lifeTime);
            yield return null;
        }
    }

    /// <summary>
    /// The first instance to wake becomes Instance. Later ones keep running but never replace it.
    /// </summary>
    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    /// <summary>
    /// Order matters here. mapTilesProp_ and army must be set before HideConfirmBox loops over
    /// them. Static flags are reset because static fields keep their values across scene loads.
    /// </summary>
    void Start() {
        inBattle = false;
        Squad.isAttackStarted = false;
        HUD_Control.Instance.szarfa.Hide();
        army = new List<Squad>();
        mapTilesProp_ = mapTiles.GetComponentsInChildren<TileProperties>();
        armyloader.LoadUnits(false);

        aiScript = GetComponent<AiScript>();

        selectedSquad = null;
        //setting initial state
        playerTurn = true;
        playerIsStopped = playerTurn;

        HideConfirmBox();

        // A hardware button press opens the confirm box. ShowConfirmBox then registers
        // HideConfirmBox, which removes itself when it runs.
        HardwareButtonService.AddListener(ShowConfirmBox);
    }

    /// <summary>
    /// SceneManager.LoadScene takes effect after the current frame, so the check below still sees
    /// this scene's HUD. If the confirm box is open, the attacked province is passed to
    /// ConquerProvince with false and Army becomes a new array of four zeros.
    /// </summary>
    public void ExitToMapScene(){
        Debug.Log("CapitolButton");
        SceneManager.LoadScene("MapScene");
        if (HUD_Control.Instance.confirmBox.activeSelf) {
            var res = Game_Resources.FindGameResources();
            if (res) {
                res.ConquerProvince(res.AttackedProvinceId, false);
                res.Army = new int[4];
            }
            Debug.Log("Surrender - Army lost");
        }
    }

    /// <summary>
    /// Moving every tile and squad to Ignore Raycast keeps the Physics2D.Raycast in Update from
    /// hitting them while the box is shown. The early return only skips ArmyPickFrame when it does
    /// not exist.
    /// </summary>
    public void ShowConfirmBox() {
        HardwareButtonService.AddListener(HideConfirmBox);
        HUD_Control.Instance.confirmBox.SetActive(true);
        foreach (TileProperties e in mapTilesProp_) {
            e.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        }
        foreach (Squad e in army) {
            e.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        }
        if (ArmyPickFrame.Instance == null) return;
        ArmyPickFrame.Instance.SetUnClickableLayer();
    }

    /// <summary>
    /// Puts tiles and squads back on the Default layer, whatever layer they had before
    /// ShowConfirmBox ran.
    /// </summary>
    public void HideConfirmBox() {
        HardwareButtonService.RemoveListener(HideConfirmBox);
        HUD_Control.Instance.confirmBox.SetActive(false);
        foreach (TileProperties e in mapTilesProp_) {
            e.gameObject.layer = LayerMask.NameToLayer("Default");
        }
        foreach (Squad e in army) {
            e.gameObject.layer = LayerMask.NameToLayer("Default");
        }
        if (ArmyPickFrame.Instance == null) return;
        ArmyPickFrame.Instance.SetClickableLayer();
    }

    /// <summary>
    /// Seconds the current touch has been held. It is used to tell a quick tap from a drag or long
    /// press. Mouse input never raises it, so mouse clicks always pass the 0.2 s check.
    /// </summary>
    float touchTimer = 0.0f;
    void Update() {
        if (!inBattle) return;
        // A dragging or multi-finger touch only adds time and skips click handling for this frame.
        // A release after a drag therefore usually fails the 0.2 s test.
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) || Input.touchCount > 1) {
            touchTimer += Time.deltaTime;
            return;
        }
        if (Input.touchCount > 0) {
            touchTimer += Time.deltaTime;
        }

        if (Input.GetMouseButtonUp(0) && playerTurn) {
                // Example: at 60 fps, a touch held 13 frames gives about 0.217 s, so its release
                // is treated as a hold and ignored. Either way the timer is reset for the next
                // touch.
                if (touchTimer > 0.2f) {
                    touchTimer = 0.0f;
                    return;
                }
                touchTimer = 0.0f;
                // A raycast with a zero direction returns the collider lying under the clicked
                // world point, if any.
                Vector3 vec = 
                    Camera.main.ScreenToWorldPoint(Input.mousePosition);
                var p = new Vector2(vec.x, vec.y);
                RaycastHit2D hit = Physics2D.Raycast(p, Vector2.zero);
            
                if (hit) {
                    Debug.Log("HIT" + hit.collider.name);
                    Squad sq = hit.collider.GetComponent<Squad>();

                    if (sq) {//CLICK W POLE ZE SQUADEM
                        Debug.Log("click w pole ze squadem");
                        // With nothing selected, a squad of either side can be selected, so enemy
                        // ranges can also be inspected.
                        if(selectedSquad == null){//NIE MA ZAZNACZONEJ JEDNOSTKI
                            Debug.Log("nie ma zaznaczonej jednostki jeszcze");
                            if(sq.armySide == ArmySettings.Armyside.Player){//CLICK W PLAYER SIDE
                                
                                Debug.Log("click w player side - zaznaczyc");
                                SelectUnit(ref sq);
                                selectedSquad.PlaySelectSound();
                            }else if(sq.armySide == ArmySettings.Armyside.Enemy){//CLICK W ENEMY SIDE
                                Debug.Log("click w enemy side - zaznaczyc");
                                SelectUnit(ref sq);
                                selectedSquad.PlaySelectSound();
                            }
                        }else{//JEDNOSTKA JUZ ZAZNACZONA
                            Debug.Log("jednostka juz zaznaczona");
                            
                            if(selectedSquad.armySide == ArmySettings.Armyside.Player){//MAMY WYBRANA JEDNOSTKE Playera
                                Debug.Log("mamy wybrana jednostke playera");
                                // Clicking the selected player squad again deselects it, unless an
                                // ordered action is still running.
                                if(sq == selectedSquad){//CLICK W JA DRUGI RAZ - odznacz
                                    Debug.Log("click w ta sama jednostke");
                                    if(lockMove){
                                        Debug.Log("lockMove - true - nic");
                                    }else{//LOCKMOVE FALSE
                                        Debug.Log("lockMove - false - deselect");
                                        DeselectUnit();
                                    }
                                }else{
                                    if(sq.armySide == ArmySettings.Armyside.Player){//CLICK W INNA JEDNOSTKE PLAYERA
                                        if(lockMove){
                                            Debug.Log("click w inna jednostke playera - lockMove True - nie zaznaczaj");
                                        }else{
                                            Debug.Log("click w inna jednostke playera - zaznaczyc");
                                            SelectUnit(ref sq);
                                            selectedSquad.PlaySelectSound();
                                        }
                                    }else if(sq.armySide == ArmySettings.Armyside.Enemy){//CLICK W JEDNOSTKE ENEMY
                                        Debug.Log("click w jednostke enemy - sprawdzic czy da sie zaatakowac");
                                        // Orders need an idle squad, the player's turn and no
                                        // running action. Any other state just logs and keeps the
                                        // selection.
                                        if(selectedSquad.isIdle && playerTurn && !lockMove){
                                            bool enableAttack = selectedSquad.canAttackUnit(sq);
                                            if(enableAttack){
                                                Debug.Log("enemy w zasiegu ataku - atak");
                                                selectedSquad.AttackUnit(sq);
                                                lockMove = true;    
                                                // Selecting the same squad again re-runs ShowRange
                                                // after the attack, so its shown ranges are redrawn.
                                                SelectUnit(ref selectedSquad);
                                            }else{
                                                // The enemy is out of direct reach but a tile beside
                                                // it is in walk range with an action left, so the
                                                // squad walks up first and then attacks.
                                                if(selectedSquad.tilesInWalkRange.Contains(sq.walkTile_) && !lockMove){
                                                    Debug.Log("enemy w zasiegu chodzenia - podejsc i wtedy zaatakowac");
                                                    // The last node of the returned path gives the tile
                                                    // the squad stops on. A null or empty path leaves
                                                    // tpropNeigh null, so no order is given and lockMove
                                                    // stays false.
                                                    List<PathNode> path = AStarHelper.Calculate(selectedSquad.walkTile_.pathNode, sq.walkTile_.pathNode, false, true);
                                                    TileProperties tpropNeigh = null;
                                                    if(path!=null && path.Count>0)              
                                                        tpropNeigh = path[path.Count-1].tile;
                                                    if(tpropNeigh!=null){
                                                        selectedSquad.MoveToAndAttack(sq, tpropNeigh);
                                                        tpropNeigh = null;
                                                        lockMove = true;
                                                    }
                                                }else{
                                                    Debug.Log("clicked enemy za daleko - deselect");
                                                    DeselectUnit();
                                                }
                                            
                                            }
                                        }else{
                                            Debug.Log("player squad zajety - nic");
                                        }
                                    }
                                }

                            }else if(selectedSquad.armySide == ArmySettings.Armyside.Enemy){//MAMY WYBRANA JEDNOSTKE Enemy
                                Debug.Log("mamy wybrana jednostke enemy");
                                // While an enemy squad is selected, clicks on squads only move the
                                // selection; no order is ever given and lockMove is not checked.
                                if(sq == selectedSquad){//CLICK W JA DRUGI RAZ - nic
                                    Debug.Log("click w ta sama jednostke - nic");
                                }else{
                                    if(sq.armySide == ArmySettings.Armyside.Enemy){//CLICK W INNA JEDNOSTKE ENEMY
                                        Debug.Log("click w inna jednostke enemy - zaznaczyc");
                                        SelectUnit(ref sq);
                                        selectedSquad.PlaySelectSound();
                                    }else if(sq.armySide == ArmySettings.Armyside.Player){//CLICK W JEDNOSTKE Player
                                        Debug.Log("click w jednostke playera - zaznaczyc");
                                        SelectUnit(ref sq);
                                        selectedSquad.PlaySelectSound();
                                    }
                                }
                            }
                        }
                       
                    }else{//CLICK W POLE BEZ SQUADA
                        // A hit with no Squad component lands here. That covers tiles as well as
                        // any other collider.
                        Debug.Log("click w pole bez squada");
                        if(selectedSquad == null){//NIE MA ZAZNACZONEJ JEDNOSTKI JESZCZE
                            Debug.Log("nie ma zaznaczonej jednostki jeszcze");
                        }else{
                            if(selectedSquad.armySide == ArmySettings.Armyside.Player){//BYLA WYBRANA JEDNOSTKA PLAYERA
                                Debug.Log("byla wybrana jednostka playera - sprawdzic czy click w pole z tilem");
                                // A collider without TileProperties counts as empty ground.
                                TileProperties tprop = hit.collider.GetComponent<TileProperties>();
                                if(tprop == null){
                                    Debug.Log("click w puste pole");
                                    if(lockMove){
                                        Debug.Log("lockMove true - nic");
                                    }else{
                                        Debug.Log("lockMove false - deselect");
                                        DeselectUnit();
                                    }
                                }else{
                                    if(selectedSquad.isIdle && playerTurn && !lockMove){
                                        Debug.Log("click w pole z tilesem");
                                        // Moves are only allowed into tiles listed in
                                        // tilesInWalkRange. lockMove then blocks further orders
                                        // until it is cleared.
                                        if(selectedSquad.tilesInWalkRange.Contains(tprop)){
                                            Debug.Log("clicked tile w zasiegu - idz to tila");
                                            selectedSquad.MoveAStar(tprop);
                                            lockMove = true;
                                        }else{
                                            Debug.Log("clicked tile za daleko");
                                            if(lockMove){
                                                Debug.Log("lockMove true - nic");
                                            }else{
                                                Debug.Log("lockMove false - deselect");
                                                DeselectUnit();
                                            }
                                        }
                                    }else{
                                        Debug.Log("!selectedSquad.isIdle lub  !playerTurn lub lockMove");
                                        if(lockMove){
                                                Debug.Log("lockMove true - nic");
                                        }else{
                                            Debug.Log("lockMove false - deselect");
                                            DeselectUnit();
                                        }
                                    }
                                }
                            }else if(selectedSquad.armySide == ArmySettings.Armyside.Enemy){//BYLA WYBRANA JEDNOSTKA ENEMY
                                // An enemy selection is dropped on any click that does not hit a
                                // squad.
                                Debug.Log("byla wybrana jednostka enemy - deselect");
                                DeselectUnit();
                            }
                        }
                    }
                }else{//NULL HIT
                    Debug.Log("NULL HIT - nic");
                }
        }
    }

    //---------------------------------
    public void ClearTiles() {
        // ClearTiles calls setTilesEnabled(false, false, true, null) on every cached tile. This is
        // how ranges drawn by SelectUnit are removed.
        foreach (TileProperties t in mapTilesProp_) {
            t.setTilesEnabled(false, false, true, null);
        }
    }
    /// <summary>
    /// Calls ShowRange(false) and then ShowRange(true) on the new selection, and hands it to
    /// StatsBoxManager. Callers may pass selectedSquad itself to refresh the current selection.
    /// </summary>
    public void SelectUnit(ref Squad newSelection) {//ZAZNACZAM I POKAZUJE WALK TILE I ATTTACK TILE
        selectedSquad = newSelection;
        selectedSquad.ShowRange(false);
        selectedSquad.ShowRange(true);
        StatsBoxManager.Instance.unitSelected = selectedSquad;
    }

    /// <summary>
    /// Does nothing when no squad is selected. Passing clear = false keeps the drawn tiles on the
    /// board.
    /// </summary>
    public void DeselectUnit(bool clear = true) {
        if(selectedSquad){
            if(clear)
                ClearTiles();
            selectedSquad = null;   
            StatsBoxManager.Instance.unitSelected = selectedSquad;
        }
    }
    /// <summary>
    /// Only acts on the player's turn. It drops the selection, hides the end-turn button, flips the
    /// turn, shows the enemy banner, and starts waiting for the AI handoff. The logs run in either
    /// case.
    /// </summary>
    public void EndTurn() {
        
        if (playerTurn) {
            DeselectUnit();
            HUD_Control.Instance.btnEndTurn.SetActive(false);
            playerTurn = false;
            if (inBattle)
                showTurnInfo = true;
            Szarfa szarfa = HUD_Control.Instance.szarfa;
            szarfa.SetEnemy();
            szarfa.ShowAndHideAnim(szarfa.lifeTime);
            StartCoroutine(CheckForEndOfTurn());
        }
        Debug.Log(playerTurn + " playerTurn");
        Debug.Log(AiTurn + " AiTurn");
    }
    /// <summary>
    /// Polls every 0.4 s until no player squad is busy. The wait follows each check, so even if all
    /// are idle at once, the AI starts 0.4 s later.
    /// </summary>
    IEnumerator CheckForIdle() {
        bool isIdle = false;
        while (!isIdle) {//CEHCK FOR PLAYER SQUADS IDLE STATE
            bool idle = true;
            for (int i = 0; i < army.Count; ++i) {
                Squad s = army[i];
                if (s.isPlayer && !s.isIdle) {
                    idle = false;
                    break;
                }
            }
            isIdle = idle;
            yield return new WaitForSeconds(0.4f);
        }
        playerIsStopped = true;
        aiScript.RunAiTurn();
        Debug.Log("playerIsStopped: " + playerIsStopped);
    }
    /// <summary>
    /// Waits frame by frame, first for lockMove to clear, then for the banner to hide. Only then
    /// does it mark the player stopped and start the AI turn.
    /// </summary>
    IEnumerator CheckForEndOfTurn() {
        Szarfa szarfa = HUD_Control.Instance.szarfa;
        while (lockMove) {
            yield return null;
        }
        while (szarfa.isShown) {
            yield return null;
        }
        playerIsStopped = true;
        aiScript.RunAiTurn();
        Debug.Log(lockMove + " lockMove");
        Debug.Log("Start AI Script");
    }
    /// <summary>
    /// Refills ActionsLeft to MaxActions for squads of both sides, then clears all tiles.
    /// </summary>
    public void RenewActions() {
        foreach (Squad s in army) {
            s.unitParams.ActionsLeft = s.unitParams.MaxActions;
        }
        ClearTiles();
    }

    /// <summary>
    /// Enemy squads are gathered first and removed from the end of the separate list. The loop over
    /// army is thus finished before any RemoveSquad call.
    /// </summary>
    public void Win() {
        List<Squad> deadlist = new List<Squad>();
        for (int i = 0; i < army.Count; i++) {
            Squad item = army[i];
            if (item.armySide == ArmySettings.Armyside.Enemy) {
                deadlist.Add(item);
            }
        }
        while (deadlist.Count > 0) {
            deadlist[deadlist.Count - 1].RemoveSquad();
            deadlist.RemoveAt(deadlist.Count - 1);
        }
        ClearTiles();
        lockMove = false;
    }

    /// <summary>
    /// Same pattern as Win, applied to the player's squads.
    /// </summary>
    public void Lose() {
        List<Squad> deadlist = new List<Squad>();
        for (int i = 0; i < army.Count; i++) {
            Squad item = army[i];
            if (item.armySide == ArmySettings.Armyside.Player) {
                deadlist.Add(item);
            }
        }
        while (deadlist.Count > 0) {
            deadlist[deadlist.Count - 1].RemoveSquad();
            deadlist.RemoveAt(deadlist.Count - 1);
        }
        ClearTiles();
        lockMove = false;
    }

    /// <summary>
    /// Only when exactly one side has squads left is the summary shown: true means a player win,
    /// false an enemy win. Board input is then frozen through lockMove and inBattle. An empty list
    /// counts as neither side and only logs.
    /// </summary>
    public void CheckWhoWin(List<Squad> currentArmy){
        Debug.Log("CheckWhoWin");

        bool isPlayerArmy = false;
        bool isAiArmy = false;

        foreach (Squad squad in currentArmy){
            if(squad.armySide == ArmySettings.Armyside.Player){
                isPlayerArmy = true;
            }else if(squad.armySide == ArmySettings.Armyside.Enemy){
                isAiArmy = true;
            }
        }

        //-------------------------

        if(isPlayerArmy && isAiArmy){
            Debug.Log("Zostaly jeszcze obie armie - nikt");
        }else if(!isPlayerArmy && !isAiArmy){
            Debug.Log("Nie ma obu armii - ?");
        }else if(isPlayerArmy && !isAiArmy){
            Debug.Log("Nie ma juz armii Enemy - Player Win");
            armyloader.ShowSummaryMenu(true);
            lockMove = true;
            inBattle = false;
        }else{
            Debug.Log("Nie ma juz armii Playera - Enemy Win");
            armyloader.ShowSummaryMenu(false);
            lockMove = true;
            inBattle = false;
        }
    }

    /// <summary>
    /// Paints the A* path from the first squad in army to the clicked node, using a random tile
    /// type from 0 to 3 (Random.Range excludes the upper bound). It needs a non-empty army and a
    /// hit collider with a PathNode or a Squad.
    /// </summary>
    void DebugDrawPath(RaycastHit2D hit)
    {
        PathNode clickedNode = null;
        if(hit.collider.GetComponent<PathNode>()!=null){
            clickedNode = hit.collider.GetComponent<PathNode>();
        }else{
            clickedNode = hit.collider.GetComponent<Squad>().walkTile_.pathNode;
        }
        Debug.Log(clickedNode.tile + " clickedNode-------");
        List<PathNode> path = AStarHelper.Calculate(army[0].walkTile_.pathNode, clickedNode);
        int tileType = UnityEngine.Random.Range(0, 4);//zmienia kolor ścieżki
        Debug.Log((path!=null) + "-------------- PATH");
        if(path==null) return;
        foreach (PathNode node in path)
        {
            TileProperties tile = node.GetComponent<TileProperties>();
            tile.SetTileType((TileProperties.TileType)tileType);
        }
        Debug.Log((clickedNode.tile.unitOnTile != null) + " clickedNode.tile.unitOnTile");   
    }
}
