/*
 * Runs one level of a crate-pushing puzzle on a 20-wide grid. Start reads the level's cells from
 * the shared XML document, builds isometric sprites through CreateIsoTile and works out camera
 * limits. Update then animates the player and any pushed crate each frame and makes the camera
 * follow the player. Taps reach MovePlayerTo, which accepts straight moves onto highlighted cells,
 * pushes a crate if one lies on the line and records an undo entry; other cells go to PathFinder,
 * whose route Update walks one cell at a time. Cell flags in clickableTileArray and GameElement
 * row/column are updated together on every move and undo, and each arrival re-highlights reachable
 * cells and checks whether every chimney cell holds a crate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using ChartboostSDK;
using GoogleMobileAds.Api;

public class Game : MonoBehaviour
{   
	public GoogleAnalyticsV3 googleAnalytics;
	public GameObject Wall, GroundChimney, Gate, Lamp, Flame, Crate, Player;
	public SpriteRenderer WorldLabel;
	public TextMesh WorldLevelText;
	/// <summary>
	/// These overlays are shown and hidden by moving their local y position, not by enabling or
	/// disabling them.
	/// </summary>
	public Transform PauseScreen, OpacityScreen, HelpScreen;
	public SpriteAnimation HelpTips;
	public Button HSLeftButton, HSRightButton;
	
	public Transform LevelClearedScreen;
	public SpriteAnimation levelClearedStar1, levelClearedStar2, levelClearedStar3;
	public SpriteAnimation inGameStar1, inGameStar2, inGameStar3;
    public SpriteFont CurrentMovesText, OptimalMovesText;
	
	public Button undoButton; public SpriteAnimation undoButtonSpriteAnimation;
	public Button pauseButton;
    public Button helpButton;
	
	/// <summary>
	/// Set by PauseGame, ShowHelpScreen and ShowLevelClearedScreen, and cleared only by ResumeGame.
	/// </summary>
	public bool GameInactive = false;

	private GameObject currentPlayer;
   	private Animator playerAnimator;
   	/// <summary>
   	/// Scales grid units (32 per cell) into world units before the isometric transform. Every
   	/// position formula here uses it, so changing it rescales the whole level and the camera
   	/// limits.
   	/// </summary>
   	public float paramToIso = 0.03083f;
	
   	/// <summary>
   	/// PlayerMoveComplete turns true once the player is within half a unit of its target, and
   	/// PlayerIdle once it has fully arrived and been snapped. MovePlayerTo and UndoMove set both to
   	/// false.
   	/// </summary>
   	public bool PlayerMoveComplete = true, PlayerIdle = true;
	/// <summary>
	/// False while the crate at crateToMoveIndex is still sliding to its new cell.
	/// </summary>
	public bool crateMoveComplete = true;

    /// <summary>
    /// Becomes true once the player comes within 1.4 units of the crate being moved. Until then the
    /// crate waits, so it moves when the player reaches it. UndoMove sets it directly so the crate
    /// moves back at once.
    /// </summary>
    private bool playerPushing = false;
    /// <summary>
    /// Speed in world units per second for both the player and the crate. An undo multiplies it by
    /// 2.5 for the return trip and Update multiplies it by 0.4 on arrival, so it goes from 3.5 to
    /// 8.75 and back to 3.5.
    /// </summary>
    private float maxPlayerMoveMagnitude = 3.5f;
	
	private GlobalVariables globalVariables;
	private List<GameObject> crateList = new List<GameObject>();
    /// <summary>
    /// Used as a stack, one entry per move, formatted "row,column,crateIndex,crateRow,crateColumn".
    /// It holds the player's cell before the move and the pushed crate's index and previous cell,
    /// or -1 in the three crate fields when no crate moved, e.g. "3,5,-1,-1,-1".
    /// </summary>
    private List<string> undoList = new List<string>();

   	/// <summary>
   	/// Optimal move count from the level's moves attribute; 1000 only until Start overwrites it.
   	/// </summary>
   	private int LevelBestMoves = 1000;

    /// <summary>
    /// Total cells travelled this level; each move adds its straight-line length and UndoMove does
    /// not subtract anything.
    /// </summary>
    private int currentLevelMoves = 0;
    /// <summary>
    /// Crates met in the current direction of a SetWalkableTiles scan; reset before each of the
    /// four directions.
    /// </summary>
    private int numberOfCratesFound;

    public bool Ground_Chimney_HasTouchStart = false;
    /// <summary>
    /// Cleared in Start when the level fits the view on that axis. Update then leaves the camera's
    /// coordinate on that axis alone.
    /// </summary>
    private bool canScrollX = true, canScrollY = true;

    private bool processedFirstTile = false;
    /// <summary>
    /// World-space extent of the floor-type cells (gids 2 to 5), seeded by the first such cell.
    /// Start turns these into the range the camera centre may take.
    /// </summary>
    private float lowY = 0, highY = 0, lowX = 0, highX = 0;
    private float screenWidth;

    /// <summary>
    /// isRowMatch is 1 when the target shares the player's row value (so the column changes), 0
    /// when it shares the column value, -1 after IsLegalMove resets it and -2 when the tapped cell
    /// holds a crate. crateToMoveIndex is the crateList index of the crate on the move's line, or
    /// -1.
    /// </summary>
    private int isRowMatch = -1, crateToMoveIndex = -1;
    /// <summary>
    /// True from UndoMove until the player arrives; it reverses the facing and drives the speed
    /// boost and its reversal.
    /// </summary>
    private bool undoMove = false;
    private int GoToLevelIndex;

    private GameElement playerGameElement;
    private PathFinder pathFinder;

    /// <summary>
    /// Indices of the highlighted cells, so ClearWalkableTiles resets only those.
    /// </summary>
    private List<int> walkableTileList = new List<int> ();
    /// <summary>
    /// pathFound stays true while Update walks a PathFinder route; pathIndex counts down through
    /// finalPathList from its last entry to 0.
    /// </summary>
    public bool pathFound = false;
    private int pathIndex = 0;

    /// <summary>
    /// Array indices of gid 3 cells; the win check needs a crate on each of them.
    /// </summary>
    private List<int> chimneyTileList = new List<int>();
    /// <summary>
    /// Lets Update run the first highlight sweep once, on the first frame where
    /// createdClickableTiles is true. Later sweeps happen on each arrival.
    /// </summary>
    private bool runFirstWalkableSweep = true;

    private LevelFade FadeScript;
    public bool createdClickableTiles = false;
    /// <summary>
    /// Indexed by column*20+row-1, which equals the cell's 0-based position in the XML list. Slots
    /// for empty, wall, lamp and gate cells stay null; a null cell ends a walkable scan and fails
    /// IsLegalMove.
    /// </summary>
    public ClickableTile[] clickableTileArray;

    void Start ()
    {  
		// Forces a garbage collection before the level's objects are created.
		System.GC.Collect();
        
        helpButton.activated = true;
        pauseButton.activated = true;
        // Undo starts disabled because undoList is empty; MovePlayerTo enables it after the first
        // move.
        undoButton.activated = false;
        
		pathFinder = GetComponent<PathFinder>();
        // Puts the level-number text on the label's sorting layer so the text mesh draws with the
        // label sprite.
        WorldLevelText.gameObject.GetComponent<MeshRenderer>().sortingLayerID = WorldLabel.sortingLayerID;

		// Aspect ratio times 3.2, the same 3.2 used below as the vertical half-extent, so this is
		// the horizontal half-extent of the view; 16:9 gives about 5.69. The dimming overlay is
		// scaled to four times these half-extents.
		screenWidth = ((float)Screen.width/Screen.height)*3.2f;
        OpacityScreen.localScale = new Vector3(screenWidth*4, 12.8f, 1);

        FadeScript = GetComponent<LevelFade>();
    
        globalVariables = GameObject.Find("GlobalObject").GetComponent<GlobalVariables>();
        globalVariables.onMainMenu = false;
        WorldLevelText.text = globalVariables.currentWorld+"-"+globalVariables.currentLevel;

        // Picks the level by world and level number; world 2 level 3 selects layer "Level3" under
        // world "World2". The layer's first child holds one node per cell, each with a gid
        // attribute.
        XmlNode layerNode = globalVariables.levelXMLDocument.SelectSingleNode("//world[@name='World" + globalVariables.currentWorld + "']/layer[@name='Level" + globalVariables.currentLevel + "']");

        LevelBestMoves = int.Parse(layerNode.Attributes["moves"].Value);
        
		XmlNodeList tileList = layerNode.FirstChild.ChildNodes;
        int tileListCount = tileList.Count;
        
		int y;
		int gid;

        // One slot per cell in the list; only floor-type cells fill theirs.
        clickableTileArray = new ClickableTile[tileList.Count];
		
		for (int i = 0; i < tileList.Count; i++) {
		   XmlNode dataNode = tileList[i];
		   gid = int.Parse(dataNode.Attributes["gid"].Value);

		   // Earlier cells get larger z values: with 400 cells the first gets 400 and the last
		   // gets 1. CreateIsoTile receives the 1-based index i+1 and splits it into row and
		   // column.
		   y = tileListCount-i;
		   // gid 0 is an empty cell: nothing is created and its array slot stays null.
		   if (gid > 0) {
               CreateIsoTile(gid, i+1, y);
		   }
		}

        //convert the values to screenspace
        lowY -= 0.5f;
        highY += 1;

        lowX -= 1;
        highX += 1;

        // Shrinks the range by half a view on each side, so the camera centre never shows past the
        // padded edge. With x running from -4 to 5 after padding and a 5.69 half-width, lowX
        // becomes 1.69 and highX becomes -0.69, so X scrolling is turned off and this object is
        // centred at 0.5.
        lowX += screenWidth;
        highX -= screenWidth;
        
        lowY += 3.2f;
        highY -= 3.2f;

        // When the level fits on an axis the range is empty or inverted. The midpoint of the
        // shrunk limits equals the midpoint of the padded extent, so the level is centred.
        if (lowY >= highY) {
            canScrollY = false;
            transform.localPosition = new Vector3(transform.localPosition.x, (lowY+highY)*0.5f, 0);    
        }
        
		if (lowX >= highX) {
			canScrollX = false;
			transform.localPosition = new Vector3((lowX+highX)*0.5f, transform.localPosition.y, 0);
        }

        // The flag is cleared after use, so the help screen appears only when it has been
        // requested again.
        if (globalVariables.showHelpScreen) {
            ShowHelpScreen();
            globalVariables.showHelpScreen = false;
        }

        // RestartLevel and GoToLevelSelectScreen restore timeScale but not the audio pause set by
        // PauseGame, so the audio pause is lifted here.
        AudioListener.pause = false;

        int levelIndex;
        // Flat index into the saved star array. With 20 levels per world, world 2 level 3 gives
        // 1*20+3-1 = 22. ShowLevelClearedScreen uses the same formula, and the two must stay
        // identical.
        levelIndex = (globalVariables.currentWorld - 1) * globalVariables.levelsPerWorld + globalVariables.currentLevel - 1;
        SetInGameStars(globalVariables.LevelStarsIntArray[levelIndex]);

		// Analytics is optional; the level still starts without the component.
		if (googleAnalytics != null) {
			googleAnalytics.LogScreen ("Showing Game Screen");
			googleAnalytics.LogEvent ("Level", "Playing", "World" + globalVariables.currentWorld + ", Level" + globalVariables.currentLevel, 0);
			googleAnalytics.DispatchHits ();
		}

        // An interstitial is cached now so that ShowLevelClearedScreen can show one. The banner is
        // created once and kept hidden.
        Chartboost.cacheInterstitial( CBLocation.Default );
        RequestAdMobBanner();
    }
	
	void Update () {
        // Each axis follows the player, clamped to the limits from Start; a locked axis keeps the
        // camera's current value. A lerp factor of 1.25*deltaTime closes about 2% of the gap per
        // frame at 60 fps, so the camera trails the player.
        float posX = Camera.main.transform.localPosition.x;
        if (canScrollX) {
            posX = Mathf.Clamp(currentPlayer.transform.localPosition.x, lowX, highX);
        } 
        
        float posY = Camera.main.transform.localPosition.y;
        if (canScrollY) {
            posY = Mathf.Clamp(currentPlayer.transform.localPosition.y, lowY, highY);
        }
            
        if (canScrollX || canScrollY) {
            Vector3 newCamPos = new Vector3(posX, posY, Camera.main.transform.localPosition.z);
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, newCamPos, 1.25f * Time.deltaTime);
        }

        float row;
        float column;
        float z;

        float Tx;
        float Ty;

        float tileMoveHeightOffset;
        float playerMoveHeightOffset;

        Vector3 finalPos;

        //animate player's movement
        if (!PlayerIdle) {
            // The target is the cell already written to playerGameElement by MovePlayerTo or
            // UndoMove. The projection matches CreateIsoTile: row 1, column 0 gives -1.480 and
            // -0.493, so Tx = 0.987 and Ty = -0.987 before the 1.18 height lift.
            row = -((playerGameElement.row+0.5f)*32)*paramToIso;
            column = -((playerGameElement.column+0.5f)*32)*paramToIso;
            
            tileMoveHeightOffset = 0;
            playerMoveHeightOffset = 118;
            
            Tx = -(row - column);
            Ty = (row + column)*0.5f;
            // z is Ty plus a thousandth of Tx plus 500, so depth follows screen height and Tx
            // breaks ties. It is computed before the height lift, so the lift does not change
            // sorting.
            z = (Ty * 1000 + Tx) * 0.001f + 500;
            
            Tx -= tileMoveHeightOffset/100;
            Ty += playerMoveHeightOffset/100;
            finalPos = new Vector3(Tx, Ty, z);
            currentPlayer.transform.localPosition = Vector3.MoveTowards(currentPlayer.transform.localPosition, finalPos, maxPlayerMoveMagnitude * Time.deltaTime);
            
            // Vector2 distance ignores z, so only the on-screen position decides arrival.
            float positionDifference = Vector2.Distance(currentPlayer.transform.localPosition, finalPos);
            
            if ((!PlayerMoveComplete) && (positionDifference <= 0.5f)) {
                PlayerMoveComplete = true;
            }
            
            // On arrival the player is snapped to the target, set idle and, unless route steps
            // remain, the highlights are rebuilt and the win is checked. While a route is walked,
            // these wait for its last step.
            if (positionDifference <= 0.00125f) {
                PlayerIdle = true;
                currentPlayer.transform.localPosition = finalPos;
                SetIdle();
                 if (!pathFound) {
                    SetWalkableTiles(new Vector2(playerGameElement.row, playerGameElement.column));
                    CheckWinCondition();
                 }

                 // Reverses the 2.5× boost that SetPlayerAnimation applied for the undo trip.
                 if (undoMove) {
                    maxPlayerMoveMagnitude *= 0.4f;
                    undoMove = false;
                 }
            }
        }
        
        //animate crate's movement
        if (!crateMoveComplete) {
            Transform currentCrateTransform = crateList[crateToMoveIndex].transform;
           
            // The crate stays put until the player is within 1.4 units (a 3D distance that
            // includes z), so it starts moving once the player reaches it.
            if (!playerPushing) {
                float crateDistanceFromPlayer = Vector3.Distance(currentPlayer.transform.localPosition, currentCrateTransform.localPosition);
                if (crateDistanceFromPlayer <= 1.4f) {
                    playerPushing = true;
                }
            }
            
            if (playerPushing) {
                GameElement currentCrateGameElement = currentCrateTransform.GetComponent<GameElement>();
                row = -((currentCrateGameElement.row+0.5f)*32)*paramToIso;
                column = -((currentCrateGameElement.column+0.5f)*32)*paramToIso;
                tileMoveHeightOffset = 0;
                // 72.5 hundredths is the crate's lift, the same as in CreateIsoTile.
                playerMoveHeightOffset = 72.5f;
                Tx = -(row - column);
                Ty = (row + column)*0.5f;
                z = (Ty * 1000 + Tx) * 0.001f + 500;
                Tx -= tileMoveHeightOffset/100;
                Ty += playerMoveHeightOffset/100; 
                finalPos = new Vector3(Tx, Ty, z);
                currentCrateTransform.localPosition = Vector3.MoveTowards(currentCrateTransform.localPosition, finalPos, maxPlayerMoveMagnitude * Time.deltaTime);
                
                // The crate snaps to its cell as soon as the player has arrived, so both finish
                // together even if the crate still had distance to cover.
                if (PlayerIdle) {
                    currentCrateTransform.localPosition = finalPos;
                    crateMoveComplete = true;
                    playerPushing = false;
                }
           }  
		}

        if (runFirstWalkableSweep && createdClickableTiles) {
            SetWalkableTiles(new Vector2(playerGameElement.row, playerGameElement.column));
            runFirstWalkableSweep = false;
        }
        
        //follow path
        if (pathFound && PlayerIdle) {
            MovePlayerTo(new Vector2(pathFinder.finalPathList[pathIndex].x, pathFinder.finalPathList[pathIndex].y));
            pathIndex--;
            if (pathIndex < 0) {
                pathFound = false;
            }
        }
    }
	
    /// <summary>
    /// Creates the sprites for one cell. For floor-type cells it also registers the cell's
    /// ClickableTile and widens the camera extent.
    /// </summary>
    private void CreateIsoTile(int gid, int currentTileIndex, int zIndex) {
		//CONVERT INDEX TO ROWS AND COLUMNS
		int column = Mathf.FloorToInt(currentTileIndex / 20f);
		// Splits the 1-based index over a 20-wide grid: index 1 gives column 0 row 1, index 20
		// gives column 1 row 0 and index 21 gives column 1 row 1. column*20+row-1 therefore
		// returns the original 0-based XML position.
		int row = currentTileIndex - (20 * (column));

		// CONVERT ROW/COLUMN TO ISO
		float row2;
		float column2;
		
		// Cell centres are 32 grid units apart, scaled by paramToIso. Tx and Ty then turn them
		// into a diamond layout at half height.
		row2 = -((row+0.5f)*32)*paramToIso;
		column2 = -((column+0.5f)*32)*paramToIso;

		float Tx = -(row2 - column2);
		float Ty = (row2 + column2)*0.5f;
        float z = 0;
        
        float wallOffsetX = 0;
        float wallOffsetY = 0;

        float crateOffsetX = 0;
        float crateOffsetY = 0;

        GameObject tileObject;

        GameElement ge;
        ClickableTile ct;
        
        // gid 1 is a wall, 2 floor, 3 chimney, 4 player start, 5 crate start, 6 lamp and 7 gate.
        // Only gids 2 to 5 store a ClickableTile in the array; every other gid leaves its slot
        // null.
        switch (gid) {
        case 1:
            wallOffsetX = 0;
            wallOffsetY = 63;
            //this is a wall.
            tileObject = Instantiate(Wall, new Vector3(Tx-wallOffsetX/100, Ty+wallOffsetY/100, zIndex), Quaternion.identity) as GameObject;
            // Wall sprites have one frame per world, starting at frame 0 for world 1.
            tileObject.GetComponent<SpriteAnimation>().animationFrame = globalVariables.currentWorld-1;
            break;
        case 2:
            wallOffsetX = 0;
            wallOffsetY = 11;
            tileObject = Instantiate(GroundChimney, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, zIndex), Quaternion.identity) as GameObject;
            
            ct = tileObject.GetComponent<ClickableTile>();
            // Floor frames come in blocks of five per world: +0 and +1 alternate in a
            // checkerboard, +2 is the chimney, +3 is the highlight shared by both floor shades and
            // +4 is the highlighted chimney. In world 2, an even cell shows frame 5 and highlights
            // as frame 8.
            if ((row + column) %2 == 0) {
                tileObject.GetComponent<SpriteAnimation>().animationFrame = (globalVariables.currentWorld - 1) * 5;

                ct.ClearTileFrame = (globalVariables.currentWorld - 1) * 5;
                ct.WalkableTileFrame = ((globalVariables.currentWorld - 1) * 5) + 3;
            } else {
                tileObject.GetComponent<SpriteAnimation>().animationFrame = (globalVariables.currentWorld - 1) * 5 + 1;

                ct.ClearTileFrame = (globalVariables.currentWorld - 1) * 5 + 1;
                ct.WalkableTileFrame = ((globalVariables.currentWorld - 1) * 5) + 1 + 2;
            }

            clickableTileArray[column*20+row-1] = ct;
            ge = tileObject.GetComponent<GameElement>();
            ge.row = row;
            ge.column = column;
            break;
        case 3:
            //this is a chimney.
            wallOffsetX = 0;
            wallOffsetY = 11;
            tileObject = Instantiate(GroundChimney, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, zIndex), Quaternion.identity) as GameObject;
            tileObject.GetComponent<SpriteAnimation>().animationFrame = (globalVariables.currentWorld - 1) * 5+2;

            ct = tileObject.GetComponent<ClickableTile>();
            
            ct.ClearTileFrame = (globalVariables.currentWorld - 1) * 5 + 2;
            ct.WalkableTileFrame = ((globalVariables.currentWorld - 1) * 5 + 2) + 2;

            clickableTileArray[column*20+row-1] = ct;
            // Only gid 3 cells count toward the win, so player and crate start cells are never
            // goals.
            chimneyTileList.Add(column*20+row-1);
            ge = tileObject.GetComponent<GameElement>();
            ge.row = row;
            ge.column = column;
            break;
        case 4:
            //this is the player.
            wallOffsetX = 0;
            wallOffsetY = 11;
            tileObject = Instantiate(GroundChimney, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, zIndex), Quaternion.identity) as GameObject;
            
            ct = tileObject.GetComponent<ClickableTile>();
            if ((row + column) %2 == 0) {
                tileObject.GetComponent<SpriteAnimation>().animationFrame = (globalVariables.currentWorld - 1) * 5;

                ct.ClearTileFrame = (globalVariables.currentWorld - 1) * 5;
                ct.WalkableTileFrame = ((globalVariables.currentWorld - 1) * 5) + 3;
            } else {
                tileObject.GetComponent<SpriteAnimation>().animationFrame = (globalVariables.currentWorld - 1) * 5 + 1;

                ct.ClearTileFrame = (globalVariables.currentWorld - 1) * 5 + 1;
                ct.WalkableTileFrame = ((globalVariables.currentWorld - 1) * 5) + 1 + 2;
            }

            ct.hasPlayer = true;
            clickableTileArray[column*20+row-1] = ct;
            ge = tileObject.GetComponent<GameElement>();
            ge.row = row;
            ge.column = column;
            
            // The player sprite uses the same depth formula as Update instead of zIndex, so it
            // sorts the same way before and during movement.
            z= (Ty * 1000 + Tx) * 0.001f + 500;
            
            wallOffsetX = 0;
            // This 118 is also the offset the camera extent below uses for this cell.
            wallOffsetY = 118;

            currentPlayer = Instantiate(Player, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, z), Quaternion.identity) as GameObject;
            playerAnimator = currentPlayer.GetComponent<Animator>();
            // playerGameElement is the player's logical cell; the lookup below writes to the same
            // component.
            playerGameElement = currentPlayer.GetComponent<GameElement>();

            ge = currentPlayer.GetComponent<GameElement>();
            ge.row = row;
            ge.column = column;
            break;
        case 5:
            //this is a crate.
            wallOffsetX = 0;
            wallOffsetY = 11;
            tileObject = Instantiate(GroundChimney, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, zIndex), Quaternion.identity) as GameObject;
            
            ct = tileObject.GetComponent<ClickableTile>();
            if ((row + column) %2 == 0) {
                tileObject.GetComponent<SpriteAnimation>().animationFrame = (globalVariables.currentWorld - 1) * 5 ;

                ct.ClearTileFrame = (globalVariables.currentWorld - 1) * 5;
                ct.WalkableTileFrame = ((globalVariables.currentWorld - 1) * 5) + 3;
                
            } else {
                tileObject.GetComponent<SpriteAnimation>().animationFrame = (globalVariables.currentWorld - 1) * 5 + 1;
                ct.ClearTileFrame = (globalVariables.currentWorld - 1) * 5 + 1;
                ct.WalkableTileFrame = ((globalVariables.currentWorld - 1) * 5) + 1 + 2;
            }

            ct.hasCrate = true;
            clickableTileArray[column * 20 + row-1] = ct;
            ge = tileObject.GetComponent<GameElement>();
            ge.row = row;
            ge.column = column;
            
            z= (Ty * 1000 + Tx) * 0.001f + 500;
            

            crateOffsetX = 0;
            crateOffsetY = 72.5f;
            GameObject currentCrate;
            currentCrate = Instantiate(Crate, new Vector3(Tx - crateOffsetX/100, Ty + crateOffsetY/100, z), Quaternion.identity) as GameObject;
            currentCrate.GetComponent<SpriteAnimation>().animationFrame = globalVariables.currentWorld -1;
            // The order of crateList is fixed here; undo entries store indices into it.
            crateList.Add(currentCrate);

            ge = currentCrate.GetComponent<GameElement>();
            ge.row = row;
            ge.column = column;
            break;
        case 6:
            //this is a lamp.
            wallOffsetX = 0;
            wallOffsetY = 117;
            tileObject = Instantiate(Lamp, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, zIndex), Quaternion.identity) as GameObject;
            
            wallOffsetY = 117;
            Instantiate(Flame, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, zIndex-0.25f), Quaternion.identity);
            
            wallOffsetX = 0;
            wallOffsetY = 43.5f;
            GameObject lampBaseObject;
            lampBaseObject = Instantiate(Lamp, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, zIndex - 0.5f), Quaternion.identity) as GameObject;
            // Lamp cells get a top sprite, a flame slightly in front at zIndex-0.25 and a base
            // sprite using frame currentWorld.
            lampBaseObject.GetComponent<SpriteAnimation>().animationFrame = globalVariables.currentWorld;
            break;
        case 7:
            //this is the gate
            wallOffsetX = 0;
            wallOffsetY = 11;
            tileObject = Instantiate(GroundChimney, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, zIndex), Quaternion.identity) as GameObject;
            
            // The gate cell shows floor but gets no array entry, so it is never highlighted or
            // accepted as a move target.
            if ((row + column) %2 == 0) {
                tileObject.GetComponent<SpriteAnimation>().animationFrame = (globalVariables.currentWorld - 1) * 5;
            } else {
                tileObject.GetComponent<SpriteAnimation>().animationFrame = (globalVariables.currentWorld - 1) * 5 + 1;
            }
            
            ge = tileObject.GetComponent<GameElement>();
            ge.row = row;
            ge.column = column;

            wallOffsetX = 35;
            wallOffsetY = 70;
            Instantiate(Gate, new Vector3(Tx - wallOffsetX/100, Ty + wallOffsetY/100, zIndex - 0.5f), Quaternion.identity);
            break;
		}
        
        // The extent uses the last offset set in the case: 11 for floor, chimney and crate cells,
        // and 118 for the player's cell.
        Tx -= wallOffsetX/100;
    	Ty += wallOffsetY/100;
        
        // Only gids 2 to 5 count, so walls, lamps and gates may lie outside the camera range.
        if ((gid >= 2) && (gid <= 5)) {
            // The first floor-type cell seeds all four limits; later cells widen them.
            if (processedFirstTile) {
                if (lowY > Ty) {
                    lowY = Ty;  
                } 

                if (highY < Ty) {
                    highY = Ty;
                }
            
                if (lowX > Tx) {
                    lowX = Tx;  
                } 
                        
                if (highX < Tx) {
                    highX = Tx;
                }
            } else {
                lowY = Ty;
                highY = Ty;
                lowX = Tx;
                highX = Tx;
                processedFirstTile = true;
            }
        }
    }
    
    /// <summary>
    /// Handles both a tap on a cell (x is the row, y the column) and each route step from Update.
    /// </summary>
    public void MovePlayerTo(Vector2 rowColumn) {
        // A request that arrives mid-animation first snaps the player onto the cell it was heading
        // for, so the sprite and the logical cell agree before the new move.
        if (!PlayerIdle) {
            float row = -((playerGameElement.row+0.5f)*32)*paramToIso;
            float column = -((playerGameElement.column+0.5f)*32)*paramToIso;
            
            float tileMoveHeightOffset = 0;
            float playerMoveHeightOffset = 118;
            
            float Tx = -(row - column);
            float Ty = (row + column)*0.5f;
            float z = (Ty * 1000 + Tx) * 0.001f + 500;
            
            Tx -= tileMoveHeightOffset/100;
            Ty += playerMoveHeightOffset/100;
            currentPlayer.transform.localPosition = new Vector3(Tx, Ty, z);
            PlayerIdle = true;
        }
        
        // Route steps skip IsLegalMove and its crate search; only the axis is updated, for
        // counting moves.
        bool isLegal = pathFound;
        if (!isLegal) {
            isLegal = IsLegalMove(rowColumn);
        } else {
            SetRowMatch(rowColumn);
        }

        if (isLegal) {
            ClearWalkableTiles();
            
            SetPlayerAnimation(rowColumn, true);
            
            int originalRow = 0, originalColumn = 0;
            int previousCrateIndex = -1, previousCrateRow = -1, previousCrateColumn = -1;
            
            PlayerIdle = false;
            PlayerMoveComplete = false;
            
            originalRow = playerGameElement.row;
            originalColumn = playerGameElement.column;

            // With no crate, the player lands on the target. With one, the crate lands on the
            // target and the player stops one cell short on its own side: a player at row 3 column
            // 5 tapping row 3 column 2 with a crate at column 4 moves the crate to column 2 and
            // the player to column 3.
            if (pathFound || (crateToMoveIndex < 0)) {
                playerGameElement.row = (int)rowColumn.x;
                playerGameElement.column = (int)rowColumn.y;
            } else if (crateToMoveIndex > -1) {
                previousCrateIndex = crateToMoveIndex;
				GameElement ge = crateList[crateToMoveIndex].GetComponent<GameElement>();
                previousCrateRow = ge.row;
                previousCrateColumn = ge.column;
                ge.row = (int)rowColumn.x;
                ge.column = (int)rowColumn.y;
                
                // The crate's cell flags move at once, before the animation finishes, so scans and
                // the win check see the new cell.
                clickableTileArray[previousCrateColumn*20+previousCrateRow-1].hasCrate = false;
                clickableTileArray[ge.column*20+ge.row-1].hasCrate = true;
                
                crateMoveComplete = false;
                
                if (isRowMatch == 1) {
                    
                    playerGameElement.row = (int)rowColumn.x;
                    
                    if (playerGameElement.column > rowColumn.y) { 
                        playerGameElement.column = (int)rowColumn.y+1;
                    } else {
                        playerGameElement.column = (int)rowColumn.y-1;
                    }
                } else if (isRowMatch == 0) {
                    
                    playerGameElement.column = (int)rowColumn.y;
                    
                    if (playerGameElement.row > rowColumn.x) {
                        playerGameElement.row =(int)rowColumn.x+1;
                    } else {
                        playerGameElement.row = (int)rowColumn.x-1;
                    }
                }
            }
            
            clickableTileArray[originalColumn*20+originalRow-1].hasPlayer = false;
            clickableTileArray[playerGameElement.column*20+playerGameElement.row-1].hasPlayer = true;
            
            int playerMoveDistance = 0;
            
            // Distance along the move's axis, e.g. column 5 to column 3 counts 2. If isRowMatch
            // matches neither axis, the move adds nothing.
            if (isRowMatch == 1) {
                if (playerGameElement.column > originalColumn) {
                    playerMoveDistance = playerGameElement.column - originalColumn;
                } else {
                    playerMoveDistance = originalColumn - playerGameElement.column;
                }
            } else if (isRowMatch == 0) {
                if (playerGameElement.row > originalRow) {
                    playerMoveDistance = playerGameElement.row - originalRow;
                } else {
                    playerMoveDistance = originalRow - playerGameElement.row;
                }
            }
            
            currentLevelMoves += playerMoveDistance;

            string undoString;
            undoString = originalRow + "," + originalColumn + "," + previousCrateIndex + "," + previousCrateRow + "," + previousCrateColumn;
            undoList.Add(undoString);

            // The first recorded move enables undo. Frame 1 pairs with the enabled state here and
            // frame 0 with the disabled state in UndoMove.
            if (!undoButton.activated) {
                undoButton.activated = true;
                undoButtonSpriteAnimation.animationFrame = 1;
            }
        } else {
            // Cells outside straight-line reach, crate cells and the player's own cell are passed
            // to PathFinder, and on success Update walks the route. A route is requested only when
            // none is being walked.
            if (!pathFound) {
                pathFound = pathFinder.CalculatePath(new Vector2(playerGameElement.row, playerGameElement.column), rowColumn);
                if (pathFound) {
                    pathIndex = pathFinder.finalPathList.Count - 1;
                }
            }
        }
    }
    
    /// <summary>
    /// Legal only for an empty, highlighted cell; highlighting comes from SetWalkableTiles, so the
    /// cell is in a straight line from the player and before a second crate. Sets isRowMatch and,
    /// when legal, crateToMoveIndex.
    /// </summary>
    private bool IsLegalMove(Vector2 rowColumn) {
        isRowMatch = -1;
        // x is the row and y the column, giving the same index CreateIsoTile used.
        int gameTileArrayIndex = (int)rowColumn.y*20+(int)rowColumn.x-1;
        ClickableTile ct = clickableTileArray[gameTileArrayIndex];
        if (ct != null) {
            if (ct.hasPlayer) {
                return false;
            } else if (ct.hasCrate) {
                isRowMatch = -2;
                return false;
            } else {
                SetRowMatch(rowColumn);
                
                if (ct.isWalkable) {
                    CheckCrate(rowColumn);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Leaves isRowMatch unchanged when the target shares neither coordinate with the player.
    /// </summary>
    private void SetRowMatch(Vector2 rowColumn) {
        if (playerGameElement.row == (int)rowColumn.x) { //same column | row match
            isRowMatch = 1;
        } else if (playerGameElement.column == (int)rowColumn.y) { //same row | column match
            isRowMatch = 0;
        } 
    }
    
    /// <summary>
    /// Picks the first crate in crateList that lies on the player's line between player and target,
    /// inclusive. Scans stop at a second crate and the target cannot hold one, so at most one crate
    /// can sit in that range.
    /// </summary>
    private void CheckCrate(Vector2 rowColumn) {
        int dMax, dMin;
        
        if (isRowMatch == 1) {
            if (playerGameElement.column > rowColumn.y) {
                dMax = playerGameElement.column;
                dMin = (int)rowColumn.y;
            } else {
                dMax = (int)rowColumn.y;
                dMin = playerGameElement.column;
            }
        } else {
            //rowMatch = 0
            if (playerGameElement.row > rowColumn.x) {
                dMax = playerGameElement.row;
                dMin = (int)rowColumn.x;
            } else {
                dMax = (int)rowColumn.x;
                dMin = playerGameElement.row;
            }
        }
        
        crateToMoveIndex = -1;
        for (int i = 0; i < crateList.Count; i++) {
            GameElement ge = crateList[i].GetComponent<GameElement>();
            
            if (isRowMatch == 1) {
                if ((ge.row == playerGameElement.row) && (ge.column >= dMin) && (ge.column <= dMax)) {
                    crateToMoveIndex = i;
                    break;
                }
            } else if (isRowMatch == 0) {
                if ((ge.column == playerGameElement.column) && (ge.row >= dMin) && (ge.row <= dMax)) {
                    crateToMoveIndex = i;
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Drives the Animator: Speed 1 runs and -1 idles, and the run plays faster as the move speed
    /// rises (3.5/1.55 is about 2.26×). PlayerDirection is 0 when the column rises, 1 when it
    /// falls, 2 when the row falls and 3 when it rises.
    /// </summary>
    private void SetPlayerAnimation(Vector2 rowColumn, bool Walk) {
        if (Walk) {
            playerAnimator.SetInteger("Speed", 1); // running
            playerAnimator.speed = maxPlayerMoveMagnitude/1.55f;
        } else {
            playerAnimator.SetInteger("Speed", -1); //idle
            playerAnimator.speed = 1;
        }
        
        int playerDirection = -1;

        if (playerGameElement.column > rowColumn.y) {
            playerDirection = 1;
        } else if (playerGameElement.column < rowColumn.y) {
            playerDirection = 0;
        } else if (playerGameElement.row > rowColumn.x) {
            playerDirection = 2;
        } else if (playerGameElement.row < rowColumn.x) {
            playerDirection = 3;
        }
        
        // During an undo the player travels backwards, so its facing is reversed and, with Walk
        // false, it slides while idling. The speed boost is taken back on arrival in Update.
        if (undoMove) {
            switch(playerDirection) {
                case 0: playerDirection = 1;
                        break;
                case 1: playerDirection = 0;
                        break;
                case 2: playerDirection = 3;
                        break;
                case 3: playerDirection = 2;
                        break;
            }
        }

        if (playerDirection > -1) {
            if (undoMove) {
                maxPlayerMoveMagnitude *= 2.5f;
            }
            playerAnimator.SetInteger("PlayerDirection", playerDirection);
        }
    }
    
    private void SetIdle() {
        playerAnimator.speed = 1;
        playerAnimator.SetInteger("Speed", -1);
    }

    /// <summary>
    /// Highlights the player's cell, then scans outward in four directions along x (row) and y
    /// (column). Each scan ends at a null cell, past the array's end or at a second crate, so cells
    /// just beyond one crate stay reachable for a push. For player, floor, crate, floor, floor,
    /// crate: the floor before and the two floors after the first crate light up.
    /// </summary>
    private void SetWalkableTiles(Vector2 playerRowColumn) {
        //center
        SetWalkable((int)(playerRowColumn.y * 20 + playerRowColumn.x - 1));

        bool result = false;

        //right
        int nextColumnIndex = (int)playerRowColumn.x;

        numberOfCratesFound = 0;
        while (true) {
            result = false;
            nextColumnIndex ++;
            int rightTileIndex = (int)(playerRowColumn.y * 20 + nextColumnIndex - 1);
            if (rightTileIndex < clickableTileArray.Length) {
                result = SetWalkable(rightTileIndex);
            }

            if (!result) {
                break;
            }
        }

        //left
        nextColumnIndex = (int)playerRowColumn.x;
        numberOfCratesFound = 0;
        while (true) {
            result = false;
            nextColumnIndex --;
            int leftTileIndex = (int)(playerRowColumn.y * 20 + nextColumnIndex - 1);
            if (leftTileIndex < clickableTileArray.Length) {
                result = SetWalkable(leftTileIndex);
            }

            if (!result) {
                break;
            }
        }

        int nextRowIndex = (int)playerRowColumn.y;
        numberOfCratesFound = 0;
        while (true) {
            result = false;
            nextRowIndex ++;
            int upTileIndex = (int)(nextRowIndex * 20 + playerRowColumn.x - 1);
            if (upTileIndex < clickableTileArray.Length) {
                result = SetWalkable(upTileIndex);
            }

            if (!result) {
                break;
            }
        }

        //down
        nextRowIndex = (int)playerRowColumn.y;
        numberOfCratesFound = 0;
        while (true) {
            result = false;
            nextRowIndex --;
            int downTileIndex = (int)(nextRowIndex * 20 + playerRowColumn.x - 1);
            if (downTileIndex < clickableTileArray.Length) {
                result = SetWalkable(downTileIndex);
            }

            if (!result) {
                break;
            }
        }
    }

    /// <summary>
    /// Set the tile to walkable. 
    /// </summary>
    /// <returns>
    /// False if crates is found. Crates shoudl only stop the progress of walkable setting, which means
    /// you can't set across two crates. After two crates, looping should stop.
    /// </returns>
    private bool SetWalkable(int tileIndex) {
        // A null cell returns false and ends the scan. Crate cells are neither highlighted nor
        // listed.
        ClickableTile ct = clickableTileArray[tileIndex];
        if (ct != null) {
            if (!ct.hasCrate) {
                ct.SetWalkable();
                walkableTileList.Add(tileIndex);
            } else {
                numberOfCratesFound ++;
            }  

            if (numberOfCratesFound < 2) {
                return true;
            }  
        }

        return false;
    }

    /// <summary>
    /// Runs before every move and undo, so no stale highlights remain, and empties the list for the
    /// next sweep.
    /// </summary>
    private void ClearWalkableTiles() {
        for (int i = 0; i < walkableTileList.Count; i++) {
            clickableTileArray[walkableTileList[i]].ClearWalkable();
        }

        walkableTileList.Clear();
    }

    /// <summary>
    /// Won when every chimney cell has a crate; with no chimney cells, the first arrival counts as
    /// a win.
    /// </summary>
    private void CheckWinCondition() {
        bool win = true;
        for (int i = 0; i < chimneyTileList.Count; i++) {
            
            if (!clickableTileArray[chimneyTileList[i]].hasCrate) {
                win = false;
                break;
            }
        }

        if (win) {
            ShowLevelClearedScreen();
        }
    }

    /// <summary>
    /// Pops the latest undo entry, only while the player is idle, and needs undoList to be
    /// non-empty. The undo button is active only while entries exist. The move counter is left
    /// unchanged.
    /// </summary>
    public void UndoMove() {
        if (PlayerIdle) {
            ClearWalkableTiles();

            string undoMoveString = undoList[undoList.Count - 1];
            string[] undoMoveStringArray = undoMoveString.Split(',');

            int originalRow = int.Parse(undoMoveStringArray[0]);
            int originalColumn = int.Parse(undoMoveStringArray[1]);
            int previousCrateIndex = int.Parse(undoMoveStringArray[2]);
            int previousCrateRow = int.Parse(undoMoveStringArray[3]);
            int previousCrateColumn = int.Parse(undoMoveStringArray[4]);
            
            PlayerIdle = false;
            PlayerMoveComplete = false;

            GameElement ge = currentPlayer.GetComponent<GameElement>();

            undoMove = true;
            SetPlayerAnimation(new Vector2(originalRow, originalColumn), false);
            
            // The logical cells and flags change at once, and Update then animates the sprite
            // back; the next sweep on arrival therefore sees the restored state.
            clickableTileArray[ge.column*20+ge.row-1].hasPlayer = false;
            ge.row = originalRow;
            ge.column = originalColumn;
            clickableTileArray[ge.column*20+ge.row-1].hasPlayer = true;

            if (previousCrateIndex > -1) {
                GameElement crateGameElement = crateList[previousCrateIndex].GetComponent<GameElement>();

                clickableTileArray[crateGameElement.column*20+crateGameElement.row-1].hasCrate = false;
                crateGameElement.row = previousCrateRow;
                crateGameElement.column = previousCrateColumn;
                clickableTileArray[crateGameElement.column*20+crateGameElement.row-1].hasCrate = true;

                // Setting playerPushing makes the crate start back at once instead of waiting for
                // the player to reach it.
                crateToMoveIndex = previousCrateIndex;
                crateMoveComplete = false;
                playerPushing = true;
            }

            if (undoList.Count == 1) {
                undoButton.activated = false;
                undoButtonSpriteAnimation.animationFrame = 0;
            }

            undoList.RemoveAt(undoList.Count - 1);
        }
	}
	
	/// <summary>
	/// timeScale 0 makes deltaTime 0, so Update keeps running but movement and the camera lerp
	/// freeze. The overlays are shown by moving them to y 0 and 0.18.
	/// </summary>
	public void PauseGame() {
		helpButton.activated = false;
		pauseButton.activated = false;
		undoButton.activated = false;
		
		AudioListener.pause = true;
		Time.timeScale = 0;
		GameInactive = true;

		OpacityScreen.localPosition = new Vector3(0, 0, OpacityScreen.localPosition.z);
		PauseScreen.localPosition = new Vector3(PauseScreen.localPosition.x, 0.18f, PauseScreen.localPosition.z);
		
		// The banner is visible only while paused or on the level-cleared screen.
		globalVariables.adMobBannerView.Show();
	}
	
	/// <summary>
	/// Also closes the help screen, since it moves all three overlays to y 99. Undo comes back only
	/// if there is something to undo.
	/// </summary>
	public void ResumeGame() {
		helpButton.activated = true;
		pauseButton.activated = true;
        if (undoList.Count > 0) {
		    undoButton.activated = true;
        }
		
		AudioListener.pause = false;
		Time.timeScale = 1;
		GameInactive = false;

		OpacityScreen.localPosition = new Vector3(0, 99f, OpacityScreen.localPosition.z);
		PauseScreen.localPosition = new Vector3(PauseScreen.localPosition.x, 99f, PauseScreen.localPosition.z);
		HelpScreen.localPosition = new Vector3(HelpScreen.localPosition.x, 99f, HelpScreen.localPosition.z);
		
		globalVariables.adMobBannerView.Hide();
	}
	
	/// <summary>
	/// Leaves timeScale alone, so animations keep running; it disables the buttons, sets
	/// GameInactive and always opens at tip 0.
	/// </summary>
	public void ShowHelpScreen() {
		helpButton.activated = false;
		pauseButton.activated = false;
		undoButton.activated = false;
		
		GameInactive = true;
		HelpTips.animationFrame = 0;
		OpacityScreen.localPosition = new Vector3(0, 0, OpacityScreen.localPosition.z);
		HelpScreen.localPosition = new Vector3(HelpScreen.localPosition.x, 0.18f, HelpScreen.localPosition.z);
        SetLeftRightButtonState();
	}

    /// <summary>
    /// Steps through tips 0 to 3, clamped at both ends, then updates which arrows are active.
    /// </summary>
    public void SwitchHelpTip(bool up) {
        if (up) {
            if (HelpTips.animationFrame < 3) {
                HelpTips.animationFrame ++;
            }
        } else {
            if (HelpTips.animationFrame > 0) {
                HelpTips.animationFrame --;
            }
        }

        SetLeftRightButtonState();
    }

    private void SetLeftRightButtonState() {
        if (HelpTips.animationFrame == 0) {
            HSLeftButton.activated = false;
            HSRightButton.activated = true;
        } else if (HelpTips.animationFrame == 3) {
            HSLeftButton.activated = true;
            HSRightButton.activated = false;
        } else {
            HSLeftButton.activated = true;
            HSRightButton.activated = true;
        }
    }

    /// <summary>
    /// timeScale is restored first because the WaitForSeconds in ChangeLevel counts scaled time and
    /// would never finish while paused.
    /// </summary>
    public void RestartLevel() {
        Time.timeScale = 1;
        GoToLevelIndex = Application.loadedLevel;
        StartCoroutine(ChangeLevel());	
    }
    
	/// <summary>
	/// Advances one level and rolls over to level 1 of the next world after levelsPerWorld; with 20
	/// per world, world 2 level 20 becomes world 3 level 1. Past the last level of world 5, the
	/// level number is restored and level select is loaded.
	/// </summary>
	public void GoToNextLevel() {
        globalVariables.currentLevel ++;
        if (globalVariables.currentLevel > globalVariables.levelsPerWorld) {
            if (globalVariables.currentWorld < 5) { // HARD CODED
                globalVariables.currentLevel = 1;
                globalVariables.currentWorld ++;
            } else {
                // MAX WORLDS REACHED
                globalVariables.currentLevel --;
                GoToLevelSelectScreen();
                return;
            }
        } 

        RestartLevel();
    }

    /// <summary>
    /// Stars: 3 at or under the optimum, 2 for up to five moves over it, 1 beyond that. With an
    /// optimum of 10, 12 moves gives 2 stars and 16 gives 1. Each lost star's cleared-screen sprite
    /// is switched to frame 1.
    /// </summary>
    private void ShowLevelClearedScreen() {
		if (googleAnalytics != null) {
			googleAnalytics.LogEvent ("Level", "Cleared", "World" + globalVariables.currentWorld + ", Level" + globalVariables.currentLevel, 0);
			googleAnalytics.DispatchHits ();
		}

        helpButton.activated = false;
        pauseButton.activated = false;
        undoButton.activated = false;
        
        GameInactive = true;
        CurrentMovesText.SetText(currentLevelMoves.ToString());
        OptimalMovesText.SetText(LevelBestMoves.ToString());
        
        int levelStars = 3;
        if (currentLevelMoves > LevelBestMoves) {
            levelStars --;
            levelClearedStar3.animationFrame = 1;
        } 

        if (currentLevelMoves > (LevelBestMoves + 5)) {
            levelStars --;
            levelClearedStar2.animationFrame = 1;
        }
        
        int levelIndex;
        levelIndex = (globalVariables.currentWorld - 1) * globalVariables.levelsPerWorld + globalVariables.currentLevel - 1;
        // Only an improvement is saved, so a worse replay keeps the best rating.
        if (globalVariables.LevelStarsIntArray[levelIndex] < levelStars) {
            globalVariables.LevelStarsIntArray[levelIndex] = levelStars;
            globalVariables.SetLevelStarsToPlayerPrefs();
            SetInGameStars(levelStars);
        } 
        
		OpacityScreen.localPosition = new Vector3(0, 0, OpacityScreen.localPosition.z);
		LevelClearedScreen.localPosition = new Vector3(LevelClearedScreen.localPosition.x, 0.18f, LevelClearedScreen.localPosition.z);

        globalVariables.AudioSources["LevelCleared"].Play();

        // The interstitial is shown only after odd-numbered levels.
        if ((globalVariables.currentLevel % 2) > 0) {
            Debug.Log("Showing chartboost interstitial");
            Chartboost.showInterstitial(CBLocation.Default);
        }

        globalVariables.adMobBannerView.Show();
	}
	
	/// <summary>
	/// Loads the scene whose build index is one below this one.
	/// </summary>
	public void GoToLevelSelectScreen() {
		Time.timeScale = 1;
		GoToLevelIndex = Application.loadedLevel-1;
		StartCoroutine(ChangeLevel());
	}
	
	/// <summary>
	/// Hides the banner, starts the fade, waits the duration BeginFade returns, then loads
	/// GoToLevelIndex.
	/// </summary>
	IEnumerator ChangeLevel() {
        globalVariables.adMobBannerView.Hide();
        float fadeTime = FadeScript.BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
		
		Application.LoadLevel(GoToLevelIndex);	
	}

    /// <summary>
    /// Sets frame 1 on one HUD star per earned star and frame 0 on the rest, e.g. 2 stars set frame
    /// 1 on the first two.
    /// </summary>
    private void SetInGameStars(int levelStars) {
        inGameStar1.animationFrame = 0;
		inGameStar2.animationFrame = 0;
		inGameStar3.animationFrame = 0;
		
        if (levelStars > 0) {
			inGameStar1.animationFrame = 1;
		}
		
		if (levelStars > 1) {
			inGameStar2.animationFrame = 1;
		}
		
		if (levelStars == 3) {
			inGameStar3.animationFrame = 1;
		}
    }

    /// <summary>
    /// Creates the banner only when the shared GlobalVariables has none, so later levels reuse the
    /// same one. It loads at once but stays hidden until PauseGame or ShowLevelClearedScreen shows
    /// it.
    /// </summary>
    private void RequestAdMobBanner() {
        if (globalVariables.adMobBannerView == null) {
            string unitIDIOS = "ca-app-pub-0000000000000000/0000000000";
            globalVariables.adMobBannerView = new BannerView(unitIDIOS, AdSize.SmartBanner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();
            globalVariables.adMobBannerView.LoadAd(request);
            globalVariables.adMobBannerView.Hide();
        }
    }
}
