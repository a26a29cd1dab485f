/*
 * Runs the title scene's title, world select and level select screens by moving their transforms
 * 999 units sideways to hide them or placing them back, and records the visible one in
 * GlobalVariables.currentMenu as 0, 1 or 2. World switches (1–5, mirrored by the world button's
 * sprite frame) and page switches (1–2, ten levels each) refresh numbers, locks, stars and arrows
 * from the shared star array. Update walks a decorative player and trophy through waypoints and
 * clears the more-apps flag after that view closes.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class MainMenu : MonoBehaviour {

	public GoogleAnalyticsV3 googleAnalytics;
	//Snow Particle System 
	public Transform SnowFlakeParticleSystem;

	//World Select Screen
	public Transform WorldSelectScreen;
	public Transform WorldButton;
	public Transform TotalStarsLabel;
	public TextMesh TotalStarsText;
	public Button WSSLeftButton;
	public Button WSSRightButton;

	//Level Select Screen
	public Transform LevelSelectScreen;
	public Transform LevelStarCount;
	public TextMesh LevelStarsText;
	public SpriteFont[] LevelNumbers;
	public Transform[] LevelBlocks;
	public SpriteAnimation[] LevelBlockStars;
	public Button LSSLeftButton;
	public Button LSSRightButton;

	//Main Screen
	public Transform GameTitle;
	public Transform SoundMuteButton;
    public Transform MoreGamesButton;
    public Transform ClickToStartButton;

	//Private Variables
	private GlobalVariables globalVariables;
	private float screenWidth = 0;
	private LevelFade FadeScript;


	//Left over from Old Level select system
	public Transform MMTrophy;
	public Transform MMPlayer;
	public Animator MMPlayerAnimator;
	public Transform[] playerWayPoints;
	private int currentWPIndex;
	private float playerDelay;
	private Vector3 trophyStartPosition;

	// Use this for initialization
	void Start () {
		// Width grows with aspect ratio: 1920×1080 gives 1920/1080 × 3.2 ≈ 5.69, so the snow
		// emitter's x scale is about 11.4.
		screenWidth = (Screen.width * 1.0f) / (Screen.height * 1.0f) * 3.2f;
		SnowFlakeParticleSystem.localScale = new Vector3(screenWidth * 2, 1, 1);

		// Needs a GameObject named GlobalObject carrying GlobalVariables; every menu method below
		// reads and writes state through it.
		globalVariables = GameObject.Find("GlobalObject").GetComponent<GlobalVariables>();

		FadeScript = GetComponent<LevelFade>();

		globalVariables.onMainMenu = true;

		//If Level Select Screen state
		if (globalVariables.currentMenu == 2) {
			//Hide MainMenu Screen
			HideMainMenuScreen();

			//Nasty hack so that the world button appears correctly
			SpriteAnimation spriteAnimation = WorldButton.GetComponent<SpriteAnimation>();
			// The frame is zero-based while worlds start at 1, so world 3 shows frame 2; later
			// code turns the frame back into currentWorld as frame + 1.
			spriteAnimation.animationFrame = globalVariables.currentWorld -1;

			//Set LevelSelectScreen
			if (globalVariables.currentLevel <= 10) {
				globalVariables.levelSelectScreen_CurrentPage = 1;
			}
			else {
				globalVariables.levelSelectScreen_CurrentPage = 2;
			}

			ShowLevelSelectScreen();
		}
		else {
			//Reset current world
			globalVariables.currentWorld = 1;
			if (googleAnalytics != null)
			{
				googleAnalytics.LogScreen("Showing Main Menu");
				googleAnalytics.DispatchHits();
			}
		}
		//Trophy/Player stuff
		playerDelay = Random.Range(0f, 1f) * 10;

		// AudioListener.pause is static and outlives scene loads, so it is cleared here for menu
		// audio to play.
		AudioListener.pause = false;
       
        Chartboost.cacheMoreApps(CBLocation.Default);
	}
	
	// Update is called once per frame
	void Update () {
		//Trophy/player stuff
		if (playerDelay <= 0) {
			// Counts as arrived within 0.00125 units rather than at exact equality;
			// SetPlayerToWayPoint then snaps the player on and advances the target.
			if (Vector3.Distance (MMPlayer.localPosition, playerWayPoints[currentWPIndex].localPosition) <= 0.00125f) {
				SetPlayerToWayPoint();
			}
			else {
				MMPlayer.localPosition = Vector3.MoveTowards(MMPlayer.localPosition, playerWayPoints[currentWPIndex].localPosition, 0.65f * Time.deltaTime);
			}
		}
		else {
			playerDelay -= Time.deltaTime;
		}

        if (globalVariables.showingMoreApps)
        {
            bool isVisible = Chartboost.isAnyViewVisible();

            if (!isVisible)
            {
                // Waits timeToDelayClickAfterMoreApps seconds (0.25 by default) after the view
                // closes before clearing the flag, counting down the shared field itself.
                if (globalVariables.timeToDelayClickAfterMoreApps >= 0)
                {
                    globalVariables.timeToDelayClickAfterMoreApps -= Time.deltaTime;
                }
                else
                {
                    globalVariables.showingMoreApps = false;
                }
            }
        }
    }

	/// <summary>
	/// Reverses HideMainMenuScreen by moving the same four elements +999, so the two calls must
	/// alternate.
	/// </summary>
	public void ShowMainMenuScreen() {
		globalVariables.currentMenu = 0;

		GameTitle.Translate (999, 0, 0); 
        ClickToStartButton.GetComponent<Pulse>().SetPulseOn();
        ClickToStartButton.Translate (999, 0, 0);
		SoundMuteButton.Translate (999, 0, 0);
        MoreGamesButton.Translate (999, 0, 0);

		SpriteAnimation spriteAnimation = WorldButton.GetComponent<SpriteAnimation>();
		spriteAnimation.animationFrame = 0;

		if (googleAnalytics != null)
		{
			googleAnalytics.LogScreen("Showing Main Menu");
			googleAnalytics.DispatchHits();
		}
	}

	public void HideMainMenuScreen() {
		GameTitle.Translate (-999, 0, 0); 
        ClickToStartButton.GetComponent<Pulse>().SetPulseOff();
        ClickToStartButton.Translate (-999, 0, 0);
		SoundMuteButton.Translate (-999, 0, 0);
        MoreGamesButton.Translate (-999, 0, 0);
	}

	//WORLD SELECT SCREEN METHODS
	public void ShowWorldSelectScreen() {
		globalVariables.currentMenu = 1;


		// Placed at an absolute position rather than translated back, so repeated shows don't
		// drift even though hiding moves relatively.
		WorldSelectScreen.localPosition = new Vector3(0, 0, 0); 
		TotalStarsLabel.localPosition = new Vector3(-1.5f, 2.8966f, TotalStarsLabel.localPosition.z); 
		globalVariables.levelSelectScreen_CurrentPage = 1;

		int totalStars = 0;
		for (int i = 0;i < globalVariables.LevelStarsIntArray.Length;i++) {
			totalStars += globalVariables.LevelStarsIntArray[i];
		}

		SpriteAnimation spriteAnimation = WorldButton.GetComponent<SpriteAnimation>();
		globalVariables.currentWorld = spriteAnimation.animationFrame + 1;
		TotalStarsText.text = totalStars.ToString();
		SetLeftRightButtonState();

		if (googleAnalytics != null)
		{
			googleAnalytics.LogScreen("Showing World Select Screen");
			googleAnalytics.DispatchHits();
		}
	}

	public void HideWorldSelectScreen() {
		WorldSelectScreen.Translate (-999, 0, 0);
		TotalStarsLabel.Translate (-999, 0, 0);
	}
	

	//LEVEL SELECT SCREEN
	public void ShowLevelSelectScreen() {
		// Must be set before SetLevelNumbers, whose call to SetLeftRightButtonState updates the
		// page arrows only when currentMenu is 2.
		globalVariables.currentMenu = 2;
		SetLevelNumbers();
		SetLevelStarsLocks();

		LevelSelectScreen.localPosition = new Vector3(0, 0, 0); 
		LevelStarCount.localPosition = new Vector3(-0.3f, 2.9f, 0); 

		int totalStars = 0;
		// Totals the current world's 20 slots, so world 2 reads indices 20–39; the label text
		// appends -60, which is 20 levels × 3 stars.
		int indexStart = (globalVariables.currentWorld - 1) * globalVariables.levelsPerWorld;
		for (int i = indexStart;i < indexStart + globalVariables.levelsPerWorld;i++) {
			totalStars += globalVariables.LevelStarsIntArray[i];
		}
		LevelStarsText.text = totalStars + "-60";

		if (googleAnalytics != null)
		{
			googleAnalytics.LogScreen("Showing Level Select Screen");
			googleAnalytics.DispatchHits();
		}
	}

	public void HideLevelSelectScreen() {
		LevelSelectScreen.Translate (-999, 0, 0); 
		LevelStarCount.Translate (-999, 0, 0); 
	}

	/// <summary>
	/// Keeps the frame within 0–4 and derives currentWorld (1–5) from it; at either end the frame
	/// stays put and the arrow at that end is switched off.
	/// </summary>
	public void SwitchWorld(bool SwitchUp) {
		SpriteAnimation spriteAnimation = WorldButton.GetComponent<SpriteAnimation>();


		if (SwitchUp) {
			//Switch up
			if (spriteAnimation.animationFrame < 4) {
				spriteAnimation.animationFrame++;
			}
		}
		else {
			//Switch down
			if (spriteAnimation.animationFrame > 0) {
				spriteAnimation.animationFrame--;
			}
		}	

		globalVariables.currentWorld = spriteAnimation.animationFrame + 1;

		SetLeftRightButtonState();
	}

	/// <summary>
	/// Stays within pages 1 and 2, then redraws numbers, locks and stars for the page.
	/// </summary>
	public void SwitchLevelPage(bool SwitchUp) {

		if (SwitchUp) {
			//Switch up
			if (globalVariables.levelSelectScreen_CurrentPage < 2) {
				globalVariables.levelSelectScreen_CurrentPage++;
			}
		}
		else {
			//Switch down
			if (globalVariables.levelSelectScreen_CurrentPage > 1) {
				globalVariables.levelSelectScreen_CurrentPage--;
			}
		}	

		SetLevelNumbers();
		SetLevelStarsLocks();
	}

	private void SetLevelNumbers() {

		for (int i = 0;i < LevelNumbers.Length;i++) {
			// Slot i on page p shows (p − 1) × 10 + i + 1, so page 2, i = 2 shows 13.
			int levelNumber = ((globalVariables.levelSelectScreen_CurrentPage - 1) * 10) + (i + 1);
			LevelNumbers[i].SetText (levelNumber.ToString());
		}	

		SetLeftRightButtonState();
	}

	/// <summary>
	/// Clears the three star sprites of each of the ten slots, then unlocks a slot only when the
	/// level before it has at least one star; page 1 slot 0, a world's first level, is always open.
	/// prevStars carries each slot's count forward, and a locked slot with i &gt; 0 passes on 0, so
	/// the slots after it stay locked.
	/// </summary>
	private void SetLevelStarsLocks() {
		int prevStars = 0;
		int numOfStars = 0;
		int index = 0;
		for (int i = 0;i < 10;i++) {
			Button blockButtonScript = LevelBlocks[i].GetComponent<Button>();
			SpriteAnimation sa = LevelBlocks[i].GetComponent<SpriteAnimation>();
			for (int j = 0;j < 3;j++) {
				LevelBlockStars[ (i * 3) + j].animationFrame = 0;
			}
			if (globalVariables.levelSelectScreen_CurrentPage == 1 && i == 0) {
				sa.animationFrame = 1;
				blockButtonScript.activated = true;
				// Index = world offset + slot + page offset: world 2, page 2, slot 3 gives 20 + 3
				// + 10 = 33.
				index = ((globalVariables.currentWorld - 1) * globalVariables.levelsPerWorld) + i + ((globalVariables.levelSelectScreen_CurrentPage- 1) * 10);
				numOfStars = globalVariables.LevelStarsIntArray[index];

				//Level Stars
				if (numOfStars > 0) {
					// Lights one sprite per star earned; slot i owns entries 3i to 3i + 2, so
					// counts are expected to stay within 0–3.
					for (int j = 0;j < numOfStars;j++) {
						LevelBlockStars[(i * 3) + j].animationFrame = 1;
					}
				}
			}
			else if (prevStars == 0 && i > 0) {
				sa.animationFrame = 0;
				blockButtonScript.activated = false;
				numOfStars = 0;
			}
			else {
				index = ((globalVariables.currentWorld - 1) * globalVariables.levelsPerWorld) + i + ((globalVariables.levelSelectScreen_CurrentPage - 1) * 10);
				numOfStars = globalVariables.LevelStarsIntArray[index];

				// Only reached on page 2, whose first slot looks back to index − 1, the world's
				// level 10.
				if (i == 0)
					prevStars = globalVariables.LevelStarsIntArray[index - 1];

				if (prevStars > 0) {
					sa.animationFrame = 1;
					blockButtonScript.activated = true;

					//Level Stars
					if (numOfStars > 0) {
						for (int j = 0;j < numOfStars;j++) {
							LevelBlockStars[(i * 3) + j].animationFrame = 1;
						}
					}
				}
				else {
					sa.animationFrame = 0;
					blockButtonScript.activated = false;
				}
			}
			
			prevStars = numOfStars;
		}
		
 	}
	

	public void GoToGameScreen() {
		StartCoroutine(ChangeLevel());
	}
	
	
	#region Trophy/Player Stuff
	/// <summary>
	/// Starts the fade to opaque, waits the returned fadeSpeed (0.8) as seconds, then loads the
	/// next scene in build order.
	/// </summary>
	IEnumerator ChangeLevel() {
		float fadeTime = FadeScript.BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel (Application.loadedLevel + 1);
	}

	/// <summary>
	/// Snaps the player onto the reached waypoint, sets the animator's Direction and the sorting
	/// orders, and attaches or detaches the trophy as the player's child. Waypoints 0 and 3 also
	/// draw a fresh pause of 0–10 seconds. The index wraps after 8, so nine waypoints are needed.
	/// </summary>
	private void SetPlayerToWayPoint() {
		MMPlayer.localPosition = playerWayPoints[currentWPIndex].localPosition;

		int direction = 0;

		switch (currentWPIndex) {
		case 0:	
			direction = 3;	
			// The position is saved here and restored at waypoint 7, so the trophy returns to the
			// same spot each loop.
			trophyStartPosition = MMTrophy.localPosition;
			MMTrophy.GetComponent<SpriteRenderer>().sortingOrder = 2;
			playerDelay = Random.Range(0f, 1f) * 10;
			break;
		case 1:
			direction = 0;	
			MMPlayer.GetComponent<SpriteRenderer>().sortingOrder = 3;	
			break;
		case 2:	
			direction = 3;	
			break;
		case 3:	
			direction = 2;
			MMTrophy.parent = MMPlayer;	
			MMTrophy.GetComponent<SpriteRenderer>().sortingOrder = 2;
			playerDelay = Random.Range(0f, 1f) * 10;
			break;
		case 4:	
			direction = 1;
			MMTrophy.parent = null;	
			MMTrophy.GetComponent<SpriteRenderer>().sortingOrder = 2;
			break;
		case 5:	
			direction = 2;
			MMTrophy.GetComponent<SpriteRenderer>().sortingOrder = 3;	
			MMPlayer.GetComponent<SpriteRenderer>().sortingOrder = 2;	
			break;
		case 6:	
			direction = 0;	
			MMTrophy.parent = MMPlayer;	
			break;
		case 7:	
			direction = 1;
			MMTrophy.parent = null;	
			MMTrophy.localPosition = trophyStartPosition;
			break;
		case 8:	
			direction = 2;
			MMPlayer.GetComponent<SpriteRenderer>().sortingOrder = 0;	
			break;
		}

		MMPlayerAnimator.SetInteger("Direction", direction);

		currentWPIndex++;

		if (currentWPIndex > 8) {
			currentWPIndex = 0;				
		}

	}
	#endregion

	/// <summary>
	/// Acts only on screens 1 and 2: world 1 or page 1 turns off the left arrow, world 5 or page 2
	/// the right one, and worlds 2–4 keep both on.
	/// </summary>
	private void SetLeftRightButtonState() {
		if (globalVariables.currentMenu == 1) {
			if (globalVariables.currentWorld == 1) {
				WSSLeftButton.activated = false;
				WSSRightButton.activated = true;
			}
			else if (globalVariables.currentWorld == 5) {
				WSSLeftButton.activated = true;
				WSSRightButton.activated = false;
			}
			else {
				WSSLeftButton.activated = true;
				WSSRightButton.activated = true;
			}
		}
		else if (globalVariables.currentMenu == 2) {
			if (globalVariables.levelSelectScreen_CurrentPage == 1) {
				LSSLeftButton.activated = false;
				LSSRightButton.activated = true;
			}
			else if (globalVariables.levelSelectScreen_CurrentPage == 2) {
				LSSLeftButton.activated = true;
				LSSRightButton.activated = false;
			}
		}
	}
}
