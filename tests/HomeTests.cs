/*
 * Checks the home and sample scenes from a fresh launch: opening the database from its config
 * file, inserting and reading the single user row, sign-in, mute and the start button. State that
 * outlives a launch is exercised by relaunching within one test. Where a test reads a row, it
 * relies on the database having been opened by an earlier "wait" in that test. Values in
 * last_score are stored encrypted and are compared through SecurityManager.
 */
using System.Data;
using System.IO;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// The home and sample scenes, from their start.
/// </summary>
public class HomeTests : Fresh {
	[Fact]
	public void DatabaseOpensFromTheStreamingConfig() {
		launch("home");
		// The database is not ready on the launch frame itself; it opens within 0.1 s and creates
		// game.db in the data folder.
		Assert.False(DBManager.instance.ready);
		run("wait 0.1");

		Assert.True(DBManager.instance.ready);
		Assert.Equal("game.db", DBConnect.instance.path);
		Assert.True(File.Exists(Path.Combine(data, "game.db")));
		Assert.Contains("CREATE TABLE IF NOT EXISTS `user`", output.ToString());
	}

	[Fact]
	public void WindowsReadsTheConfigThroughFileUtilsAndTheEditorRewritesIt() {
		// On the Windows player the config is read through FileUtils instead of the default path.
		Application.platform = RuntimePlatform.WindowsPlayer;
		launch("home");
		Assert.True(DBManager.instance.ready);

		// With no config yet, the editor's load fails and ends, so a later load can run.
		Application.dataPath = Path.Combine(data, "Assets");
		Application.platform = RuntimePlatform.WindowsEditor;
		Application.isEditor = true;
		new DBConnect();
		launch("home");
		Assert.False(DBManager.instance.loadingCfgFile);

		Directory.CreateDirectory(Application.dataPath + "/StreamingAssets");
		// The config pairs are separated by "&". Here databaseName picks editor.db, created in the
		// persistent data folder.
		File.WriteAllText(Application.dataPath + "/StreamingAssets/dbfile.cfg", "databaseName=editor.db&\nversion=1");
		launch("home");
		Assert.True(DBManager.instance.ready);
		Assert.True(File.Exists(Path.Combine(data, "editor.db")));

		// In the editor loadCfg writes the current path back into the config, keeping the version
		// line.
		DBConnect.instance.path = "renamed.db";
		DBManager.instance.loadCfg();
		Assert.Equal("databaseName=renamed.db&\nversion=1", File.ReadAllText(Application.dataPath + "/StreamingAssets/dbfile.cfg"));
	}

	[Fact]
	public void FirstLaunchInsertsTheDefaultRowAndLaterLaunchesShowTheBest() {
		launch("home", "wait 0.2");
		DataRow row = user();
		Assert.Equal("1", row["id"].ToString());
		Assert.Equal(0, SecurityManager.getInt(row["last_score"].ToString()));
		Assert.True(HomeScreenManager.instance.googleLoginBtn.gameObject.activeSelf);
		Assert.Contains("sound: bgm", output.ToString());

		// The best score is written as SecurityManager.setInt(4321), the same encrypted form the
		// game stores.
		DBConnect.instance.query(Query.parser(Query.STR_UPDATE_SCORE, new string[] { SecurityManager.setInt(4321) }));
		launch("home", "wait 0.2");
		Assert.Equal("004321", gauge(GameObject.Find("bestScoreGage")));
		// The relaunch finds the row and does not insert a second one.
		Assert.Equal(1, select("SELECT * FROM user;").Rows.Count);

		run("click start", "wait 0.1");
		Assert.Equal(4321, ScoreManager.instance.lastScore);
	}

