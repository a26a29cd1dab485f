// The game's three scenes as the editor saved them (build order 0 splash, 1 main menu, 2 game), built in code.
// Every sprite is a blank placeholder named after its object and frame, or after its character for a SpriteFont.
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code and wires them straight into the public fields of the game's
/// behaviours, so each field set here must be one those components read. Objects placed at x -999
/// or local y 99 wait out of view until the game moves them.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Indexes are the numbers Application.Boot and Application.loadedLevel use; Player.Start
		// boots index 0, so Splash runs first.
		Application.RegisterScene(0, Splash);
		Application.RegisterScene(1, MainMenu);
		Application.RegisterScene(2, Game);
	}

	private static void Splash()
	{
		// The SFX object only groups the two AudioSource children; GlobalVariables gets it as
		// sfxFolder. Only Splash creates GlobalObject, yet the tests still find it by name after
		// the menu and game scenes load.
		GameObject sfx = Make("SFX", null, 0, 0);
		Make("TileClick", sfx.transform, 0, 0).AddComponent<AudioSource>();
		Make("LevelCleared", sfx.transform, 0, 0).AddComponent<AudioSource>();
		Make("GlobalObject", null, 0, 0).AddComponent<GlobalVariables>().sfxFolder = sfx;

		// Camera(true) adds a LevelFade to the splash camera.
		GameObject camera = Camera(true);
		camera.AddComponent<SplashScreen>().googleAnalytics = Analytics();
	}

	private static void MainMenu()
	{
		// The camera carries MainMenu and CheckTouch; the tests tap through CheckTouch.
		GameObject camera = Camera(true);
		MainMenu menu = camera.AddComponent<MainMenu>();
		camera.AddComponent<CheckTouch>();
		menu.googleAnalytics = Analytics();
		menu.SnowFlakeParticleSystem = Make("SnowFlakeParticleSystem", null, 0, 3.4f).transform;

		//Main Screen
		menu.GameTitle = Sprite(Make("GameTitle", null, 0, 1.6f)).transform;
		// At world x 0 under a camera at x 0, this button sits at the horizontal centre of the
		// screen, where the first test expects screen x 640.
		menu.ClickToStartButton = Button("ClickToStartButton", null, 0, -0.4f, 3.2f, 0.8f).transform;
		menu.ClickToStartButton.gameObject.AddComponent<Pulse>();
		// Two frames: the sound test reads frame 1 while the volume is muted.
		menu.SoundMuteButton = Button("SoundMuteButton", null, 4f, -2.6f, 0.8f, 0.8f, 2).transform;
		menu.MoreGamesButton = Button("MoreGamesButton", null, 5f, -2.6f, 0.8f, 0.8f).transform;

		//World Select Screen
		menu.WorldSelectScreen = Make("WorldSelectScreen", null, -999, 0).transform;
		// The world button is a child of WorldSelectScreen, which starts at x -999, so moving that
		// parent brings the whole screen into view.
		menu.WorldButton = Button("WorldButton", menu.WorldSelectScreen, 0, 0, 3f, 2f, 5).transform;
		menu.WSSLeftButton = Button("WSSLeftButton", menu.WorldSelectScreen, -3.2f, 0, 0.8f, 0.8f);
		menu.WSSRightButton = Button("WSSRightButton", menu.WorldSelectScreen, 3.2f, 0, 0.8f, 0.8f);
		Button("WSSBackButton", menu.WorldSelectScreen, -5f, 2.5f, 0.8f, 0.8f);
		// The star label has no parent, so it waits at x -999 by itself and has to be moved on its
		// own.
		menu.TotalStarsLabel = Sprite(Make("TotalStarsLabel", null, -999, 0)).transform;
		menu.TotalStarsText = Text("TotalStarsText", menu.TotalStarsLabel, 0.6f, 0);

		//Level Select Screen
		menu.LevelSelectScreen = Make("LevelSelectScreen", null, -999, 0).transform;
		menu.LevelBlocks = new Transform[10];
		menu.LevelNumbers = new SpriteFont[10];
		menu.LevelBlockStars = new SpriteAnimation[30];
		// Ten blocks in two rows of five: x = -3.6 + 1.8 × (i % 5) runs from -3.6 to 3.6, with y 1
		// for blocks 0–4 and -1.3 for blocks 5–9.
		for (int i = 0; i < 10; i++) {
			Transform block = Button("LevelBlock" + (i + 1), menu.LevelSelectScreen, -3.6f + 1.8f * (i % 5), i < 5 ? 1f : -1.3f, 1.4f, 1.4f, 2).transform;
			menu.LevelBlocks[i] = block;
			menu.LevelNumbers[i] = Font("LevelNumber", block, -0.15f, 0.1f, 3);
			for (int j = 0; j < 3; j++) {
				// Three stars per block, stored flat at i × 3 + j; for example, index 5 is block
				// 1's third star.
				menu.LevelBlockStars[i * 3 + j] = Frames(Make("LevelBlockStar", block, -0.4f + 0.4f * j, -0.5f), 2);
			}
		}
		menu.LSSLeftButton = Button("LSSLeftButton", menu.LevelSelectScreen, -5f, 0, 0.8f, 0.8f);
		menu.LSSRightButton = Button("LSSRightButton", menu.LevelSelectScreen, 5f, 0, 0.8f, 0.8f);
		Button("LSSBackButton", menu.LevelSelectScreen, -5f, -2.5f, 0.8f, 0.8f);
		menu.LevelStarCount = Sprite(Make("LevelStarCount", null, -999, 0)).transform;
		menu.LevelStarsText = Text("LevelStarsText", menu.LevelStarCount, 0.6f, 0);

		//Trophy/Player
		menu.MMTrophy = Sprite(Make("MMTrophy", null, 1.5f, -2.2f)).transform;
		menu.MMPlayer = Sprite(Make("MMPlayer", null, -2.5f, -2.2f)).transform;
		menu.MMPlayerAnimator = menu.MMPlayer.gameObject.AddComponent<Animator>();
		// Nine waypoints step 0.6 in x from -2.5 to 2.3 and alternate y between -2.2 (even i) and
		// -2.7 (odd i). The first one sits on MMPlayer's start point.
		menu.playerWayPoints = Enumerable.Range(0, 9)
			.Select(i => Make("WayPoint" + (i + 1), null, -2.5f + 0.6f * i, i % 2 == 0 ? -2.2f : -2.7f).transform).ToArray();
	}

	private static void Game()
	{
		// Camera(false) skips the fade here. LevelFade is added below, after Game and PathFinder,
		// so this camera also ends with exactly one.
		GameObject camera = Camera(false);
		Game game = camera.AddComponent<Game>();
		camera.AddComponent<PathFinder>();
		camera.AddComponent<LevelFade>().fadeTexture = new Texture2D { name = "FadeTexture" };
		camera.AddComponent<CheckTouch>();
		game.googleAnalytics = Analytics();

		//Prefabs
		Transform prefabs = Make("Prefabs", null, 0, 0).transform;
		// Deactivating the parent keeps every prefab under it out of play. Unity's
		// FindObjectsOfType and GameObject.Find then return only the spawned "(Clone)" copies, as
		// the tests rely on.
		prefabs.gameObject.SetActive(false);
		game.Wall = Frames(Make("Wall", prefabs, 0, 0), 5).gameObject;
		game.GroundChimney = Frames(Make("GroundChimney", prefabs, 0, 0), 25).gameObject;
		game.GroundChimney.AddComponent<ClickableTile>();
		game.GroundChimney.AddComponent<GameElement>();
		// The tap area for a tile is this box, 0.98 by 0.49 and shifted down 0.11, not the whole
		// sprite.
		BoxCollider2D tileBox = game.GroundChimney.AddComponent<BoxCollider2D>();
		tileBox.size = new Vector2(0.98f, 0.49f);
		tileBox.offset = new Vector2(0, -0.11f);
		game.Gate = Sprite(Make("Gate", prefabs, 0, 0)).gameObject;
		game.Lamp = Frames(Make("Lamp", prefabs, 0, 0), 6).gameObject;
		game.Flame = Sprite(Make("Flame", prefabs, 0, 0)).gameObject;
		game.Crate = Frames(Make("Crate", prefabs, 0, 0), 5).gameObject;
		game.Crate.AddComponent<GameElement>();
		game.Player = Sprite(Make("Player", prefabs, 0, 0)).gameObject;
		game.Player.AddComponent<Animator>();
		game.Player.AddComponent<GameElement>();

		//In-game interface, nearer than the board
		Transform view = camera.transform;
		game.WorldLabel = Sprite(Make("WorldLabel", view, -4.9f, 2.8f, 4));
		game.WorldLevelText = Text("WorldLevelText", game.WorldLabel.transform, 0, 0);
		game.inGameStar1 = Frames(Make("InGameStar1", view, -3.9f, 2.8f, 4), 2);
		game.inGameStar2 = Frames(Make("InGameStar2", view, -3.4f, 2.8f, 4), 2);
		game.inGameStar3 = Frames(Make("InGameStar3", view, -2.9f, 2.8f, 4), 2);
		game.undoButton = Button("UndoButton", view, 3f, 2.8f, 0.8f, 0.8f, 2, 4);
		game.undoButtonSpriteAnimation = game.undoButton.GetComponent<SpriteAnimation>();
		game.pauseButton = Button("PauseButton", view, 4f, 2.8f, 0.8f, 0.8f, 0, 4);
		game.helpButton = Button("HelpButton", view, 5f, 2.8f, 0.8f, 0.8f, 0, 4);
		// The screens sit at local z 2, OpacityScreen at 3 and the bar at 4, so the screens are
		// nearest the camera and the bar is farthest.
		game.OpacityScreen = Sprite(Make("OpacityScreen", view, 0, 99, 3)).transform;

		//Screens, waiting at local y 99
		game.PauseScreen = Sprite(Make("PauseScreen", view, 0, 99, 2)).transform;
		// The buttons' default local z of -1 puts them one unit nearer the camera than their
		// screen.
		Button("ResumeButton", game.PauseScreen, 0, 1.2f, 2.4f, 0.8f);
		// The pause screen and the cleared screen each have a RestartButton and a MenuButton, so a
		// lookup by name alone may return either one.
		Button("RestartButton", game.PauseScreen, 0, 0, 2.4f, 0.8f);
		Button("MenuButton", game.PauseScreen, 0, -1.2f, 2.4f, 0.8f);

		game.HelpScreen = Sprite(Make("HelpScreen", view, 0, 99, 2)).transform;
		// Four frames, one per tip; the help test pages from frame 0 up to 3.
		game.HelpTips = Frames(Make("HelpTips", game.HelpScreen, 0, 0.6f), 4);
		game.HSLeftButton = Button("HSLeftButton", game.HelpScreen, -3.5f, 0.6f, 0.8f, 0.8f);
		game.HSRightButton = Button("HSRightButton", game.HelpScreen, 3.5f, 0.6f, 0.8f, 0.8f);
		Button("CloseHelpButton", game.HelpScreen, 0, -1.8f, 2.4f, 0.8f);

		game.LevelClearedScreen = Sprite(Make("LevelClearedScreen", view, 0, 99, 2)).transform;
		game.levelClearedStar1 = Frames(Make("LevelClearedStar1", game.LevelClearedScreen, -1f, 1.8f), 2);
		game.levelClearedStar2 = Frames(Make("LevelClearedStar2", game.LevelClearedScreen, 0, 1.8f), 2);
		game.levelClearedStar3 = Frames(Make("LevelClearedStar3", game.LevelClearedScreen, 1f, 1.8f), 2);
		// Font set 3 is the same set used for the level numbers in the menu.
		game.CurrentMovesText = Font("CurrentMovesText", game.LevelClearedScreen, 0.5f, 0.8f, 3);
		game.OptimalMovesText = Font("OptimalMovesText", game.LevelClearedScreen, 0.5f, 0.1f, 3);
		Button("NextLevelButton", game.LevelClearedScreen, 2.6f, -1.4f, 2.2f, 0.8f);
		Button("RestartButton", game.LevelClearedScreen, 0, -1.4f, 2.2f, 0.8f);
		Button("MenuButton", game.LevelClearedScreen, -2.6f, -1.4f, 2.2f, 0.8f);
	}

	private static GameObject Make(string name, Transform parent, float x, float y, float z = 0)
	{
		// The parent is set before localPosition, so x, y and z are relative to the parent, or
		// world coordinates when the parent is null.
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3(x, y, z);
		return gameObject;
	}

	private static GameObject Camera(bool fade)
	{
		// The camera is placed at z -10, looking at the board's plane at z 0.
		GameObject camera = Make("Main Camera", null, 0, 0, -10);
		camera.AddComponent<Camera>();
		if (fade) {
			camera.AddComponent<LevelFade>().fadeTexture = new Texture2D { name = "FadeTexture" };
		}
		return camera;
	}

	private static GoogleAnalyticsV3 Analytics()
	{
		// Each call makes a new GAv3 object, so every scene gets its own.
		return Make("GAv3", null, 0, 0).AddComponent<GoogleAnalyticsV3>();
	}

	private static SpriteRenderer Sprite(GameObject gameObject)
	{
		SpriteRenderer spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
		// The sprite takes the object's name, which is what Player.Show prints for it.
		spriteRenderer.sprite = new Sprite { name = gameObject.name };
		return spriteRenderer;
	}

	private static SpriteAnimation Frames(GameObject gameObject, int count)
	{
		SpriteAnimation spriteAnimation = gameObject.AddComponent<SpriteAnimation>();
		// Frames are named "Name_0", "Name_1" and so on, and the renderer starts on frame 0. A
		// count of 0 would fail at frames[0], which is why Button calls this only when frames > 0.
		spriteAnimation.frames = Enumerable.Range(0, count).Select(i => new Sprite { name = gameObject.name + "_" + i }).ToArray();
		gameObject.AddComponent<SpriteRenderer>().sprite = spriteAnimation.frames[0];
		return spriteAnimation;
	}

	/// <summary>
	/// Width and height set only the collider that takes taps. With frames at 0 the button gets a
	/// single sprite; otherwise it gets an animation with that many frames.
	/// </summary>
	private static Button Button(string name, Transform parent, float x, float y, float width, float height, int frames = 0, float z = -1)
	{
		GameObject gameObject = Make(name, parent, x, y, z);
		if (frames > 0) {
			Frames(gameObject, frames);
		}
		else {
			Sprite(gameObject);
		}
		gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return gameObject.AddComponent<Button>();
	}

	private static TextMesh Text(string name, Transform parent, float x, float y)
	{
		GameObject gameObject = Make(name, parent, x, y);
		// The MeshRenderer makes Player.Show list this object, reading its TextMesh text in place
		// of a sprite name.
		gameObject.AddComponent<MeshRenderer>();
		return gameObject.AddComponent<TextMesh>();
	}

	private static SpriteFont Font(string name, Transform parent, float x, float y, int fontSetIndex)
	{
		SpriteFont spriteFont = Make(name, parent, x, y).AddComponent<SpriteFont>();
		spriteFont.fontSetIndex = fontSetIndex;
		// One sprite per character of set fontSetIndex, each named after its character. The object
		// has no renderer of its own until SetText adds children.
		spriteFont.characterSprites = SFConstants.fsArray[fontSetIndex].Select(c => new Sprite { name = c.ToString() }).ToArray();
		return spriteFont;
	}
}
