// The scenes and prefabs, built in code as the engine would load them from its scene files: each
// object with the components and public fields that the scripts use. Blank shapes, no art.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public static void register() {
		Engine.scenes["home"] = home;
		Engine.scenes["game"] = game;
		Engine.scenes["sample"] = sample;
		// Runs once per register rather than per scene, because detached prefabs are not in
		// Engine.objects and survive every LoadScene.
		prefabs();
	}

	static void home() {
		// button places its boxes through Camera.main, so the tagged main camera must exist before
		// any button is made.
		camera("Main Camera", "MainCamera", -10);
		make("DBManager").AddComponent<DBManager>();
		HomeScreenManager home = make("HomeScreenManager").AddComponent<HomeScreenManager>();
		home.startBtn = button("start", 400, 140);
		home.googleLoginBtn = make("login").AddComponent<Button>();
		// LoadScene wakes only objects active in the hierarchy, so the login button's behaviours
		// stay asleep after loading.
		home.googleLoginBtn.gameObject.SetActive(false);
		home.debugText = make("debugText").AddComponent<Text>();
		sound();
		make("ScoreManager").AddComponent<ScoreManager>().lastScoreObjectList = new GameObject[] { gauge("bestScoreGage", null) };
	}

	static void game() {
		camera("Main Camera", "MainCamera", -10);
		// Looks at the joystick's canvas from where one unit is one pixel.
		Camera uiCamera = camera("UICamera", "Untagged", -415.69f);
		// The database opens here too, so that a round started in this scene can save its best.
		make("DBManager").AddComponent<DBManager>();
		make("PoolManager").AddComponent<PoolManager>();
		make("ObstacleManager").AddComponent<ObstacleManager>();
		make("AdmobManager").AddComponent<AdmobManager>();
		sound();
		GameObject scoreGage = gauge("scoreGage", null);
		// The same gauge object is handed to GameManager.scoreGage below, so both managers drive
		// one set of digits.
		make("ScoreManager").AddComponent<ScoreManager>().scoreObjestList = new GameObject[] { scoreGage };

		GameObject player = make("Player");
		player.AddComponent<Rigidbody>();
		// The Rigidbody makes the player a body, and physics checks only a body's own BoxCollider
		// against the other colliders.
		player.AddComponent<BoxCollider>().size = new Vector3(1.9f, 0.6f, 1);
		PlayerManager playerManager = player.AddComponent<PlayerManager>();
		playerManager.addScorePanel = make("addScorePanel", player.transform);
		playerManager.addScorePanel.AddComponent<Text>();
		clips(playerManager.addScorePanel, "AddScoreAni");

		GameObject pause = button("pause", 770, 440);
		pause.AddComponent<PauseResumeIcon>().pauseIcon = pause;
		clips(pause, "IconOff", "IconOn");
		PauseScreenManager pauseScreen = make("PauseScreen").AddComponent<PauseScreenManager>();
		pauseScreen.pauseIcon = pause;
		pauseScreen.countNumberList = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// i runs from 0 to 3, giving count4, count3, count2 and count1 in that order, each a
			// child of the pause screen.
			pauseScreen.countNumberList[i] = make("count" + (4 - i), pauseScreen.transform);
			clips(pauseScreen.countNumberList[i], "ResumeAni");
		}

		GameOverScreenManager gameOver = make("GameOverScreen").AddComponent<GameOverScreenManager>();
		gameOver.restartBtn = button("restart", 400, 160, gameOver.transform);
		gameOver.rankingBtn = make("ranking", gameOver.transform);
		gameOver.gameOverScoreGage = gauge("gameOverScoreGage", gameOver.transform);

		JoystickManager joystick = make("Joystick").AddComponent<JoystickManager>();
		joystick.UICamera = uiCamera;
		joystick.joystickBg = image("joystickBg", -300, -140);
		joystick.joystickBg.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(120, 120);
		joystick.joystickBtn = image("joystickBtn", -300, -140);
		joystick.fireBtn = image("fire", 300, -140);
		joystick.moveUpBtn = image("up", 330, -60);
		joystick.moveDownBtn = image("down", 330, -200);

		GameManager gameManager = make("GameManager").AddComponent<GameManager>();
		gameManager.scoreGage = scoreGage;
		gameManager.tabIndicate = make("tabIndicate");
		gameManager.tabIndicate.AddComponent<Text>().text = "tap to fly";
		gameManager.pauseIcon = pause;
	}

	static void sample() {
		make("DBManager").AddComponent<DBManager>();
		make("QuerySample").AddComponent<QuerySample>();
	}

	/// <summary>
	/// The prefabs that PoolManager loads. Each is registered before its behaviours are added, so
	/// that only its clones wake.
	/// </summary>
	static void prefabs() {
		// Each entry holds the prefab name, optionally followed by a stand or run clip and a death
		// clip.
		string[][] animals = {
			new string[] { "Rabbit", "Rabbit_Stand1", "Death1" },
			new string[] { "Pig", "PigRigAction_Run", "PigRigAction_Die1" },
			new string[] { "Gorila" },
			new string[] { "Hope" },
			new string[] { "Horse" },
			new string[] { "Lion", "Stand", "Death1" },
			new string[] { "Elephant", "ElephantAction_Stand1", "ElephantAction_Death1" }
		};
		foreach (string[] animal in animals) {
			// The animal stands on its tree's top, where the tree's collider ends.
			GameObject go = prefab(animal[0], "character", new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 1));
			go.AddComponent<CharacterAnimation>();
			// A one-name entry such as Gorila gets an Animation with no clips, so its default clip
			// stays null.
			clips(go, animal.Length > 1 ? new string[] { animal[1], animal[2] } : new string[0]);
		}
		for (int i = 1; i <= 4; i++) {
			// Makes Tree01 to Tree04. A centre of -2.5 with a height of 5 spans y -5 to 0, so a
			// tree's top meets the animal's box, which spans 0 to 1.
			prefab("Tree0" + i, "enemy", new Vector3(0, -2.5f, 0), new Vector3(0.6f, 5, 1));
			// Clouds are bare objects with no collider, so they never raise triggers.
			Resources.Register("Prefab/cloud0" + i, make("cloud0" + i));
		}
		Resources.Register("Prefab/Wood01", make("Wood01"));
		string[] coins = { "Cooper", "Silver", "Gold" };
		foreach (string coin in coins) {
			// For Cooper this makes CoinCooperPrefab, tagged coinCooper, with a half-unit trigger
			// box.
			GameObject go = prefab("Coin" + coin + "Prefab", "coin" + coin, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
			go.AddComponent<CoinAnimation>();
			clips(go, "CoinAni");
		}
	}

	/// <summary>
	/// Registering first marks the object as a template, so Engine.added does not wake the
	/// behaviours that callers add afterwards.
	/// </summary>
	static GameObject prefab(string name, string tag, Vector3 center, Vector3 size) {
		GameObject go = make(name);
		Resources.Register("Prefab/" + name, go);
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = center;
		box.size = size;
		return go;
	}

	static GameObject make(string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static Camera camera(string name, string tag, float z) {
		GameObject go = make(name);
		go.tag = tag;
		go.transform.position = new Vector3(0, 0, z);
		return go.AddComponent<Camera>();
	}

	/// <summary>
	/// A clickable box at a screen point, two units in front of the main camera.
	/// </summary>
	static GameObject button(string name, float x, float y, Transform parent = null) {
		GameObject go = make(name, parent);
		go.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 2));
		go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.15f, 0.05f);
		return go;
	}

	static Image image(string name, float x, float y) {
		GameObject go = make(name);
		go.transform.position = new Vector3(x, y, 0);
		return go.AddComponent<Image>();
	}

	/// <summary>
	/// The first clip is the default one; stands, runs and the coin's spin loop.
	/// </summary>
	static void clips(GameObject go, params string[] names) {
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in names) {
			// Every clip lasts one second. Rabbit_Stand1 loops, while Death1 stops counting as
			// playing once that second has passed.
			AnimationClip clip = new AnimationClip(name, 1, name.Contains("Stand") || name.Contains("Run") || name == "CoinAni");
			animation.AddClip(clip, name);
			if (animation.clip == null) animation.clip = clip;
		}
	}

	/// <summary>
	/// Six NumberRoller digits, each with a child to turn.
	/// </summary>
	static GameObject gauge(string name, Transform parent) {
		// The six digits are named after the gauge plus 0 to 5, and each gets a child named wheel.
		GameObject go = make(name, parent);
		ScoreGage gage = go.AddComponent<ScoreGage>();
		gage.numbers = new GameObject[6];
		for (int i = 0; i < gage.numbers.Length; i++) {
			gage.numbers[i] = make(name + i, go.transform);
			gage.numbers[i].AddComponent<NumberRoller>();
			make("wheel", gage.numbers[i].transform);
		}
		return go;
	}

	static void sound() {
		SoundManager sound = make("SoundManager").AddComponent<SoundManager>();
		sound.mainBg = new AudioClip("bgm");
		sound.clickBtnEffect = new AudioClip("click");
		sound.getCoinEffect = new AudioClip("coin");
		sound.getCharacterEffect = new AudioClip("pick-up");
		sound.dieEffect = new AudioClip("die");
		// With the default 800 by 480 screen, this and the pause button at 770 sit near the
		// top-right corner.
		sound.muteIcon = button("sound", 720, 440);
		sound.muteIcon.AddComponent<SoundIcon>().soundIcon = sound.muteIcon;
		// IconOn comes first, so it is the mute icon's default clip, whereas the pause icon
		// defaults to IconOff.
		clips(sound.muteIcon, "IconOn", "IconOff");
	}
}
