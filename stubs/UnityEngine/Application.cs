// Stand-in for the engine (not the engine itself): the application, screen, input, time, log, files
// and resources. The host sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public enum RuntimePlatform {
		WindowsEditor,
		WindowsPlayer,
		WindowsWebPlayer,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isPlaying = true;
		public static bool isEditor;

		/// <summary>
		/// The folder that holds StreamingAssets/: the program's own.
		/// </summary>
		public static string dataPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
		static string s_persistentDataPath = Path.Combine(dataPath, "data");

		/// <summary>
		/// Writable; created when it is missing.
		/// </summary>
		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
			set { s_persistentDataPath = value; }
		}

		public static string loadedLevelName {
			get { return Engine.scene; }
		}

		/// <summary>
		/// The scene changes at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) {
			Engine.pendingScene = name;
		}
	}

	public static class Screen {
		public static int width = 800, height = 480;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum TouchPhase {
		Began,
		Moved
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// Fed by the host.
	/// </summary>
	public static class Input {
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseDown;
		}
	}

	public static class Time {
		public static float deltaTime {
			get { return Engine.frameTime; }
		}

		public static float time {
			get { return (float)Engine.time; }
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Caching {
		public static bool ready {
			get { return true; }
		}
	}

	/// <summary>
	/// Reads a local file (a plain path or file://) at once.
	/// </summary>
	public class WWW : IDisposable {
		public readonly string text, error;

		public WWW(string url) {
			try {
				text = File.ReadAllText(url.StartsWith("file://") ? url.Substring("file://".Length) : url);
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public void Dispose() {
		}
	}

	public class TextAsset : Object {
		public readonly string text;

		public TextAsset(string text) {
			this.text = text;
		}

		public byte[] bytes {
			get { return Encoding.UTF8.GetBytes(text); }
		}
	}

	/// <summary>
	/// Serves the prefabs that the host registers.
	/// </summary>
	public static class Resources {
		static Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) {
			GameObject prefab;
			s_prefabs.TryGetValue(path, out prefab);
			return prefab;
		}

		public static void Register(string path, GameObject prefab) {
			Engine.detach(prefab);
			s_prefabs[path] = prefab;
		}
	}
}
