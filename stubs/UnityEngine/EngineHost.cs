// Stand-in for the Unity engine's player loop: builds a product's scenes, runs frames and feeds the device's input.
// The host program and the tests drive everything through this class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Every Debug line of the run: "Log: text", "Warning: text", "Error: text", "Exception: text".</summary>
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Whether Debug lines go to standard output too (the host's; tests keep them in Log only).</summary>
		public static bool Echo;
		/// <summary>The thread that runs the frames.</summary>
		public static System.Threading.Thread MainThread = System.Threading.Thread.CurrentThread;

		/// <summary>A fresh world: no objects, time 0, a new persistentDataPath, no callbacks, the same random seed.</summary>
		public static void Reset()
		{
			MainThread = System.Threading.Thread.CurrentThread;
			World.Reset();
			Input.Reset();
			CNJoystick.HostStick(Vector2.zero);
			Resources.cache.Clear();
			Caching.cached.Clear();
			Application.levels.Clear();
			Application.pendingLevel = -1;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Application.persistentPath = null;
			Application.logCallback = Application.logCallbackThreaded = null;
			Random.rng = new System.Random(1);
			Time.frameCount = 0;
			Time.timeScale = 1;
			Log.Clear();
			OpenedUrls.Clear();
		}

		/// <summary>Until the next Reset, persistentDataPath is this folder (made if missing) and lasts between runs.</summary>
		public static void UseDataFolder(string folder)
		{
			Directory.CreateDirectory(folder);
			Application.persistentPath = folder;
		}

		/// <summary>
		/// Sets GartaLinConfig's Product and ProductName for the product, builds its scene 0 (kept for the whole run),
		/// then loads scene 1 when there is one. Scenes are host/Scenes/&lt;product&gt;/&lt;index&gt;_&lt;name&gt;.prefab.
		/// With a run mode (an app with no menu) it sets GartaLinConfig.appRunMode and loads scene 2 instead.
		/// </summary>
		public static void Start(string product, string mode = null)
		{
			string folder = Path.Combine(Content.Root, "host", "Scenes", product);
			if (!Directory.Exists(folder)) throw new ArgumentException("No scenes for product " + product + " in " + folder);
			Application.levelsFolder = folder;
			foreach (string f in Directory.GetFiles(folder, "*.prefab"))
			{
				string n = Path.GetFileNameWithoutExtension(f);
				int us = n.IndexOf('_');
				int index = int.Parse(n.Substring(0, us), CultureInfo.InvariantCulture);
				while (Application.levels.Count <= index) Application.levels.Add(null);
				Application.levels[index] = n.Substring(us + 1);
			}
			string project = Path.Combine(AppContext.BaseDirectory, "GartaLin.dll");
			if (File.Exists(project) && World.FindTypeByFullName("GartaLin.GartaLinConfig") == null) Assembly.LoadFrom(project);
			Configure(product, mode);
			foreach (GameObject r in View.BuildScene(Path.Combine(folder, "0_" + Application.levels[0] + ".prefab"))) r.persistent = true;
			Application.loadedLevel = 0;
			Application.loadedLevelName = Application.levels[0];
			// With no menu in between, scene 0's parsers get their frames to read the files first.
			if (mode != null) { Run(60); Application.LoadLevel(2); }
			else if (Application.levels.Count > 1) Application.LoadLevel(1);
			Run(2);
		}

		static void Configure(string product, string mode)
		{
			Type config = World.FindTypeByFullName("GartaLin.GartaLinConfig");
			if (config == null) return;
			FieldInfo runMode = config.GetField("appRunMode");
			if (mode != null) runMode.SetValue(null, Enum.Parse(runMode.FieldType, mode));
			foreach (MemberInfo m in config.GetMember("Product", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
				.Concat(config.GetMember("ProductName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)))
			{
				Type t = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
				// A product that no code compares against keeps the enum's value; ProductName names it.
				if (t.IsEnum && !Enum.IsDefined(t, product)) continue;
				object v = t.IsEnum ? Enum.Parse(t, product) : product;
				if (m is FieldInfo) ((FieldInfo)m).SetValue(null, v);
				else ((PropertyInfo)m).SetValue(null, v);
			}
		}

		/// <summary>The app quits: every object ends (OnDisable, OnDestroy).</summary>
		public static void Quit()
		{
			foreach (GameObject r in World.roots.ToList()) World.DestroyNow(r);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) World.Frame();
		}

		static Vector2 Center { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

		/// <summary>A press and a release on the collider named so: mouse, touch and the Physics.Raycast hit.</summary>
		public static void Tap(string colliderName)
		{
			Input.queue.Enqueue(new Input.Step { position = Center, down = true, hit = colliderName });
			Input.queue.Enqueue(new Input.Step { position = Center, up = true, hit = colliderName });
			Run(2);
		}

		/// <summary>An NGUI click: the OnClick message to the object at the path.</summary>
		public static void Click(string path)
		{
			GameObject go = Find(path);
			if (go == null) throw new ArgumentException("No object " + path);
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			Run(1);
		}

		/// <summary>A key press for one frame; Escape is the phone's back key.</summary>
		public static void Key(KeyCode code)
		{
			Input.queue.Enqueue(new Input.Step { position = Center, key = code });
			Run(1);
		}

		/// <summary>A finger that draws a circle around the screen's centre, a little more than one turn, over 41 frames.</summary>
		public static void Circle()
		{
			for (int i = 0; i <= 40; i++)
			{
				double a = i * Math.PI / 18;
				Vector2 p = Center + new Vector2((float)Math.Cos(a) * 150, (float)Math.Sin(a) * 150);
				Input.queue.Enqueue(new Input.Step { position = p, down = i == 0, held = i > 0 && i < 40, up = i == 40 });
			}
			Run(41);
		}

		/// <summary>The AR camera finds or loses the trackable named so.</summary>
		public static void Found(string name) { SendToNamed(name, "HostFound"); }
		public static void Lost(string name) { SendToNamed(name, "HostLost"); }
		static void SendToNamed(string name, string message)
		{
			GameObject go = World.AllObjects(true).FirstOrDefault(g => g.name == name);
			if (go == null) throw new ArgumentException("No object " + name);
			go.SendMessage(message, null, SendMessageOptions.RequireReceiver);
			Run(1);
		}

		/// <summary>The on-screen joystick's position; (0,0) releases it.</summary>
		public static void Stick(float x, float y) { CNJoystick.HostStick(new Vector2(x, y)); Run(1); }

		/// <summary>A finger pressed at the centre, moved by (dx, dy) over 10 frames, then lifted: the mouse and touch
		/// follow it, and InputTouches raises a drag for each move.</summary>
		public static void Drag(float dx, float dy)
		{
			const int steps = 10;
			Vector2 delta = new Vector2(dx / steps, dy / steps), p = Center;
			Input.queue.Enqueue(new Input.Step { position = p, down = true });
			Run(1);
			for (int i = 0; i < steps; i++)
			{
				p += delta;
				Input.queue.Enqueue(new Input.Step { position = p, held = true });
				Run(1);
				IT_Gesture.Dragging(new DragInfo { delta = delta, pos = p });
			}
			Input.queue.Enqueue(new Input.Step { position = p, up = true });
			Run(1);
		}
		public static void Pinch(float magnitude) { IT_Gesture.Pinch(new PinchInfo { magnitude = magnitude }); Run(1); }
		public static void Rotate(float magnitude) { IT_Gesture.Rotate(new RotateInfo { magnitude = magnitude }); Run(1); }

		/// <summary>SendMessage to the object at the path; an argument that reads as a number is sent as one.</summary>
		public static void Send(string path, string method, string arg)
		{
			GameObject go = Find(path);
			if (go == null) throw new ArgumentException("No object " + path);
			int i; float f;
			object value = arg == null ? null : int.TryParse(arg, out i) ? (object)i
				: float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : arg;
			go.SendMessage(method, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>The object at "root/child/...", active or not.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject r in World.roots.ToList())
				if (r.name == parts[0])
				{
					Transform t = parts.Length == 1 ? r.transform : r.transform.Find(parts[1]);
					if (t != null) return t.gameObject;
				}
			return null;
		}

		/// <summary>The scene as text: objects, active state, components, label texts, clips and sounds playing.</summary>
		public static string Tree(string path = null)
		{
			StringBuilder sb = new StringBuilder();
			IEnumerable<GameObject> roots = path == null ? World.roots.ToList() : new[] { Find(path) }.Where(g => g != null);
			foreach (GameObject r in roots) Print(r.transform, 0, sb);
			return sb.ToString();
		}

		static void Print(Transform t, int depth, StringBuilder sb)
		{
			GameObject go = t.gameObject;
			sb.Append(' ', depth * 2).Append(go.activeSelf ? "" : "!").Append(go.name);
			List<string> parts = new List<string>();
			foreach (Component c in go.components)
			{
				if (c is Transform) continue;
				string s = c.GetType().Name;
				if (c is Behaviour && !((Behaviour)c).enabled) s = "-" + s;
				PropertyInfo text = c.GetType().GetProperty("text", typeof(string));
				if (text != null && !(c is Animation)) s += " \"" + text.GetValue(c) + "\"";
				if (c is Animation && ((Animation)c).PlayingClip != null) s += " playing " + ((Animation)c).PlayingClip;
				if (c is AudioSource && ((AudioSource)c).isPlaying) s += " playing " + ((AudioSource)c).LastPlayed.name;
				if (c is Renderer && ((Renderer)c).material != null && ((Renderer)c).material.name != "") s += " " + ((Renderer)c).material.name;
				parts.Add(s);
			}
			if (parts.Count > 0) sb.Append(": ").Append(string.Join(", ", parts));
			sb.AppendLine();
			foreach (Transform c in t.children) Print(c, depth + 1, sb);
		}
	}
}
