// Stand-in for the Unity player (Unity is not here): the frame loop, Time, Input, GUI buttons, Debug,
// Application and PlayerPrefs. Host is the host-facing part: the example and the tests run frames,
// press keys, click buttons and deliver the physics engine's contacts through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal sealed class Invocation { public MonoBehaviour owner; public string method; public float next, rate; }

		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), pressedNext = new HashSet<KeyCode>();
		internal static readonly HashSet<string> clicks = new HashSet<string>(), clicksNext = new HashSet<string>();

		/// <summary>Every line Debug.Log and its kin wrote, in order.</summary>
		public static readonly List<string> log = new List<string>();
		/// <summary>The levels Application.LoadLevel and LoadLevelAdditive asked for, in order.</summary>
		public static readonly List<string> levelsAsked = new List<string>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>Write logged lines to standard output as well.</summary>
		public static bool echo = true;
		/// <summary>Length of one frame in seconds, before Time.timeScale.</summary>
		public static float frameLength = 1f / 60f;

		/// <summary>Empties the scene, the clock, the input and the logs.</summary>
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all) g.destroyed = true;
			GameObject.all.Clear();
			Coroutines.running.Clear();
			Animation.ending.Clear();
			destroyQueue.Clear(); invokes.Clear(); held.Clear(); down.Clear(); pressedNext.Clear(); clicks.Clear(); clicksNext.Clear();
			log.Clear(); levelsAsked.Clear();
			quit = false;
			Time.time = 0; Time.frameCount = 0; Time.timeScale = 1;
			SmartPool.Clear();
		}

		/// <summary>Presses a key for the next frame.</summary>
		public static void Press(KeyCode key) { pressedNext.Add(key); }
		/// <summary>Holds a key down from the next frame on, until Release.</summary>
		public static void Hold(KeyCode key) { pressedNext.Add(key); held.Add(key); }
		public static void Release(KeyCode key) { held.Remove(key); }
		/// <summary>Clicks, in the next frame, the GUI button that shows this text.</summary>
		public static void Click(string text) { clicksNext.Add(text); }

		/// <summary>The physics engine's part: sends a trigger or collision message (OnTriggerEnter, OnCollisionEnter, ...) to each object, naming the other.</summary>
		public static void Contact(string message, GameObject a, GameObject b)
		{
			if (!a.activeInHierarchy || !b.activeInHierarchy || !a.collider.enabled || !b.collider.enabled) return;
			bool collision = message.StartsWith("OnCollision");
			a.SendMessage(message, collision ? (object)new Collision(b.collider) : b.collider, SendMessageOptions.DontRequireReceiver);
			b.SendMessage(message, collision ? (object)new Collision(a.collider) : a.collider, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The scene's part for references the job does not need: each null field of an object type on the tree's
		/// components gets a blank placeholder (an object named after the field, holding that component).</summary>
		public static void FillBlanks(GameObject root)
		{
			GameObject blanks = null;
			foreach (GameObject g in root.Tree(false).ToList())
				foreach (Component c in g.components.ToArray())
					foreach (System.Reflection.FieldInfo f in c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
					{
						if (f.GetValue(c) != null || !typeof(Object).IsAssignableFrom(f.FieldType) || f.IsNotSerialized) continue;
						if (blanks == null) { blanks = new GameObject("blanks"); blanks.transform.parent = root.transform; }
						Object blank;
						if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform) || typeof(Component).IsAssignableFrom(f.FieldType))
						{
							GameObject b = new GameObject(f.Name);
							b.transform.parent = blanks.transform;
							blank = f.FieldType == typeof(GameObject) ? b : f.FieldType == typeof(Transform) ? (Object)b.transform : b.AddComponent(f.FieldType);
						}
						else blank = (Object)Activator.CreateInstance(f.FieldType, true);
						f.SetValue(c, blank);
					}
		}

		public static void Frames(int count) { for (int i = 0; i < count && !quit; i++) Frame(); }

		/// <summary>Runs frames for this many seconds of game time (real frames when the game is paused).</summary>
		public static void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Ceiling(seconds / frameLength - 1e-3))); }

		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			down.Clear(); down.UnionWith(pressedNext); pressedNext.Clear();
			clicks.Clear(); clicks.UnionWith(clicksNext); clicksNext.Clear();

			foreach (MonoBehaviour mb in Live())
				if (!mb.started) { mb.started = true; Messages.Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Live()) if (mb.started) Messages.Call(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in Live()) if (mb.started) Messages.Call(mb, "Update");
			Coroutines.RunFrame();
			Animation.SendEvents();
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.next) continue;
				if (i.rate > 0) i.next += i.rate; else invokes.Remove(i);
				if (!i.owner.destroyed) Messages.Call(i.owner, i.method);
			}
			foreach (MonoBehaviour mb in Live()) if (mb.started) Messages.Call(mb, "LateUpdate");
			foreach (MonoBehaviour mb in Live()) if (mb.started) Messages.Call(mb, "OnGUI");
			DestroyQueued();
		}

		static List<MonoBehaviour> Live()
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.enabled && !mb.destroyed).ToList();
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake"); }
			if (mb.enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnEnable");
		}

		static void Sleep(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (mb.enabled) Messages.Call(mb, "OnDisable");
			Coroutines.Stop(mb, null);
		}

		// An object's activity in the hierarchy changed: wake or put to sleep it and its active children. A child
		// that the object's components switch on or off meanwhile has had its own change, once.
		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			Transform[] activeChildren = g.transform.children.Where(t => t.gameObject.activeSelf).ToArray();
			foreach (Component c in g.components.ToArray()) { if (nowActive) Wake(c); else Sleep(c); }
			foreach (Transform child in activeChildren)
				if (child.gameObject.activeInHierarchy == nowActive) ActivationChanged(child.gameObject, nowActive);
		}

		static void DestroyQueued()
		{
			Object[] queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in queue)
			{
				if (o.destroyed) continue;
				GameObject g = o as GameObject;
				if (g != null)
				{
					foreach (GameObject part in g.Tree(false).ToList())
					{
						foreach (Component c in part.components.ToArray()) Remove(c, part.activeInHierarchy);
						part.destroyed = true;
						GameObject.all.Remove(part);
					}
					if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				}
				else if (!(o is Transform)) { Remove((Component)o, ((Component)o).gameObject.activeInHierarchy); ((Component)o).gameObject.components.Remove((Component)o); }
			}
		}

		static void Remove(Component c, bool active)
		{
			if (active) Sleep(c);
			if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Messages.Call(c, "OnDestroy");
			Coroutines.Stop(c as MonoBehaviour, null);
			invokes.RemoveAll(i => i.owner == c);
			c.destroyed = true;
		}

		internal static void Write(string line)
		{
			log.Add(line);
			if (echo) Console.WriteLine(line);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>Host-facing: frames run so far.</summary>
		public static int frameCount { get; internal set; }
		public static float time { get; internal set; }
		public static float deltaTime { get { return Host.frameLength * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public enum KeyCode { None, A, D, E, F, I, O, Q, R, S, T, U, W, DownArrow, UpArrow, LeftArrow, RightArrow, Escape, Return, Space, Tab }

	public static class Input
	{
		/// <summary>Where the mouse is; the host may set it.</summary>
		public static Vector3 mousePosition { get; set; }
		public static bool GetKey(KeyCode key) { return Host.held.Contains(key) || Host.down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key); }
		public static bool GetKeyDown(string name)
		{
			KeyCode key;
			return Enum.TryParse(name, true, out key) && GetKeyDown(key);
		}
		public static float GetAxis(string axis)
		{
			if (axis == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.LeftArrow);
			if (axis == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.DownArrow);
			return 0;
		}
		static float Axis(KeyCode positive, KeyCode negative) { return (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0); }
		public static bool GetButton(string button) { return button == "Jump" && GetKey(KeyCode.Space); }
		public static bool GetButtonDown(string button) { return button == "Jump" && GetKeyDown(KeyCode.Space); }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return Host.clicks.Contains(text); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.Write("Error: " + message); }
		public static void Break() { Host.Write("Debug.Break"); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	// Scenes are engine data and are not here: a level asked for is recorded and logged.
	public static class Application
	{
		public static void LoadLevel(int index) { Ask("LoadLevel " + index); }
		public static void LoadLevelAdditive(int index) { Ask("LoadLevelAdditive " + index); }
		public static void LoadLevelAdditive(string name) { Ask("LoadLevelAdditive " + name); }
		static void Ask(string what) { Host.levelsAsked.Add(what.Substring(what.IndexOf(' ') + 1)); Debug.Log(what); }
		public static void Quit() { Host.quit = true; Debug.Log("Application.Quit"); }
	}

	// A key/value store kept in a plain file: Save writes it, the first use reads it.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		/// <summary>Host-facing: the file the store is kept in.</summary>
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "raptor-game", "PlayerPrefs.txt");

		/// <summary>Host-facing: forget what is in memory, so that the next use reads the file again.</summary>
		public static void Reload() { values = null; }

		static Dictionary<string, int> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, int>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int eq = line.LastIndexOf('=');
					int v;
					if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v)) values[line.Substring(0, eq)] = v;
				}
			return values;
		}

		public static int GetInt(string key) { int v; return Values().TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { Values()[key] = value; }
		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static void DeleteAll() { Values().Clear(); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, Values().Select(p => p.Key + "=" + p.Value));
		}
	}
}
