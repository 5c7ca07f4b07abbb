/*
 * Drives the game scene the way a player would and checks the rules that play depends on. Each
 * test launches a scene through Fresh, advances time with typed commands such as "wait", "hold"
 * and "click", or with single Engine.Frame calls, then reads state from the game's singletons and
 * from objects found by tag. Trees are tagged "enemy", animals "character", and copper coins
 * "coinCooper". The helpers hold the mouse, place the player on an animal or under a tree, draw
 * from the pool at a chosen time, and measure scroll speed. Timings assume 60 frames per second,
 * the rate that until uses.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game scene, from its start, and the rules that play rests on.
/// </summary>
public class GameTests : Fresh {
	static GameObject player {
		get { return PlayerManager.instance.gameObject; }
	}

	static GameManager.GameStatus status {
		get { return GameManager.instance.gameStatus; }
	}

	/// <summary>
	/// Scans every object on each call, so the result reflects the current frame. Indexing with [0]
	/// takes whichever match comes first in FindObjectsOfType's order.
	/// </summary>
	static GameObject[] tagged(string tag) {
		return Object.FindObjectsOfType<GameObject>().Where(go => go.tag == tag).ToArray();
	}

	/// <summary>
	/// The button stays down for every later frame until a test clears Input.mouseDown, so it keeps
	/// acting through until and Engine.Frame loops.
	/// </summary>
	static void holdMouse() {
		Input.mousePosition = new Vector3(400, 240);
		Input.mouseDown = true;
	}

	/// <summary>
	/// Puts the player just above an animal, off its tree.
	/// </summary>
	static GameObject flyOnto(string animal) {
		// Pooled animals carry the "(Clone)" suffix that Instantiate appends. First throws if no
		// such animal is in the scene yet. Zeroing the velocity keeps the player from drifting
		// away before the next frame registers the touch.
		GameObject target = tagged("character").First(go => go.name == animal + "(Clone)");
		player.rigidbody.velocity = Vector3.zero;
		player.transform.position = target.transform.position + new Vector3(0, 0.7f, 0);
		return target;
	}

	static void crashIntoATree() {
		// One frame is stepped so the contact is processed before the caller waits or asserts.
		player.transform.position = tagged("enemy")[0].transform.position - new Vector3(0, 2, 0);
		Engine.Frame();
	}

	[Fact]
	public void RoundStartsAndScrollsTreesAnimalsCoinsAndClouds() {
		// The round is READY at 0.9 s and START by 1.1 s, so the switch happens in between.
		launch("game", "wait 0.9");
		Assert.Equal(GameManager.GameStatus.READY, status);
		run("wait 0.2");
		Assert.Equal(GameManager.GameStatus.START, status);

		run("hold 1");
		GameObject[] trees = tagged("enemy");
		Assert.NotEmpty(trees);
		// Every animal must share its exact x with some tree.
		Assert.All(tagged("character"), animal => Assert.Contains(trees, tree => tree.transform.position.x == animal.transform.position.x));
		Assert.NotEmpty(tagged("coinCooper"));
		Assert.Contains(Object.FindObjectsOfType<GameObject>(), go => go.name.StartsWith("cloud"));

		GameObject first = trees.OrderBy(tree => tree.transform.position.x).First();
		GameObject coin = tagged("coinCooper").OrderBy(c => c.transform.position.x).First();
		float x = first.transform.position.x;
		run("hold 0.5");
		Assert.True(first.transform.position.x < x);
		// Holding the mouse keeps the player flying while the leftmost tree and coin scroll off
		// and are deactivated within 600 frames.
		holdMouse();
		Assert.True(until(() => !first.activeSelf && !coin.activeSelf, 10));
		Assert.InRange(tagged("enemy").Length, 1, 7);
	}

	[Fact]
	public void PlayerRisesWhileHeldFallsAndStaysInsideTheBand() {
		launch("game", "wait 1.1");
		float y = player.transform.position.y, lowest = y, highest = y;
		run("hold 0.3");
		Assert.True(player.transform.position.y > y);
		holdMouse();
		// 600 frames is 10 s. The mouse is released after 120 frames (2 s), so the player first
		// climbs to the top of the band, then falls to its floor.
		for (int i = 0; i < 600; i++) {
			if (i == 120) Input.mouseDown = false;
			Engine.Frame();
			lowest = System.Math.Min(lowest, player.transform.position.y);
			highest = System.Math.Max(highest, player.transform.position.y);
		}
		// The band's top lies between 4.5 and 4.56, and its floor is no lower than -4.56.
		Assert.InRange(highest, 4.5f, 4.56f);
		Assert.InRange(lowest, -4.56f, 0);
	}

	[Fact]
	public void UpAndDownButtonsMoveThePlayerThroughTheJoystick() {
		launch("game", "wait 1.1", "press down", "wait 0.3", "release down");
		// Holding "down" for 0.3 s gives a clear downward speed; "up" for 0.6 s then reverses it.
		Assert.True(player.rigidbody.velocity.y < -3);
		run("press up", "wait 0.6", "release up");
		Assert.True(player.rigidbody.velocity.y > 1);
	}

	[Fact]
	public void DraggingTheJoystickMovesItsKnobAndRaisesItsEvents() {
		launch("game", "wait 1.1");
		Vector2 direction = Vector2.zero;
		JoystickManager.FireStatus fire = JoystickManager.FireStatus.NONE;
		JoystickManager.instance.onJoystickEvent += d => direction = d;
		JoystickManager.instance.onJoystickEventFire += f => fire = f;
		// The drag starts at screen (110, 90) and lasts 0.2 s.
		run("drag 110 90 0.2");

		// Compared as formatted strings so the check does not depend on exact float equality.
		Assert.Equal(new Vector3(-290, -150, 0).ToString(), JoystickManager.instance.joystickBtn.rectTransform.localPosition.ToString());
		Assert.Equal(-10, direction.x, 3);
		Assert.Equal(10, direction.y, 3);
		Assert.Equal(JoystickManager.FireStatus.FIRE1, fire);

		// Resetting to NONE and waiting 0.1 s shows that no further fire event arrives once the
		// drag is over.
		fire = JoystickManager.FireStatus.NONE;
		run("wait 0.1");
		Assert.Equal(JoystickManager.FireStatus.NONE, fire);
	}

	[Fact]
	public void WithUpAndDownButtonsAHeldMouseNoLongerLifts() {
		launch("game", "wait 1.1");
		// Setting any upBtn switches the player to button control. A held mouse then no longer
		// lifts, and the player only falls.
		PlayerManager.instance.upBtn = new GameObject("upBtn");
		run("hold 0.5");
		Assert.True(player.rigidbody.velocity.y < 0);
	}

	[Fact]
	public void TouchingAnAnimalOrACoinScores() {
		launch("game", "wait 2");
		GameObject rabbit = flyOnto("Rabbit");
		run("wait 0.05");
		// A Rabbit is worth 1000 and is deactivated once touched.
		Assert.Equal(1000, ScoreManager.instance.score);
		Assert.False(rabbit.activeSelf);
		Assert.Equal("+1000", PlayerManager.instance.addScorePanel.GetComponent<Text>().text);
		Assert.Contains("sound: pick-up", output.ToString());

		GameObject coin = tagged("coinCooper")[0];
		coin.transform.position = player.transform.position;
		run("wait 0.05");
		// A copper coin adds 10: 1000 + 10 = 1010, which the gauge shows zero-padded to six digits
		// as "001010".
		Assert.Equal(1010, ScoreManager.instance.score);
		Assert.Equal("+10", PlayerManager.instance.addScorePanel.GetComponent<Text>().text);
		Assert.Equal("001010", gauge(GameManager.instance.scoreGage));
		Assert.Contains("sound: coin", output.ToString());
	}

	[Fact]
	public void AnAnimalThatPassesPlaysItsEndClipThenGoesBackWithItsTree() {
		launch("game", "wait 1.1");
		holdMouse();
		GameObject animal = tagged("character")[0];
		GameObject tree = animal.GetComponent<CharacterAnimation>().tree;
		// A passing animal plays "Death1" once it is more than 1 unit behind the player, while its
		// tree is still active. Within a further 1.1 s the animal and its tree both go inactive.
		Assert.True(until(() => animal.GetComponent<Animation>().playingClip == "Death1", 6));
		Assert.True(animal.transform.position.x < player.transform.position.x - 1);
		Assert.True(tree.activeSelf);

		Assert.True(until(() => !animal.activeSelf, 1.1f));
		Assert.False(tree.activeSelf);
	}

	[Fact]
	public void HittingATreeEndsTheRoundAndSavesANewBest() {
		// The round is entered through home with a sign-in, so the best score is also reported to
		// the leaderboard.
		launch("home", "wait 0.2", "login", "click start", "wait 1.5");
		flyOnto("Rabbit");
		run("wait 0.05");
		crashIntoATree();
		run("wait 0.05");

		Assert.Equal(GameManager.GameStatus.OVER, status);
		Assert.True(GameOverScreenManager.instance.visible);
		Assert.True(player.rigidbody.velocity.y < -1);
		Assert.Contains(tagged("character"), animal => animal.GetComponent<Animation>().playingClip == "Death1");
		// The game-over gauge starts at zero and counts up to the score over the next 1.5 s.
		Assert.Equal("000000", gauge(GameOverScreenManager.instance.gameOverScoreGage));

		run("wait 1.5");
		Assert.Equal("001000", gauge(GameOverScreenManager.instance.gameOverScoreGage));
		// last_score is stored encrypted and is decoded with SecurityManager.getInt.
		Assert.Equal(1000, SecurityManager.getInt(user()["last_score"].ToString()));
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID, best score 1000", output.ToString());

		// A score that doesn't beat the best saves nothing.
		run("click restart", "wait 1.1");
		output.GetStringBuilder().Clear();
		crashIntoATree();
		run("wait 1.6");
		Assert.DoesNotContain("last_score", output.ToString());
		Assert.Equal(1000, SecurityManager.getInt(user()["last_score"].ToString()));
	}

	[Fact]
	public void RestartBeginsAFreshRound() {
		launch("game", "wait 2");
		flyOnto("Rabbit");
		run("wait 0.05");
		crashIntoATree();
		// After the restart everything spawned is cleared at once and the player is back at
		// startPosition. START follows after about a second, as on launch.
		run("wait 0.5", "click restart");

		Assert.Equal(GameManager.GameStatus.READY, status);
		Assert.Equal(0, ScoreManager.instance.score);
		Assert.Empty(tagged("enemy"));
		Assert.Empty(tagged("character"));
		Assert.Empty(tagged("coinCooper"));
		Assert.False(GameOverScreenManager.instance.visible);
		Assert.Equal(GameManager.instance.startPosition.transform.position.ToString(), player.transform.position.ToString());
		run("wait 1");
		Assert.Equal(GameManager.GameStatus.START, status);
	}

	[Fact]
	public void RankingReportsTheScoreAndShowsTheLeaderboardWhenSignedIn() {
		// Signing in before the launch makes the "ranking" command report the score instead of
		// being turned away.
		PlayGamesPlatform.Instance.Authenticate(success => { });
		launch("game", "wait 2");
		flyOnto("Rabbit");
		run("wait 0.05");
		crashIntoATree();
		run("ranking");
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID, best score", output.ToString());
	}

	[Fact]
	public void PauseFreezesPlayAndACountdownResumesIt() {
		launch("game", "wait 1.5", "click pause");
		Assert.True(GameManager.instance.pause);
		Assert.True(PauseScreenManager.instance.gameObject.activeSelf);
		Assert.Equal("IconOn", GameObject.Find("pause").GetComponent<Animation>().playingClip);
		GameObject tree = tagged("enemy")[0];
		// Positions are compared as strings after 1 s of pause to show that nothing moved.
		string treeAt = tree.transform.position.ToString(), playerAt = player.transform.position.ToString();
		run("wait 1");
		Assert.Equal(treeAt, tree.transform.position.ToString());
		Assert.Equal(playerAt, player.transform.position.ToString());

		run("click pause");
		string counted = "";
		// 295 frames is about 4.9 s. Each count name is appended once, on the frames where its
		// "ResumeAni" is playing, which must give the order count4 to count1. The pause only lifts
		// 0.1 s later.
		for (int i = 0; i < 295; i++) {
			Engine.Frame();
			foreach (GameObject count in PauseScreenManager.instance.countNumberList) {
				if (count.GetComponent<Animation>().playingClip == "ResumeAni" && !counted.EndsWith(count.name)) counted += count.name;
			}
		}
		Assert.Equal("count4count3count2count1", counted);
		Assert.True(GameManager.instance.pause);
		run("wait 0.1");
		Assert.False(GameManager.instance.pause);
		Assert.False(PauseScreenManager.instance.gameObject.activeSelf);
		Assert.Equal("IconOff", GameObject.Find("pause").GetComponent<Animation>().playingClip);
		run("wait 0.1");
		Assert.NotEqual(treeAt, tree.transform.position.ToString());

		// Going to the background during play pauses the game again.
		run("background", "foreground");
		Assert.True(GameManager.instance.pause);
	}

	[Fact]
	public void PauseTakesEffectOnlyDuringPlayAndTheCountdownRunsOnce() {
		launch("game", "wait 0.5");
		// At 0.5 s the round is not yet in play, so setting pause is refused and the pause screen
		// stays hidden.
		GameManager.instance.pause = true;
		Assert.False(GameManager.instance.pause);
		Assert.False(PauseScreenManager.instance.gameObject.activeSelf);

		int completed = 0;
		PauseScreenManager.instance.onCompleteCountDown += () => completed++;
		// Clicking pause twice pauses the game and starts the countdown. A later direct startAni
		// call must not cause a second completion, so the counter stays at 1 even 3 s later.
		run("wait 1", "click pause", "click pause", "wait 2");
		PauseScreenManager.instance.startAni();
		run("wait 3.1");
		Assert.Equal(1, completed);
		run("wait 3");
		Assert.Equal(1, completed);
	}

	[Fact]
	public void AnimalsAndCoinsScoreByKind() {
		launch("game", "wait 1.1");
		string[] kinds = { "Rabbit", "Pig", "Gorila", "Hope", "Horse", "Lion", "Elephant", "CoinCooperPrefab", "CoinSilverPrefab", "CoinGoldPrefab" };
		int[] points = { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 10, 30, 60 };
		for (int i = 0; i < kinds.Length; i++) {
			int before = ScoreManager.instance.score;
			// Each prefab is instantiated and scored directly. The animal points rise 1000 to
			// 7000, and the coins give 10, 30 and 60.
			GameManager.instance.addScore((GameObject)Object.Instantiate(Resources.Load("Prefab/" + kinds[i])));
			Assert.Equal(before + points[i], ScoreManager.instance.score);
		}

		GameManager.instance.gameOver(GameManager.MISSION_FAIL);
		GameManager.instance.addScore((GameObject)Object.Instantiate(Resources.Load("Prefab/Rabbit")));
		// 1000 + 2000 + … + 7000 = 28000, plus 10 + 30 + 60 gives 28100. The Rabbit added after
		// game over changes nothing.
		Assert.Equal(28100, ScoreManager.instance.score);
	}

	[Fact]
	public void AnimalsUnlockEveryTwentySecondsAndCoinsRiseWithTime() {
		launch("game", "wait 0.5");
		// Only the Rabbit is drawn before 20 s, the Pig joins at 20 s, and by 120 s all seven
		// kinds appear (one more every 20 s: 1 + 120 / 20 = 7).
		string[] before20 = draw(19.9f), at20 = draw(20), at120 = draw(120);
		Assert.Equal(new string[] { "Rabbit(Clone)" }, before20);
		Assert.Equal(new string[] { "Pig(Clone)", "Rabbit(Clone)" }, at20);
		Assert.Equal(7, at120.Length);

		// Coin kinds switch at 100 s and 200 s: copper below 100, silver from 100 up to 200, gold
		// from 200.
		float[] times = { 99.9f, 100, 199.9f, 200 };
		string[] tags = { "coinCooper", "coinSilver", "coinSilver", "coinGold" };
		for (int i = 0; i < times.Length; i++) {
			GameManager.instance.startTime = times[i];
			GameObject coin = PoolManager.instance.coin;
			Assert.Equal(tags[i], coin.tag);
			PoolManager.instance.coin = coin;
		}
	}

	/// <summary>
	/// Sets the elapsed time, draws 100 animals, handing each back through the same property before
	/// the next draw, and returns the distinct names sorted.
	/// </summary>
	static string[] draw(float time) {
		GameManager.instance.startTime = time;
		string[] names = new string[100];
		for (int i = 0; i < names.Length; i++) {
			GameObject animal = PoolManager.instance.character;
			names[i] = animal.name;
			PoolManager.instance.character = animal;
		}
		return names.Distinct().OrderBy(name => name).ToArray();
	}

	[Fact]
	public void SpeedGrowsEachSecondToItsCap() {
		launch("game", "wait 1.1");
		float start = scroll();
		run("hold 3");
		Assert.True(scroll() > start);
		// After 171 s in total the speed has reached its cap of 0.18 units per frame, and 2 more
		// seconds leave it there.
		run("hold 168");
		Assert.Equal(0.18f, scroll(), 4);
		run("hold 2");
		Assert.Equal(0.18f, scroll(), 4);
	}

	/// <summary>
	/// How far a tree moves in one frame.
	/// </summary>
	static float scroll() {
		// Picks a tree right of x = 0 so it is still on screen and scrolling during the measured
		// frame.
		GameObject tree = tagged("enemy").First(t => t.transform.position.x > 0);
		float x = tree.transform.position.x;
		Engine.Frame();
		return x - tree.transform.position.x;
	}

	[Fact]
	public void BannerShowsAtTheBottom() {
		launch("game", "wait 0.05");
		// The banner request is printed within the first 0.05 s of the scene.
		Assert.Contains("ads: banner YOUR_AD_UNIT_ID 320x50 shown at the Bottom", output.ToString());
	}
}
