// One test a job, each from the player's scene 0, driven by taps at objects' screen points (through CheckTouch) and waits.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share static engine state (scenes, PlayerPrefs, time scale), so parallel runs are
/// disabled. Each test clears the prefs and reboots from scene 0.
/// </summary>
public class GameTests
{
	[Fact]
	public void StartShowsSplashThenMainMenuWithSavedStars()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("SU_LevelStars", Stars(0, 3));
		Player.Start();
		// The first test checks the splash timing: it is still scene 0 at 2 s and the menu by 5 s
		// in total.
		Player.Wait(2);
		Assert.Equal(0, Application.loadedLevel);
		Player.Wait(3);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains(Player.Show(), line => line.StartsWith("ClickToStartButton (640, "));
		Assert.Equal(3, Globals.LevelStarsIntArray[0]);
	}

	[Fact]
	public void WorldSelectCountsStarsSwitchesWorldsAndGoesBack()
	{
		// Stars(20, 2) gives level index 20 two stars. The total reads "2", and the world-0 level
		// screen shows "0-60", so that level falls in the next world.
		Begin(Stars(20, 2));
		TapOn("ClickToStartButton");
		Assert.Equal("2", Menu.TotalStarsText.text);
		Assert.False(Menu.WSSLeftButton.activated);
		TapOn("WSSLeftButton");
		Assert.Equal(0, Menu.WorldButton.GetComponent<SpriteAnimation>().animationFrame);
		for (int i = 0; i < 5; i++) {
			// Five taps right reach world 5; the right button then deactivates.
			TapOn("WSSRightButton");
		}
		Assert.Equal(5, Globals.currentWorld);
		Assert.False(Menu.WSSRightButton.activated);
		TapOn("WSSBackButton");
		Assert.Equal(0, Globals.currentMenu);
		Assert.Equal(0, Menu.GameTitle.position.x, 3);
	}

	[Fact]
	public void LevelSelectShowsWorldStarsLocksAndPages()
	{
		Begin(Stars(20, 2));
		TapOn("ClickToStartButton");
		TapOn("WorldButton");
		Assert.Equal("0-60", Menu.LevelStarsText.text);
		Assert.True(Menu.LevelBlocks[0].GetComponent<Button>().activated);
		Assert.False(Menu.LevelBlocks[1].GetComponent<Button>().activated);
		// A locked block does nothing: 1.5 s later the scene is still 1.
		TapOn("LevelBlock2");
		Player.Wait(1.5f);
		Assert.Equal(1, Application.loadedLevel);
		TapOn("LSSRightButton");
		// The right arrow relabels the same ten blocks 11 to 20.
		Assert.Equal(Enumerable.Range(11, 10).Select(n => n.ToString()), Menu.LevelNumbers.Select(Text));
		TapOn("LSSLeftButton");
		Assert.Equal("1", Text(Menu.LevelNumbers[0]));
		TapOn("LSSBackButton");
		TapOn("WSSRightButton");
		TapOn("WorldButton");
		Assert.Equal("2-60", Menu.LevelStarsText.text);
		// In the next world, block 0 holds the two saved stars, so its second star shows frame 1
		// and block 1 is unlocked.
		Assert.Equal(1, Menu.LevelBlockStars[1].animationFrame);
		Assert.True(Menu.LevelBlocks[1].GetComponent<Button>().activated);
	}

	[Fact]
	public void PushingTheCrateOntoTheChimneyClearsTheLevel()
	{
		Begin(null);
		EnterLevel(1);
		TapOn(Tile(5, 2));
		Player.Wait(2);
		// Clearing moves the cleared screen from local y 99 into view. Here moves equal the best
		// of 2, so the third star stays on frame 0, and the first level saves 3 stars.
		Assert.Equal(0.18f, Game.LevelClearedScreen.localPosition.y);
		Assert.Equal("2", Text(Game.CurrentMovesText));
		Assert.Equal("2", Text(Game.OptimalMovesText));
		Assert.Equal(0, Game.levelClearedStar3.animationFrame);
		Assert.StartsWith("3,0,", PlayerPrefs.GetString("SU_LevelStars"));
	}

	[Fact]
	public void TapOffRowAndColumnWalksThePathAndCountsItsMoves()
	{
		Begin(null);
		EnterLevel(1);
		// The player starts at row 2, column 2. Tile (3, 3) shares neither, yet the player ends
		// there.
		TapOn(Tile(3, 3));
		Player.Wait(2);
		Assert.Equal(new[] { 3, 3 }, new[] { PlayerElement.row, PlayerElement.column });
		TapOn(Tile(3, 2));
		Player.Wait(1);
		TapOn(Tile(5, 2));
		Player.Wait(2);
		Assert.Equal("4", Text(Game.CurrentMovesText));
	}

	[Fact]
	public void UndoPutsPlayerAndCrateBack()
	{
		Begin(Stars(0, 3));
		TapOn("ClickToStartButton");
		TapOn("WorldButton");
		TapOn("LevelBlock2");
		Player.Wait(1.5f);
		TapOn("CloseHelpButton");
		TapOn(Tile(5, 2));
		Player.Wait(2);
		// The crate is found by its clone name and column, since the prefab under the inactive
		// Prefabs object is not returned.
		GameElement crate = Object.FindObjectsOfType<GameElement>().First(e => e.gameObject.name == "Crate(Clone)" && e.column == 2);
		Assert.Equal(5, crate.row);
		TapOn("UndoButton");
		Player.Wait(2);
		Assert.Equal(new[] { 2, 2, 4 }, new[] { PlayerElement.row, PlayerElement.column, crate.row });
		Assert.False(Game.undoButton.activated);
		Assert.Equal(0, Game.undoButtonSpriteAnimation.animationFrame);
	}

	[Fact]
	public void PauseStopsTheGameAndHelpTipsPageToBothEnds()
	{
		Begin(null);
		TapOn("ClickToStartButton");
		TapOn("WorldButton");
		TapOn("LevelBlock1");
		Player.Wait(1.5f);
		Assert.False(Game.HSLeftButton.activated);
		// There are four help tips on frames 0–3, so the fourth tap right has nothing left to page
		// to.
		for (int i = 0; i < 4; i++) {
			TapOn(Game.HSRightButton.transform);
		}
		Assert.Equal(3, Game.HelpTips.animationFrame);
		Assert.False(Game.HSRightButton.activated);
		TapOn(Game.HSLeftButton.transform);
		Assert.Equal(2, Game.HelpTips.animationFrame);
		TapOn("CloseHelpButton");
		TapOn("PauseButton");
		Assert.Equal(0, Time.timeScale);
		var shown = Player.Show();
		Assert.Contains(shown, line => line.StartsWith("PauseButton ("));
		Assert.Contains(shown, line => line.StartsWith("ResumeButton ("));
		// While the game is paused (time scale 0), a tile tap leaves the player in column 2.
		TapOn(Tile(2, 3));
		Player.Wait(1);
		Assert.Equal(2, PlayerElement.column);
		TapOn("ResumeButton");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(99, Game.PauseScreen.localPosition.y);
	}

	[Fact]
	public void ClearedScreenRestartsGoesToNextLevelAndToTheMenu()
	{
		Begin(null);
		EnterLevel(1);
		TapOn(Tile(5, 2));
		Player.Wait(2);
		// Buttons on the cleared screen are looked up under that screen, because the pause screen
		// has buttons with the same names.
		TapOn(ClearedScreenButton("RestartButton"));
		Player.Wait(1.5f);
		Assert.Equal(2, PlayerElement.row);
		TapOn(Tile(5, 2));
		Player.Wait(2);
		TapOn(ClearedScreenButton("NextLevelButton"));
		Player.Wait(1.5f);
		Assert.Equal("1-2", Game.WorldLevelText.text);
		TapTiles(new[] { 2, 3 }, new[] { 6, 3 }, new[] { 3, 3 }, new[] { 3, 2 }, new[] { 6, 2 });
		Assert.Equal("9", Text(Game.CurrentMovesText));
		Assert.Equal(0, Game.levelClearedStar3.animationFrame);
		TapOn(ClearedScreenButton("MenuButton"));
		Player.Wait(1.5f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, Menu.LevelSelectScreen.localPosition.x);
		// LevelBlockStars[5] is block 1's third star (1 × 3 + 2), the level just cleared.
		Assert.Equal(1, Menu.LevelBlockStars[5].animationFrame);
	}

	[Fact]
	public void SoundMuteFlipsAndMoreGamesHoldsTapsOff()
	{
		Begin(null);
		TapOn("SoundMuteButton");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(1, Menu.SoundMuteButton.GetComponent<SpriteAnimation>().animationFrame);
		TapOn("SoundMuteButton");
		Assert.Equal(1, AudioListener.volume);
		TapOn("MoreGamesButton");
		// A tap right after More Games is ignored; after 0.5 s the same tap opens world select.
		TapOn("ClickToStartButton");
		Assert.Equal(0, Globals.currentMenu);
		Player.Wait(0.5f);
		TapOn("ClickToStartButton");
		Assert.Equal(1, Globals.currentMenu);
	}

	[Fact]
	public void StarsDropOverTheBestAndOverTheBestPlusFiveAndOnlyEverRise()
	{
		Begin(Stars(0, 3));
		EnterLevel(1);
		// Ten moves against a best of 2 leave one star: frames 0, 1, 1. The saved 3 still stands,
		// while the in-game third star shows frame 1.
		TapTiles(new[] { 2, 3 }, new[] { 5, 3 }, new[] { 2, 3 }, new[] { 2, 2 }, new[] { 5, 2 });
		Assert.Equal("10", Text(Game.CurrentMovesText));
		Assert.Equal(new[] { 0, 1, 1 }, new[] { Game.levelClearedStar1, Game.levelClearedStar2, Game.levelClearedStar3 }.Select(s => s.animationFrame));
		Assert.StartsWith("3,0,", PlayerPrefs.GetString("SU_LevelStars"));
		Assert.Equal(1, Game.inGameStar3.animationFrame);
	}

	[Fact]
	public void SpriteFontShowsACustomSetAndRemovesWhatALongerTextLeft()
	{
		Player.Start();
		SpriteFont font = new GameObject("Font").AddComponent<SpriteFont>();
		font.fontSetIndex = SFConstants.FontSetsArray.Length - 1;
		font.customFontSet = "xy-";
		font.characterSprites = new[] { "x", "y", "-" }.Select(c => new Sprite { name = c }).ToArray();
		font.SetText("y-x");
		Assert.Equal("y-x", Text(font));
		// The space is not in "xy-", so its renderer shows no sprite and adds nothing to the text.
		font.SetText("x y-");
		Assert.Equal("xy-", Text(font));
		// The shorter text deactivates the two renderers left over from "x y-".
		font.SetText("x");
		Assert.Equal("x", Text(font));
	}

	/// <summary>
	/// These are looked up again on each use, because every scene load builds new objects.
	/// </summary>
	private static MainMenu Menu => Camera.main.GetComponent<MainMenu>();
	private static Game Game => Camera.main.GetComponent<Game>();
	private static GlobalVariables Globals => GameObject.Find("GlobalObject").GetComponent<GlobalVariables>();
	private static GameElement PlayerElement => GameObject.Find("Player(Clone)").GetComponent<GameElement>();

	private static string Stars(int index, int stars)
	{
		// Builds 100 comma-separated values with only one set; for example, Stars(20, 2) makes the
		// 21st value 2 and all others 0.
		return string.Join(",", Enumerable.Range(0, 100).Select(i => i == index ? stars : 0));
	}

	// A new start with these saved stars (none when null), waited through the splash to the main menu.
	private static void Begin(string stars)
	{
		PlayerPrefs.DeleteAll();
		if (stars != null) {
			PlayerPrefs.SetString("SU_LevelStars", stars);
		}
		Player.Start();
		// Five seconds covers the splash, matching the timing in the first test.
		Player.Wait(5);
	}

	private static void EnterLevel(int block)
	{
		TapOn("ClickToStartButton");
		TapOn("WorldButton");
		// Block 1 is open even with no saved stars. The help screen opens on entry and is closed
		// after the 1.5 s load.
		TapOn("LevelBlock" + block);
		Player.Wait(1.5f);
		TapOn("CloseHelpButton");
	}

	private static void TapOn(string name)
	{
		TapOn(GameObject.Find(name).transform);
	}

	private static void TapOn(Transform target)
	{
		// This is the same world-to-screen mapping Player.Show uses, so a tap lands on the
		// object's pivot.
		Vector3 at = Camera.main.WorldToScreenPoint(target.position);
		Player.Tap(at.x, at.y);
	}

	// Taps each tile (row, line) in turn, letting each move finish.
	private static void TapTiles(params int[][] tiles)
	{
		foreach (int[] tile in tiles) {
			TapOn(Tile(tile[0], tile[1]));
			// Two seconds lets each move, or a level clear, finish before the next tap.
			Player.Wait(2);
		}
	}

	private static Transform Tile(int row, int line)
	{
		// Only spawned tiles carry ClickableTile, so this searches the board; First throws if no
		// tile matches.
		return Object.FindObjectsOfType<ClickableTile>().Select(t => t.GetComponent<GameElement>()).First(e => e.row == row && e.column == line).transform;
	}

	private static Transform ClearedScreenButton(string name)
	{
		return Game.LevelClearedScreen.gameObject.GetComponentsInChildren<Button>().First(b => b.gameObject.name == name).transform;
	}

	private static string Text(SpriteFont font)
	{
		// Font sprites are named after their characters, so joining the names of the active child
		// renderers gives back the shown text; null names add nothing.
		return string.Concat(font.gameObject.GetComponentsInChildren<SpriteRenderer>().Where(r => r.gameObject.activeSelf).Select(r => r.sprite?.name));
	}
}
