/*
 * Makes a sprite act as a touch button. TouchStart shrinks it to 90% of the scale it had at Start,
 * and ClearScale puts that scale back. TouchEnd dispatches on the object's name: it calls the
 * MainMenu or Game script on the main camera, or starts a level picked from the level grid. Both
 * touch handlers do nothing while the button is deactivated or while the shared showingMoreApps
 * flag is set. Start must have found the object named GlobalObject before any touch arrives.
 */
using UnityEngine;
using ChartboostSDK;

public class Button : MonoBehaviour {

    public bool activated = true;

    /// <summary>
    /// The unpressed size, captured once in Start.
    /// </summary>
    private Vector3 startScale;
    private GlobalVariables globalVariables;

    // Use this for initialization
    void Start () 
    {
        globalVariables = GameObject.Find ("GlobalObject").GetComponent<GlobalVariables>();
        // Presses always scale from this same base, so a 1×1 button shrinks to 0.9×0.9 each time
        // rather than to 0.81 on a second press.
        startScale = transform.localScale;
    }

    public void TouchStart()
    {
        if (activated && !globalVariables.showingMoreApps) 
        {
            transform.localScale = startScale * 0.9f;
        }
    }

    public void TouchEnd()
    {
        if (!activated || globalVariables.showingMoreApps) 
        {
            return;
        }

        // Only the branch taken uses one of these. The menu cases need MainMenu on the main
        // camera, and the in-game cases need Game.
        MainMenu mainMenu = Camera.main.GetComponent<MainMenu>();
        Game game = Camera.main.GetComponent<Game>();

        switch (gameObject.name)
        {
            case "ClickToStartButton": mainMenu.HideMainMenuScreen(); mainMenu.ShowWorldSelectScreen(); break;
            case "SoundMuteButton":
                globalVariables.soundMute = !globalVariables.soundMute;
                // When muted, the volume is 0 and sprite frame 1 is shown; otherwise the volume is
                // 1 and frame 0 is shown.
                AudioListener.volume = globalVariables.soundMute ? 0 : 1;
                GetComponent<SpriteAnimation>().animationFrame = globalVariables.soundMute ? 1 : 0;
                break;
            case "MoreGamesButton":
                Chartboost.showMoreApps(CBLocation.Default);
                // While this flag stays set, both handlers of every Button return without acting.
                globalVariables.showingMoreApps = true;
                globalVariables.timeToDelayClickAfterMoreApps = 0.25f;
                break;
            case "WorldButton": mainMenu.HideWorldSelectScreen(); mainMenu.ShowLevelSelectScreen(); break;
            case "WSSLeftButton": mainMenu.SwitchWorld(false); break;
            case "WSSRightButton": mainMenu.SwitchWorld(true); break;
            case "WSSBackButton": mainMenu.HideWorldSelectScreen(); mainMenu.ShowMainMenuScreen(); break;
            case "LSSLeftButton": mainMenu.SwitchLevelPage(false); break;
            case "LSSRightButton": mainMenu.SwitchLevelPage(true); break;
            case "LSSBackButton": mainMenu.HideLevelSelectScreen(); mainMenu.ShowWorldSelectScreen(); break;
            case "UndoButton": game.UndoMove(); break;
            case "PauseButton": game.PauseGame(); break;
            case "HelpButton": game.ShowHelpScreen(); break;
            case "HSLeftButton": game.SwitchHelpTip(false); break;
            case "HSRightButton": game.SwitchHelpTip(true); break;
            case "ResumeButton":
            case "CloseHelpButton": game.ResumeGame(); break;
            case "RestartButton": game.RestartLevel(); break;
            case "NextLevelButton": game.GoToNextLevel(); break;
            case "MenuButton": game.GoToLevelSelectScreen(); break;
            default:
                // Any other name counts only if this transform is one of MainMenu.LevelBlocks.
                // IndexOf gives -1 for a miss, so place is 0 and nothing happens.
                int place = System.Array.IndexOf(mainMenu.LevelBlocks, transform) + 1;
                if (place > 0) 
                {
                    // Ten levels per page. For example, on page 2 the third block (index 2, place
                    // 3) gives level (2 - 1) * 10 + 3 = 13.
                    globalVariables.currentLevel = (globalVariables.levelSelectScreen_CurrentPage - 1) * 10 + place;
                    mainMenu.GoToGameScreen();
                }
                break;
        }
    }

    public void ClearScale()
    {
        // Undoes the TouchStart shrink by restoring the size captured in Start.
        transform.localScale = startScale;
    }
}
