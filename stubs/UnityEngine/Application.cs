// Stand-in for Unity's player loop and services (Application, Time, Screen, Input, PlayerPrefs, Resources, Debug):
// one frame runs Awake, Start, Update, coroutines, OnGUI, then a pending level load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		private static Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
		private static int pendingLevel = -1;

		public static RuntimePlatform platform {
			// Always Android in this stub, unlike Unity, which reports the platform actually
			// running.
			get { return RuntimePlatform.Android; }
		}

		public static int loadedLevel { get; private set; }

		public static void LoadLevel(int index)
		{
			pendingLevel = index;
		}

		// For the player: the builder of scene `index`, which creates its objects as the editor saved them.
		public static void RegisterScene(int index, Action build)
		{
			sceneBuilders[index] = build;
		}

		// For the player: ends every object, kept ones too, and loads `index` at once, as the program's start does.
		public static void Boot(int index)
		{
			foreach (GameObject gameObject in GameObject.all) {
				gameObject.destroyed = true;
			}
			Time.timeScale = 1;
			AudioListener.pause = false;
			AudioListener.volume = 1;
			Input.SetTouch(null);
			Load(index);
		}

		// For the player: runs one frame of the given seconds.
		public static void RunFrame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			foreach (Component component in Component.all.ToArray()) {
				if (!component.awake && component.gameObject.inPlay) {
					component.awake = true;
					component.Call("Awake");
				}
			}
			for (int i = 0; i < Component.all.Count; i++) {
				Component component = Component.all[i];
				if (!component.started && component.gameObject.inPlay) {
					if (!component.awake) {
						component.awake = true;
						component.Call("Awake");
					}
					component.started = true;
					component.Call("Start");
				}
			}
			Send("Update");
			foreach (Coroutine coroutine in Coroutine.running.ToArray()) {
				coroutine.wait -= Time.deltaTime;
				if (coroutine.wait <= 0 && !coroutine.Step()) {
					Coroutine.running.Remove(coroutine);
				}
			}
			Send("OnGUI");
			if (pendingLevel >= 0) {
				Load(pendingLevel);
			}
		}

		private static void Send(string message)
		{
			foreach (Component component in Component.all.ToArray()) {
				if (component.started && component.gameObject.inPlay) {
					component.Call(message);
				}
			}
		}

		private static void Load(int index)
		{
			pendingLevel = -1;
			foreach (GameObject gameObject in GameObject.all) {
				gameObject.destroyed |= !gameObject.root.kept;
			}
			GameObject.all.RemoveAll(o => o.destroyed);
			Component.all.RemoveAll(c => c.gameObject.destroyed);
			Coroutine.running.RemoveAll(c => c.owner.gameObject.destroyed);
			sceneBuilders[index]();
			loadedLevel = index;
			foreach (GameObject gameObject in GameObject.all.ToArray()) {
				if (gameObject.inPlay) {
					gameObject.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width {
			// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the real screen size.
			get { return 1280; }
		}

		public static int height {
			get { return 720; }
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		private static Touch? touch;

		// For the player: the touch of the frames to come, or null for none.
		public static void SetTouch(Touch? value)
		{
			touch = value;
		}

		public static int touchCount {
			get { return touch.HasValue ? 1 : 0; }
		}

		public static Touch GetTouch(int index)
		{
			return touch.Value;
		}

		public static Vector3 mousePosition {
			// Always zero here, and the two button checks below always give false, unlike Unity,
			// which reads the mouse.
			get { return new Vector3(0, 0, 0); }
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}
	}

	public static class PlayerPrefs
	{
		private static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0]) {
						int tab = line.IndexOf('\t');
						values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
				return values;
			}
		}

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		private static void Save()
		{
			// Rewrites the whole file on every SetString and DeleteAll in this stub, unlike Unity,
			// which keeps changes in memory until PlayerPrefs.Save or quitting.
			File.WriteAllLines(path, values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*");
			return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) };
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
