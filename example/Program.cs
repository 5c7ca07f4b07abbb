// The host: plays the engine's part for the game's scripts. It loads a scene (Scenes.cs), then reads
// one command a line, steps frames and prints what a player would see.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Printed when a line's first word and argument count match no command, so a typo or a missing
	/// number shows this list.
	/// </summary>
	const string usage = "commands: wait S, hold S, click NAME, login, ranking, press up|down, release up|down, drag X Y S, background, foreground, look, quit";

	/// <summary>
	/// Arguments: the scene to start with (home) and the folder for persistentDataPath.
	/// </summary>
	public static void Main(string[] args) {
		// The second argument moves saved data to another folder; a relative folder resolves
		// against the current directory.
		if (args.Length > 1) Application.persistentDataPath = Path.GetFullPath(args[1]);
		// A fixed seed gives Random.Range the same sequence each run, so the same commands print
		// the same output.
		UnityEngine.Random.seed = 1;
		Scenes.register();
		string scene = args.Length > 0 ? args[0] : "home";
		if (!Engine.scenes.ContainsKey(scene)) {
			Console.WriteLine("the scenes are home, game and sample");
			return;
		}
		Engine.LoadScene(scene);
		string line;
		while ((line = Console.ReadLine()) != null && run(line)) {
		}
	}

	/// <summary>
	/// Carries out one command; false after quit.
	/// </summary>
	public static bool run(string line) {
		string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		Console.WriteLine("> " + line.Trim());
		// n lines up with w: n[0] stays 0, and a word that does not parse gives 0, so "wait x"
		// runs no frames.
		float[] n = new float[w.Length];
		for (int i = 1; i < w.Length; i++) {
			float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]);
		}
		int count = w.Length - 1;
		// Engine.Run steps Math.Round(S * 60) frames, so "wait 0.5" is 30 frames. The mouse sits
		// at the screen centre, and hold keeps the button down through every one of them.
		if (count == 1 && (w[0] == "wait" || w[0] == "hold")) {
			Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
			Input.mouseDown = w[0] == "hold";
			Engine.Run(n[1]);
			Input.mouseDown = false;
		} else if (count == 1 && w[0] == "click") {
			click(w[1]);
		} else if (count == 0 && w[0] == "login") {
			// The button counts only while it is active in the hierarchy; googleLogin is then
			// called directly, with no frame stepped.
			if (HomeScreenManager.instance == null || !HomeScreenManager.instance.googleLoginBtn.gameObject.activeInHierarchy) Console.WriteLine("the login button is not shown");
			else HomeScreenManager.instance.googleLogin();
		} else if (count == 0 && w[0] == "ranking") {
			if (GameOverScreenManager.instance == null || !GameOverScreenManager.instance.rankingBtn.activeInHierarchy) Console.WriteLine("the ranking button is not shown");
			else GameOverScreenManager.instance.googleRanking();
		} else if (count == 1 && (w[0] == "press" || w[0] == "release") && (w[1] == "up" || w[1] == "down") && joystick()) {
			if (w[0] == "press" && w[1] == "up") JoystickManager.instance.onMouseDown_MoveUpBtn();
			if (w[0] == "release" && w[1] == "up") JoystickManager.instance.onMouseUp_MoveUpBtn();
			if (w[0] == "press" && w[1] == "down") JoystickManager.instance.onMouseDown_MoveDownBtn();
			if (w[0] == "release" && w[1] == "down") JoystickManager.instance.onMouseUp_MoveDownBtn();
		} else if (count == 3 && w[0] == "drag" && joystick()) {
			// The press goes to the manager directly, then the mouse is held at (X, Y) in screen
			// pixels for S seconds before the release.
			JoystickManager.instance.onMouseDown();
			Input.mousePosition = new Vector3(n[1], n[2]);
			Input.mouseDown = true;
			Engine.Run(n[3]);
			Input.mouseDown = false;
			JoystickManager.instance.onMouseUp();
		} else if (count == 0 && (w[0] == "background" || w[0] == "foreground")) {
			// OnApplicationPause gets true for background and false for foreground.
			Engine.SendToAll("OnApplicationPause", w[0] == "background");
		} else if (count == 0 && w[0] == "look") {
			look();
		} else if (count == 0 && w[0] == "quit") {
			return false;
		} else {
			Console.WriteLine(usage);
		}
		return true;
	}

	static bool joystick() {
		if (JoystickManager.instance == null) Console.WriteLine("there is no joystick here");
		return JoystickManager.instance != null;
	}

	/// <summary>
	/// Presses the mouse over the object for one frame and lets go for the next; the engine's raycast
	/// decides what is hit.
	/// </summary>
	static void click(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("there is no " + name + " here");
			return;
		}
		// Projecting the world position to screen pixels makes the main camera's ray start over
		// the object, though an object in front of it can take the hit.
		Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
		Input.mouseDown = true;
		// Only the frame where the button goes down sends OnMouseDown; the second frame lets go,
		// so the next click is a fresh press.
		Engine.Frame();
		Input.mouseDown = false;
		Engine.Frame();
	}

	static void look() {
		Console.WriteLine("scene " + Application.loadedLevelName);
		if (GameManager.instance != null) Console.WriteLine("  status " + GameManager.instance.gameStatus + (GameManager.instance.pause ? ", paused" : ""));
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			Console.WriteLine("  " + go.name + " [" + go.tag + "] " + go.transform.position);
		}
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
			// Line breaks become " | " so that each text stays on one printed line.
			Console.WriteLine("  text " + text.name + ": " + text.text.Replace("\n", " | "));
		}
		foreach (Animation animation in UnityEngine.Object.FindObjectsOfType<Animation>()) {
			if (animation.playingClip != null) Console.WriteLine("  playing " + animation.name + ": " + animation.playingClip);
		}
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>()) {
			if (source.isPlaying) Console.WriteLine("  playing " + source.name + ": " + source.clip.name + " (volume " + AudioListener.volume + ")");
		}
		foreach (ScoreGage gage in UnityEngine.Object.FindObjectsOfType<ScoreGage>()) {
			string digits = "";
			// Digits are appended in the order of gage.numbers, so its first entry prints
			// leftmost.
			foreach (GameObject number in gage.numbers) digits += number.GetComponent<NumberRoller>().number;
			Console.WriteLine("  gauge " + gage.name + ": " + digits);
		}
	}
}
