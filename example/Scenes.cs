// Does Unity's part: builds the two scenes and their prefabs in code, with the field values a designer
// would set in the editor. Prefabs and sprites are blank, named placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Indexed by glassNum, so it covers the glass numbers 0 to 4 that Prefabs makes;
	/// Program.Screen names each glass by it.
	/// </summary>
	public static readonly string[] colours = { "red", "blue", "yellow", "purple", "green" };
	/// <summary>
	/// Prefabs fills these and the scene builders read them, so Register must run before any scene
	/// loads.
	/// </summary>
	static GameObject[] skins, glasses;
	static GameObject platformPrefab, splash;

	/// <summary>
	/// Each new GameObject joins the scene at once. x, y and z are relative to the parent, and an
	/// object made hidden is left out of Host.Objects and not started until it is shown.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool shown = true)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.SetParent(parent);
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(shown);
		return g;
	}

	static Text Label(string name, Transform parent, bool shown = true)
	{
		return Obj(name, parent, shown: shown).AddComponent<Text>();
	}

	/// <summary>
	/// A trigger box reports OnTriggerEnter and never stops a falling body. A solid box without a
	/// Rigidbody is what a falling body lands on.
	/// </summary>
	static Collider Box(GameObject g, float x, float y, float z, bool trigger = false)
	{
		Collider c = g.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Built in the scene, then taken out by Host.Prefab so that it exists only as a template; the
	/// seconds go into existTime's eTime.
	/// </summary>
	static GameObject Effect(string name, float seconds)
	{
		GameObject g = Obj(name, null);
		g.AddComponent<existTime>().eTime = seconds;
		return Host.Prefab(g);
	}

	/// <summary>An ice: a body with a box, and its icePoint where the skin stands.</summary>
	static ice Ice(string name, float y, float power, bool player, bool active)
	{
		GameObject g = Obj(name, null, 0, y, 0, "ice");
		ice i = g.AddComponent<ice>();
		i.power = power;
		i.isPlayer = player;
		i.activeDO = active;
		// The Rigidbody gives the ice gravity, and its 0.6 box is what lands on a glass floor.
		g.AddComponent<Rigidbody>();
		Box(g, 0.6f, 0.6f, 0.6f);
		Obj("icePoint", g.transform);
		return i;
	}

	/// <summary>A glass: its root, icePoint above its floor, and glass_ani with the "jump" animation
	/// and under it the floor the ice lands on.</summary>
	static glass Glass(int num, float speed, float iceChance)
	{
		GameObject g = Obj("glass", null);
		glass gl = g.AddComponent<glass>();
		gl.glassNum = num;
		gl.speed = speed;
		gl.GLiceInGlass = iceChance;
		Obj("icePoint", g.transform, 0, 1);
		GameObject ani = Obj("glass_ani", g.transform);
		// Any SetTrigger on this Animator runs the sound behaviour's OnStateEnter, since
		// SetTrigger runs every behaviour in the list whatever the trigger's name.
		ani.AddComponent<Animator>().behaviours.Add(new sound { str = "jump" });
		// The floor has no Rigidbody, so a falling ice stops on it and then moves with it.
		Box(Obj("glass_floor", ani.transform, tag: "glass"), 1.5f, 0.2f, 1);
		return gl;
	}

	static void Prefabs()
	{
		skins = Enumerable.Range(0, 5).Select(n => Host.Prefab(Obj("skin" + n, null))).ToArray();
		// Five glass templates, numbered 0 to 4 to match colours. Host.Prefab takes each whole
		// hierarchy out of the scene.
		glasses = Enumerable.Range(0, 5).Select(n => Host.Prefab(Glass(n, 0, 20).gameObject)).ToArray();
		platformPrefab = Obj("platform", null);
		platformPrefab.AddComponent<SpriteRenderer>();
		platformPrefab.AddComponent<platform>().tex = Enumerable.Range(0, 3).Select(n => new Sprite { name = "platform" + n }).ToArray();
		Host.Prefab(platformPrefab);
		splash = Effect("fxWater", 1);
		GameObject coin = Obj("coin", null, tag: "coin");
		Box(coin, 0.6f, 0.6f, 0.6f, true);
		// AddResource also turns the coin into a prefab, reached through Resources.Load("coin").
		Host.AddResource("coin", coin);
		Host.AddResource("handCrash", Effect("handCrash", 0.5f));
		Host.AddResource("FX/FX_coin", Effect("FX_coin", 1));
		Host.AddResource("iceInGlass", Ice("iceInGlass", 0, 0, false, false).gameObject);
		Host.AddResource("sounds/jump", new AudioClip { name = "jump" });
	}

	/// <summary>Registers the scenes "main" and "game".</summary>
	public static void Register()
	{
		Prefabs();
		Host.AddScene("main", MainScene);
		Host.AddScene("game", GameScene);
	}

	/// <summary>
	/// Both scenes tag their manager object gameManage whatever its name; Program.Run looks it up
	/// by that tag.
	/// </summary>
	static Transform Common(string manager)
	{
		Obj("camera", null, 0, 0, -10, "MainCamera").AddComponent<Camera>();
		Obj(manager, null, tag: "gameManage").AddComponent<soundResources>();
		return Obj("canvas", null).transform;
	}

	static void MainScene()
	{
		Transform canvas = Common("mainManage");
		// Finds the manager Common just made. Host.Load has already destroyed the previous scene
		// before the builder runs, so no older object with this tag is left.
		mainManage m = GameObject.FindGameObjectWithTag("gameManage").AddComponent<mainManage>();
		m.coinText = Label("coinText", canvas);
		m.pieceText = Label("pieceText", canvas);
		m.succesText = Label("succesText", canvas, false);
		m.btnBuyText = Label("btnBuyText", canvas);
		m.noMoneyUI = Obj("noMoneyUI", canvas, shown: false);
		GameObject free = Obj("freeCoinBtn", canvas);
		m.freeCoinBtn = new[] { free };
		m.freeCoinText = new[] { Label("freeCoinText", free.transform) };
		m.freeCoinCount = 50;
		m.levelSelectUI = Obj("levelSelectUI", canvas, shown: false);
		m.levelObj = Obj("levelObj", m.levelSelectUI.transform).transform;
		// The level button starts hidden, so it is neither started nor counted on the screen.
		m.btnLevel = Obj("btnLevel", m.levelObj, shown: false);
		btncontrol b = m.btnLevel.AddComponent<btncontrol>();
		b.levelText = Label("levelText", m.btnLevel.transform);
		b.lockObj = Obj("lock", m.btnLevel.transform);
		m.levelSlider = Obj("levelSlider", m.levelSelectUI.transform).AddComponent<Slider>();
		m.levelCount = 100;
		m.iceObj = skins;
		m.pieceCount = new[] { 0, 50, 100, 200, 300 };
		// It can be found by its scenes tag, but it is disabled, so the host never calls its Start
		// or Update in this scene.
		Obj("scenes", null, tag: "scenes").AddComponent<create>().enabled = false;
		m.glassScript = Glass(0, 0, 0);
		// A landing ice has its y set to the floor's y plus half of both heights. Here that is 0 +
		// (0.2 + 0.6) / 2 = 0.4.
		m.iceScript = Ice("ice", 1.5f, 300, false, true);
		m.icePoint = m.iceScript.transform.Find("icePoint");
	}

	static void GameScene()
	{
		Transform canvas = Common("gameManage");
		gameManage g = GameObject.FindGameObjectWithTag("gameManage").AddComponent<gameManage>();
		g.scoreText = Label("scoreText", canvas);
		g.coinText = Label("coinText", canvas);
		g.missionText = Label("missionText", canvas);
		g.gameOverUI = Obj("gameOverUI", canvas, shown: false);
		g.scoreTextOver = Label("scoreTextOver", g.gameOverUI.transform);
		g.bestScoreText = Label("bestScoreText", g.gameOverUI.transform);
		g.gameLoseUI = Obj("gameLoseUI", canvas, shown: false);
		g.gameLoseText = Label("gameLoseText", g.gameLoseUI.transform);
		g.gameWinUI = Obj("gameWinUI", canvas, shown: false);
		g.btnNextObj = Obj("btnNext", g.gameWinUI.transform);
		g.reliveUI = Obj("reliveUI", canvas, shown: false);
		g.reliveTime = Obj("reliveTime", g.reliveUI.transform).AddComponent<Image>();
		g.btnReliveObj = Obj("btnRelive", g.reliveUI.transform);
		g.iceObj = skins;
		g.iceTran = Ice("ice", 2, 940, true, true).transform;
		// A glass at the origin, under the player's ice, not kept in any field.
		Glass(0, 0, 0);
		GameObject scenes = Obj("scenes", null, tag: "scenes");
		create c = scenes.AddComponent<create>();
		c.platformHeight = 15;
		c.edgeX = 2.5f;
		c.createDistInStart = 60;
		c.platformObj = platformPrefab;
		c.glass = glasses;
		c.speedGlass = 1.5f;
		c.speedAdd = 0.25f;
		c.speedAddDist = 5;
		c.glCoin = 40;
		c.ice = g.iceTran;
		// The default mouse position (400, 300) casts a ray from x 0, y 0, z -10. This box's front
		// face is 4.95 ahead, nearer than the water at 8, so taps hit it first.
		g.touchPlane = Obj("touchPlane", null, 0, 0, -5, "touchPlane");
		Box(g.touchPlane, 100, 100, 0.1f);
		GameObject sea = Obj("water", null, 0, -2);
		Box(sea, 40, 5.8f, 4, true);
		// A trigger whose top is at y -2 + 5.8 / 2 = 0.9; fxWater gets the splash template.
		sea.AddComponent<water>().fxWater = splash;
		GameObject bottom = Obj("destroyBox", null, 0, -10);
		Box(bottom, 40, 2, 4, true);
		bottom.AddComponent<destroyBox>();
	}
}
