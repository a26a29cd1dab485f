/*
 * A board tile that, when tapped while play is running and idle, plays a click sound and asks the
 * Game component on the main camera to move the player to its row and column. TouchStart and
 * TouchEnd arrive by SendMessage and share one gate: time not paused, game active, player idle, no
 * player or crate on the tile, and no path already found. An accepted press sets Game's
 * Ground_Chimney_HasTouchStart flag, and every release or ClearTouch clears it. SetWalkable and
 * ClearWalkable change the sprite frame and isWalkable together.
 */
using UnityEngine;

public class ClickableTile : MonoBehaviour {

    private Game gameScript;
    private SpriteAnimation mySpriteAnimation;

    public int ClearTileFrame;
    public int WalkableTileFrame;

    public bool isWalkable;
    public bool hasPlayer;
    public bool hasCrate;

    private GlobalVariables globalVariables;

    // Use this for initialization
    void Start () 
    {
        globalVariables = GameObject.Find ("GlobalObject").GetComponent<GlobalVariables>();

        gameScript = Camera.main.GetComponent<Game>();
        mySpriteAnimation = GetComponent<SpriteAnimation>();

        // Each tile sets this flag on Game when it starts.
        gameScript.createdClickableTiles = true;
    }
	
    public void TouchStart()
    {
        if (Time.timeScale > 0 && !gameScript.GameInactive && gameScript.PlayerIdle && !hasPlayer && !hasCrate && !gameScript.pathFound) 
        {
            gameScript.Ground_Chimney_HasTouchStart = true;
            globalVariables.AudioSources ["TileClick"].Play ();
        }
    }
    
    public void TouchEnd()
    {
        if (Time.timeScale > 0 && !gameScript.GameInactive && gameScript.PlayerIdle && !hasPlayer && !hasCrate && !gameScript.pathFound) 
        {
            GameElement myGameElementScript = GetComponent <GameElement> ();
            // Row becomes x and column becomes y of the target vector.
            gameScript.MovePlayerTo (new Vector2(myGameElementScript.row, myGameElementScript.column));
        }

        // This is cleared outside the gate, so a rejected release still resets the flag.
        gameScript.Ground_Chimney_HasTouchStart = false;
    }

    public void ClearTouch()
    {
        gameScript.Ground_Chimney_HasTouchStart = false;
    }

    public void SetWalkable()
    {
        mySpriteAnimation.animationFrame = WalkableTileFrame;
        isWalkable = true;
    }

    public void ClearWalkable()
    {
        mySpriteAnimation.animationFrame = ClearTileFrame;
        isWalkable = false;
    }
}