	[Fact]
	public void ARowWhoseIdIsNotOneIsIgnored() {
		launch("home", "wait 0.2");
		DataTable table = new DataTable();
		table.Columns.Add("id");
		table.Columns.Add("is_login");
		table.Columns.Add("mute");
		table.Rows.Add("2", "True", "True");
		// onCompleteSelect is private, so it is invoked by reflection with a table whose id is
		// "2". Its is_login and mute flags must both be ignored.
		typeof(HomeScreenManager).GetMethod("onCompleteSelect", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(HomeScreenManager.instance, new object[] { table });

		Assert.False(Social.localUser.authenticated);
		Assert.False(GlobalSoundManager.instance.mute);
	}

	[Fact]
	public void StartClicksAndLoadsTheGame() {
		// Holding the mouse on home does nothing; only clicking start loads the game scene.
		launch("home", "wait 0.2", "hold 0.1");
		Assert.Equal("home", Application.loadedLevelName);

		run("click start");
		Assert.Contains("sound: click", output.ToString());
		Assert.Equal("game", Application.loadedLevelName);
	}

	[Fact]
	public void SignInIsStoredAndRepeatedAtTheNextLaunch() {
		launch("home", "wait 0.2", "login");
		Assert.Equal("True", user()["is_login"].ToString());
		Assert.False(HomeScreenManager.instance.googleLoginBtn.gameObject.activeSelf);
		Assert.True(Social.localUser.authenticated);

		// The platform is initialized again before the relaunch, which is then expected to sign in
		// and hide the button once more.
		PlayGamesPlatform.InitializeInstance(new GooglePlayGames.BasicApi.PlayGamesClientConfiguration());
		launch("home", "wait 0.2");
		Assert.True(Social.localUser.authenticated);
		Assert.False(HomeScreenManager.instance.googleLoginBtn.gameObject.activeSelf);
	}

	[Fact]
	public void ARefusedSignInShowsTheButtonAgain() {
		// With sign-in refused, the login attempt fails and the button stays visible.
		PlayGamesPlatform.RefuseSignIn = true;
		launch("home", "wait 0.2", "login");

		Assert.False(Social.localUser.authenticated);
		Assert.True(HomeScreenManager.instance.googleLoginBtn.gameObject.activeSelf);
	}

	[Fact]
	public void MuteIsSavedCarriedIntoTheGameAndRestored() {
		launch("home", "wait 0.2", "click sound");
		Assert.Contains("sound: click", output.ToString());
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("IconOff", GameObject.Find("sound").GetComponent<Animation>().playingClip);
		Assert.Equal("True", user()["mute"].ToString());

		run("click start", "wait 1.5");
		Assert.True(SoundManager.instance.mute);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("True", user()["mute"].ToString());

		// The volume and the sound manager are reset to imitate a new process, so the mute after
		// the relaunch has to come from the saved row.
		AudioListener.volume = 1;
		new GlobalSoundManager();
		launch("home", "wait 0.2");
		Assert.True(SoundManager.instance.mute);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void SamplePrintsRowOne() {
		launch("sample", "wait 0.1");
		string printed = output.ToString();
		Assert.Contains("count=1", printed);
		Assert.Contains("id:1", printed);
		Assert.Contains("is_login:False", printed);
		// last_score prints in its stored, encrypted form.
		Assert.Contains("last_score:" + SecurityManager.setInt(0), printed);
		Assert.Contains("mute:False", printed);
	}

	[Fact]
	public void DebugTextAppendsThenStartsOverPastThirtyCharacters() {
		launch("home");
		HomeScreenManager.instance.debug("first");
		HomeScreenManager.instance.debug("a longer second line");
		Assert.Equal("\nfirst\na longer second line", HomeScreenManager.instance.debugText.text);

		// After two lines the text is 27 characters (1 + 5 + 1 + 20), not past 30, so the third
		// line is appended, giving 43. Being past 30, that makes "fourth" replace everything.
		HomeScreenManager.instance.debug("third line here");
		Assert.Equal("\nfirst\na longer second line\nthird line here", HomeScreenManager.instance.debugText.text);
		HomeScreenManager.instance.debug("fourth");
		Assert.Equal("fourth", HomeScreenManager.instance.debugText.text);
	}
}
