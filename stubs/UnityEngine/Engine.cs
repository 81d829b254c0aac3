// Stand-in for the Unity engine (UnityEngine), which can't be had here: the host that loads the
// scenes and runs the frames, and the engine's static services (time, input, GUI, application).
// Engine is this stand-in's own door for the example and the tests; the rest follows Unity's names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		const float FrameTime = 1 / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<float, GameObject>> destroys = new List<KeyValuePair<float, GameObject>>();
		internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool building;
		internal static int frameCount;
		internal static string pendingLevel, click;
		internal static readonly List<string> drawn = new List<string>();

		/// <summary>What the last frame's OnGUI drew: "Box: text" and "Button: text".</summary>
		public static IList<string> Gui { get { return drawn; } }
		/// <summary>Exceptions thrown by messages and coroutines; each was printed and the frame went on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool Quit { get; internal set; }
		public static bool DrewWireframe { get; private set; }

		/// <summary>Registers a scene in build order; build creates its objects when it is loaded.</summary>
		public static void AddScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneNames.Add(name);
			scenes[name] = build;
		}

		internal static string SceneName(int index) { return sceneNames[index]; }

		/// <summary>A fresh start: no objects, time 0, unpaused, no input, the given seed.</summary>
		public static void Reset(int seed = 1)
		{
			foreach (GameObject g in objects.ToList())
				g.Destroy();
			destroys.Clear();
			invokes.Clear();
			Errors.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Random.seed = seed;
			Release();
			Input.last.Clear();
			Quit = false;
			pendingLevel = null;
		}

		/// <summary>Loads a scene at once: every object not kept by DontDestroyOnLoad goes, the new
		/// scene is built and awoken, then the survivors are told OnLevelWasLoaded.</summary>
		public static void Load(string name)
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.persistent).ToList())
				g.Destroy();
			List<MonoBehaviour> survivors = Live(false);
			Application.loadedLevelName = name;
			drawn.Clear();
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
				g.AwakeTree();
			foreach (MonoBehaviour b in survivors)
				b.Message("OnLevelWasLoaded", sceneNames.IndexOf(name));
		}

		/// <summary>Holds a button ("Fire1"), sets an axis ("Horizontal=-1") or presses a key ("P") for the next frame.</summary>
		public static void Press(string input)
		{
			KeyCode key;
			string[] axis = input.Split('=');
			if (axis.Length == 2)
				Input.axes[axis[0]] = float.Parse(axis[1], System.Globalization.CultureInfo.InvariantCulture);
			else if (Enum.TryParse(input, out key))
				Input.keys.Add(key);
			else
				Input.held.Add(input);
		}

		/// <summary>Lets go of every button and axis.</summary>
		public static void Release()
		{
			Input.held.Clear();
			Input.axes.Clear();
			Input.keys.Clear();
		}

		/// <summary>Clicks the OnGUI button with that text in the next frame.</summary>
		public static void Click(string text) { click = text; }

		/// <summary>The components of the objects that are active in the hierarchy.</summary>
		internal static IEnumerable<Component> Active()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components);
		}

		static List<MonoBehaviour> Live(bool startedOnly = true)
		{
			return Active().OfType<MonoBehaviour>()
				.Where(b => b.awoken && (b.started || !startedOnly)).ToList();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Live())
				if (b && b.gameObject.activeInHierarchy)
					b.Message(message);
		}

		/// <summary>One frame of 1/60 s, scaled by Time.timeScale.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live(false).Where(b => !b.started))
			{
				b.started = true;
				b.Message("Start");
			}
			if (Time.timeScale > 0)
			{
				Send("FixedUpdate");
				Physics.Step();
			}
			Send("Update");
			foreach (var due in invokes.Where(i => i.Key <= Time.time).ToList())
			{
				invokes.Remove(due);
				Guard(due.Value);
			}
			foreach (MonoBehaviour b in Live(false))
				foreach (Coroutine c in b.routines.Where(c => c.frame < frameCount && c.wakeTime <= Time.time).ToList())
					if (b.routines.Contains(c))
						b.Step(c);
			Send("LateUpdate");
			Send("OnPreRender");
			DrewWireframe = GL.wireframe;
			Send("OnPostRender");
			drawn.Clear();
			Send("OnGUI");
			foreach (var due in destroys.Where(d => d.Key <= Time.time).ToList())
			{
				destroys.Remove(due);
				due.Value.Destroy();
			}
			string level = pendingLevel;
			pendingLevel = null;
			click = null;
			Input.last = new HashSet<string>(Input.held);
			Input.keys.Clear();
			if (level != null)
				Load(level);
		}

		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
				Errors.Add(e);
				Console.Error.WriteLine(e);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { C, P, S }

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return held.Contains(name) && !last.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	public static class GUI
	{
		public static void Box(Rect position, string text) { Engine.drawn.Add("Box: " + text); }

		public static bool Button(Rect position, string text)
		{
			Engine.drawn.Add("Button: " + text);
			return text == Engine.click;
		}
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	public static class GL
	{
		public static bool wireframe;
	}

	public static class Debug
	{
		// Nothing is drawn here.
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "SplineMesh", "Enemy", "Obstacle" };
		public static int NameToLayer(string name) { return Array.IndexOf(layers, name); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.SceneName(index); }

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.Quit = true;
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
