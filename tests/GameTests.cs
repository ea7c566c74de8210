/*
 * Checks the example game end to end under xUnit. Each test seeds PlayerPrefs, loads the "main"
 * menu or "game" scene through Host, drives it with text commands sent to Program.Run, and asserts
 * on UI texts, saved prefs, physics state and console output. The constructor resets the state
 * that tests share before every test, and Dispose fails any test whose captured output mentions an
 * exception. Arrange, Lift and Miss place the player's ice and the next glass, so a jump is set up
 * to land, to miss, or to reach a chosen height.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of JOBS.md, then the rules they rest on. Each builds its scene with the
/// example's builders and drives it with the example's commands; saved data stay in memory.</summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// Collects everything written to the console. Tests search it for lines such as "sound: jump",
	/// "rewarded video shown" and "interstitial shown".
	/// </summary>
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// A static constructor runs once before the first test, so every test shares one scene
	/// registration.
	/// </summary>
	static GameTests() { Scenes.Register(); }

	public GameTests()
	{
		// xUnit makes a new instance for each test, so each test starts with an empty log.
		Console.SetOut(log);
		Host.Prefs(null);
		// Time.timeScale is global, so a change made by one test would otherwise carry into the
		// next.
		Time.timeScale = 1;
		// A fixed seed keeps random placement repeatable, so exact values such as the score "8"
		// hold on every run.
		UnityEngine.Random.InitState(3);
	}

	/// <summary>
	/// This is a plain substring match. Any captured line containing "Exception" fails the test,
	/// even after all of its asserts have passed.
	/// </summary>
	public void Dispose() { Assert.DoesNotContain("Exception", log.ToString()); }

	static void Load(string scene, int level = 0)
	{
		// The level is stored before loading because the scene reads it when it starts; 0 means
		// endless play. The one extra frame lets start-up code run before any assert.
		PlayerPrefs.SetInt("level", level);
		Host.Load(scene);
		Host.Frame();
	}

	/// <summary>
	/// The command text is passed as the assert message, so a failing command shows which one
	/// failed.
	/// </summary>
	static void Do(params string[] commands) { foreach (string c in commands) Assert.True(Program.Run(c), c); }
	/// <summary>
	/// Returns null when no object has that name; tests use this to check that a UI is absent.
	/// </summary>
	static GameObject Obj(string name) { return Host.Objects.FirstOrDefault(g => g.name == name); }
	static string Text(string name) { return Obj(name).GetComponent<Text>().text; }
	static T Get<T>() { return Program.All<T>()[0]; }
	static Transform Ice() { return Get<gameManage>().iceTran; }
	/// <summary>
	/// Sorted by height, so index 0 is the ground glass at y 0 and index 1 is the glass at 15.
	/// </summary>
	static glass[] Glasses() { return Program.All<glass>().OrderBy(g => g.transform.position.y).ToArray(); }
	/// <summary>
	/// Reads the first child under "icePoint", for example "skin2(Clone)".
	/// </summary>
	static string Skin(Transform ice) { return ice.Find("icePoint").GetChild(0).name; }

	/// <summary>Holds the glass at 15 still, at x, before it starts to move; the ice lands at the ground.</summary>
	static void Arrange(float x)
	{
		// Speed 0 keeps this glass still. Placed at x 0 it sits straight above the ice, so a jump
		// lands in it; at 2.5 the jump misses.
		glass next = Glasses()[1];
		next.speed = 0;
		next.transform.position = new Vector3(x, 15, 0);
		// One second lets the ice settle in the ground glass before the test acts.
		Host.Run(1);
	}

	/// <summary>Puts the player's ice at a height for one frame, as a jump would carry it.</summary>
	static void Lift(float y)
	{
		// Kinematic, so gravity cannot move the ice before the frame sees the new height.
		Ice().GetComponent<Rigidbody>().isKinematic = true;
		Ice().position = new Vector3(0, y, 0);
		Host.Frame();
	}

	[Fact]
	public void J01_MenuStartShowsCoinsSkinAndPrice()
	{
		PlayerPrefs.SetInt("coin", 70);
		PlayerPrefs.SetInt("iceNum", 1);
		PlayerPrefs.SetInt("ice1", 1);
		Load("main");
		Assert.Equal("70", Text("coinText"));
		Assert.Equal("+50", Text("freeCoinText"));
		Assert.Equal("skin1(Clone)", Skin(Get<mainManage>().iceScript.transform));
		Assert.Equal("Выбрать", Text("btnBuyText"));
		Assert.Equal(2, PlayerPrefs.GetInt("ice0"));
	}

	[Fact]
	public void J02_BrowsingWrapsAndSwapsThePreview()
	{
		Load("main");
		Host.Run(1);
		Do("press btnPrevious");
		Transform preview = Get<mainManage>().iceScript.transform;
		Assert.Equal("skin4(Clone)", Skin(preview));
		Assert.Equal(1, preview.Find("icePoint").childCount);
		Assert.True(preview.GetComponent<Rigidbody>().velocity.y > 0);
		Assert.Equal("300", Text("pieceText"));
		Do("press btnNext");
		Assert.Equal("skin0(Clone)", Skin(preview));
	}

	[Fact]
	public void J03_BuyingAndSelectingSkins()
	{
		Load("main");
		Do("press btnNext", "press btnBuy");
		Assert.NotNull(Obj("noMoneyUI"));
		Assert.Equal(0, PlayerPrefs.GetInt("ice1"));
		Assert.Null(Obj("succesText"));
		// "key Insert" adds 100 coins. Buying skin 1 then costs 50, which leaves the 50 asserted
		// below.
		Do("key Insert", "press btnBuy");
		Assert.Equal("50", Text("coinText"));
		Assert.Equal(50, PlayerPrefs.GetInt("coin"));
		Assert.Equal(new[] { 1, 2 }, new[] { PlayerPrefs.GetInt("ice0"), PlayerPrefs.GetInt("ice1") });
		Assert.NotNull(Obj("succesText"));
		Do("press btnPrevious", "press btnBuy");
		// Worked values: iceNum 0 gives 2, meaning skin 0 is selected again. ice1 is 1, meaning
		// owned but no longer selected, while 2 means selected. The coin count of 50 minus 50
		// gives 0, so selecting an owned skin costs nothing.
		Assert.Equal(new[] { 2, 1, 0 }, new[] { PlayerPrefs.GetInt("iceNum") + 2, PlayerPrefs.GetInt("ice1"), PlayerPrefs.GetInt("coin") - 50 });
		Assert.Equal("Выбрано", Text("btnBuyText"));
	}

	[Fact]
	public void J04_RewardedVideoGivesFreeCoins()
	{
		Load("main");
		Do("press ShowRewardAD");
		Assert.Contains("rewarded video shown", log.ToString());
		Assert.Equal("50", Text("coinText"));
		Assert.Equal(50, PlayerPrefs.GetInt("coin"));
		Assert.True(GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded());
	}

	[Fact]
	public void J05_LevelSelectOpensCompletedLevelsPlusTwo()
	{
		PlayerPrefs.SetInt("levelComplete3", 1);
		Load("main");
		Do("press btnPlay true", "slide 0.5");
		Assert.NotNull(Obj("levelSelectUI"));
		Assert.Equal(875, Get<mainManage>().levelObj.localPosition.y);
		var buttons = Program.All<btncontrol>();
		Assert.Equal(100, buttons.Count);
		// With level 3 completed, levels 1 to 5 are open (3 + 2).
		Assert.Equal(Enumerable.Range(1, 5), buttons.Where(b => b.unLockDO).Select(b => b.levelNum));
		// Level 6 is locked, so the active scene stays "main".
		Do("level 6");
		Assert.Equal("main", SceneManager.GetActiveScene().name);
		Do("level 5");
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		Assert.Equal("Коснись синего бокала 1", Text("missionText"));
	}

	[Fact]
	public void J06_EndlessPlayStartsLevelZero()
	{
		PlayerPrefs.SetInt("level", 7);
		Host.Load("main");
		Do("press btnPlay false");
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerPrefs.GetInt("level"));
		Assert.Equal("", Text("missionText"));
	}

	[Fact]
	public void J07_PreviewJumpsEveryFiveSecondsWithSound()
	{
		Load("main");
		Host.Run(4.9f);
		Assert.DoesNotContain("sound: jump", log.ToString());
		Host.Run(0.2f);
		Assert.Contains("sound: jump", log.ToString());
		Assert.True(Get<mainManage>().iceScript.GetComponent<Rigidbody>().velocity.y > 0);
	}

	[Fact]
	public void J08_KeysClearDataAndAddCoins()
	{
		Load("main");
		Do("key Insert");
		Assert.Equal("100", Text("coinText"));
		Assert.Equal(100, PlayerPrefs.GetInt("coin"));
		Do("key Delete");
		Assert.Equal(0, PlayerPrefs.GetInt("coin"));
	}

	[Fact]
	public void J09_GameStartsWithSkinMissionAndPlatforms()
	{
		PlayerPrefs.SetInt("iceNum", 2);
		PlayerPrefs.SetInt("coin", 9);
		Load("game", 4);
		Host.Frame();
		Assert.Equal("skin2(Clone)", Skin(Ice()));
		Assert.Equal("9", Text("coinText"));
		Assert.Equal("Коснись красного бокала 3", Text("missionText"));
		var platforms = Program.All<platform>();
		Assert.Equal(new float[] { 15, 30, 45 }, platforms.Select(p => p.transform.position.y));
		Assert.All(platforms, p => Assert.Equal("platform1", p.GetComponent<SpriteRenderer>().sprite.name));
		Assert.Equal(new float[] { 0, 15, 30, 45 }, Glasses().Select(g => g.transform.position.y));
	}

	[Fact]
	public void J10_J11_TapJumpsOnceAndLandsInTheGlassAbove()
	{
		Load("game");
		Arrange(0);
		Do("tap");
		float rising = Ice().GetComponent<Rigidbody>().velocity.y;
		Assert.True(rising > 0);
		Assert.Contains("sound: jump", log.ToString());
		Assert.NotNull(Obj("handCrash(Clone)"));
		// A second tap in the air adds no lift; gravity has already lowered the vertical speed.
		Do("tap");
		Assert.True(Ice().GetComponent<Rigidbody>().velocity.y < rising);
		Do("wait 3");
		// The ice rests 0.4 above its glass, so at 15 + 0.4 it has landed in the glass above.
		Assert.Equal(15.4f, Ice().position.y, 1);
		Assert.Equal(Glasses()[1].gameObject, Ice().GetComponent<ice>().glassObj);
		Assert.Equal("8", Text("scoreText"));
		// Landing adds one more platform above the top one at 45.
		Assert.Contains(60f, Program.All<platform>().Select(p => p.transform.position.y));
		Assert.Null(Obj("gameOverUI"));
	}

	[Fact]
	public void J12_WinningALevelSavesItAndOffersTheNext()
	{
		Load("game", 1);
		// On level 1 each raised height counts one jump. The count goes from 2 left, to 1 left, to
		// done.
		Lift(5);
		Lift(7);
		Assert.Equal("1 jumps", Text("missionText"));
		Lift(9);
		Assert.Equal("Уровень пройден", Text("missionText"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelComplete1"));
		Assert.Null(Obj("gameWinUI"));
		// The win screen appears only after a delay of about one second.
		Do("wait 1");
		Assert.NotNull(Obj("gameWinUI"));
		Assert.NotNull(Obj("btnNext"));
		Do("press btnNext");
		Assert.Equal("5 jumps", Text("missionText"));
		Do("press btnRestart");
		// btnNext advanced to level 2, and restarting keeps it.
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Do("press btnMain", "press btnPlay true");
		Assert.True(Program.All<btncontrol>().Single(b => b.levelNum == 3).unLockDO);
	}

	[Fact]
	public void J13_TouchingACoinCollectsIt()
	{
		Load("game", 3);
		Host.Run(1);
		// The coin sits 0.5 below the dropped ice, so the falling ice touches it.
		GameObject coin = UnityEngine.Object.Instantiate(Resources.Load("coin") as GameObject, new Vector3(0, 1.5f, 0), Quaternion.identity);
		Ice().GetComponent<Rigidbody>().isKinematic = false;
		Ice().position = new Vector3(0, 2, 0);
		Do("wait 0.5");
		// A destroyed Unity object compares as false.
		Assert.False(coin);
		Assert.Equal("1", Text("coinText"));
		Assert.Equal(1, PlayerPrefs.GetInt("coin"));
		Assert.NotNull(Obj("FX_coin(Clone)"));
		// Level 3's mission is to collect 1, so this single coin completes it.
		Assert.Equal("Уровень пройден", Text("missionText"));
	}

	/// <summary>A jump from the ground that misses the glass at 15.</summary>
	static void Miss()
	{
		Arrange(2.5f);
		Do("tap", "wait 3.5");
	}

	[Fact]
	public void J14_LosingEndlessPlayOffersReviveThenGameOver()
	{
		Load("game");
		Miss();
		// After a miss the ice is frozen in place while the revive offer is shown.
		Assert.True(Ice().GetComponent<Rigidbody>().isKinematic);
		Assert.NotNull(Obj("reliveUI"));
		Do("wait 4.1");
		Assert.Null(Obj("reliveUI"));
		Assert.NotNull(Obj("gameOverUI"));
		// The best score shown is the old one, 0, while the new best of 8 is saved.
		Assert.Equal(new[] { "8", "0" }, new[] { Text("scoreTextOver"), Text("bestScoreText") });
		Assert.Equal(8, PlayerPrefs.GetInt("bestScore"));
	}

	[Fact]
	public void J15_LosingALevelWaitsThenShowsTheMission()
	{
		Load("game", 3);
		Miss();
		// Level play offers no revive; the lose screen follows after the waits.
		Assert.Null(Obj("reliveUI"));
		Do("wait 1", "wait 4.1");
		Assert.NotNull(Obj("gameLoseUI"));
		Assert.Equal("Собери 1 crystall", Text("gameLoseText"));
		Assert.Equal(1, PlayerPrefs.GetInt("loos"));
	}

	[Fact]
	public void J16_ReviveReturnsTheIceToItsGlassAndPlayGoesOn()
	{
		PlayerPrefs.SetInt("coin", 100);
		Load("main");
		// The menu's and the first game's video handlers go with their scenes.
		Do("press btnPlay false", "wait 0.1", "press btnRestart", "wait 0.1");
		Miss();
		Do("press btnRelive", "wait 2");
		Assert.Contains("rewarded video shown", log.ToString());
		Assert.Null(Obj("reliveUI"));
		// The ice is back in the ground glass at 0.4, and the score of 8 is kept.
		Assert.Equal(0.4f, Ice().position.y, 1);
		Assert.Equal("8", Text("scoreText"));
		Do("tap");
		Assert.True(Ice().GetComponent<Rigidbody>().velocity.y > 0);
		// The revive gave no free coins.
		Do("press btnMain");
		Assert.Equal("100", Text("coinText"));
	}

	[Fact]
	public void J17_PauseStopsTheGameAndTaps()
	{
		Load("game");
		Host.Run(1);
		Do("press btnPause", "tap", "wait 1");
		Assert.Equal(0.4f, Ice().position.y, 1);
		Do("press btnResume", "tap");
		// A tap right after resuming does not jump. After 0.3 seconds a tap does.
		Assert.Equal(0, Ice().GetComponent<Rigidbody>().velocity.y);
		Do("wait 0.3", "tap");
		Assert.True(Ice().GetComponent<Rigidbody>().velocity.y > 0);
	}

	[Fact]
	public void J18_WaterSplashesAndThingsAreCleanedUp()
	{
		Load("game");
		Host.Run(0.5f);
		Assert.NotNull(Obj("fxWater(Clone)"));
		// A glass dropped to y -8 is gone within a second.
		GameObject sunk = UnityEngine.Object.Instantiate(Resources.Load("iceInGlass") as GameObject, new Vector3(0, -8, 0), Quaternion.identity);
		Host.Run(1);
		Assert.False(sunk);
		Assert.Null(Obj("fxWater(Clone)"));
	}

	[Fact]
	public void MissionsCountEachStepOnceOnlyTheirOwnKindAndNothingAfterTheEnd()
	{
		Load("game", 1);
		Lift(5);
		Assert.Equal("2 jumps", Text("missionText"));
		Load("game", 4);
		gameManage manage = Get<gameManage>();
		// This step is not the kind level 4 counts, so the mission text is unchanged.
		manage.missionCheck(1, 5);
		Assert.Equal("Коснись красного бокала 3", Text("missionText"));
		manage.missionCheck(3, 4);
		Assert.Equal(1, PlayerPrefs.GetInt("levelComplete4"));
		// The flag is cleared to show that steps after the end do not set it again.
		PlayerPrefs.SetInt("levelComplete4", 0);
		manage.missionCheck(1, 4);
		Lift(20);
		Assert.Equal(0, PlayerPrefs.GetInt("levelComplete4"));
		// Level 100 is the last level, so the win screen has no btnNext.
		Load("game", 100);
		Get<gameManage>().missionCheck(5, 8);
		Do("wait 1.1");
		Assert.NotNull(Obj("gameWinUI"));
		Assert.Null(Obj("btnNext"));
	}

	[Fact]
	public void LevelListOpensTwoPastTheHighestCompleted()
	{
		Load("main");
		Do("press btnPlay true");
		Assert.Equal(new[] { 1, 2 }, Program.All<btncontrol>().Where(b => b.unLockDO).Select(b => b.levelNum));
		PlayerPrefs.SetInt("levelComplete2", 1);
		PlayerPrefs.SetInt("levelComplete7", 1);
		Load("main");
		Do("press btnPlay true");
		// The highest completed level is 7, so 9 levels are open; level 2 adds nothing.
		Assert.Equal(9, Program.All<btncontrol>().Count(b => b.unLockDO));
	}

	[Fact]
	public void EveryFourthLossShowsAnInterstitial()
	{
		Load("game", 1);
		for (int a = 1; a <= 4; a++)
		{
			Get<gameManage>().cancelRelive();
			// The loss counter wraps from 4 back to 0, and only that fourth loss shows an
			// interstitial.
			Assert.Equal(a % 4, PlayerPrefs.GetInt("loos"));
			Assert.Equal(a == 4, log.ToString().Contains("interstitial shown"));
		}
	}

	[Fact]
	public void BestScoreShowsThePreviousBestAndKeepsTheHigher()
	{
		PlayerPrefs.SetInt("bestScore", 20);
		Load("game");
		Miss();
		Do("wait 4.1");
		// The higher stored best of 20 is shown and kept over the new score of 8.
		Assert.Equal(new[] { "8", "20" }, new[] { Text("scoreTextOver"), Text("bestScoreText") });
		Assert.Equal(20, PlayerPrefs.GetInt("bestScore"));
	}

	[Fact]
	public void CreateSpacesPlatformsAndNeverStopsTwoGlassesInARow()
	{
		Load("game");
		// 46 raised heights from 16 to 691 make the game build platforms every 15 units, 49 in all
		// up to 735.
		for (int y = 16; y < 700; y += 15) Lift(y);
		Do("wait 2");
		Assert.Equal(Enumerable.Range(1, 49).Select(n => n * 15f), Program.All<platform>().Select(p => p.transform.position.y).OrderBy(y => y));
		glass[] glasses = Glasses().Skip(1).ToArray();
		Assert.Contains(glasses, g => g.speed == 0);
		// No two glasses next to each other are both still.
		Assert.DoesNotContain(glasses.Zip(glasses.Skip(1)), p => p.First.speed == 0 && p.Second.speed == 0);
		// Moving glasses higher up go faster than the lowest moving one.
		Assert.True(glasses.Last(g => g.speed > 0).speed > glasses.First(g => g.speed > 0).speed);
		Assert.Contains(glasses, g => g.glassNum == 4);
		// Every glass stays within 3 units of the centre.
		Assert.All(glasses, g => Assert.InRange(g.transform.position.x, -3f, 3f));
	}
}
