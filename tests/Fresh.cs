using System;
using System.Data;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The game's singletons are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh launch on the Linux player: its own data folder, no one signed in,
/// the scenes as the host builds them, and what the game prints kept in output.
/// </summary>
public abstract class Fresh : IDisposable {
	protected readonly string data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Fresh() {
		Application.persistentDataPath = data;
		Application.dataPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.isEditor = false;
		AudioListener.volume = 1;
		Input.mouseDown = false;
		UnityEngine.Random.seed = 1;
		new DBConnect();
		new GlobalSoundManager();
		new ScoreDataManager();
		PlayGamesPlatform.RefuseSignIn = false;
		PlayGamesPlatform.InitializeInstance(new GooglePlayGames.BasicApi.PlayGamesClientConfiguration());
		PlayGamesPlatform.Activate();
		Scenes.register();
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
	}

	/// <summary>
	/// Loads the scene and types the host's commands.
	/// </summary>
	protected void launch(string scene, params string[] commands) {
		Engine.LoadScene(scene);
		run(commands);
	}

	protected void run(params string[] commands) {
		foreach (string command in commands) Program.run(command);
	}

	/// <summary>
	/// Steps frames until the condition holds, for at most that many seconds.
	/// </summary>
	protected bool until(Func<bool> condition, float seconds) {
		for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Frame();
		return condition();
	}

	/// <summary>
	/// Runs a query through the game's own connection and returns its rows.
	/// </summary>
	protected DataTable select(string query) {
		DataTable table = null;
		DBConnect.OnCompleteExecute read = records => table = records;
		DBConnect.instance.onCompleteExecute += read;
		DBConnect.instance.query(query);
		DBConnect.instance.onCompleteExecute -= read;
		return table;
	}

	protected DataRow user() {
		return select(Query.STR_SELECT_ALL_USERDATA).Rows[0];
	}

	protected static string gauge(GameObject gage) {
		string digits = "";
		foreach (GameObject number in gage.GetComponent<ScoreGage>().numbers) digits += number.GetComponent<NumberRoller>().number;
		return digits;
	}
}
