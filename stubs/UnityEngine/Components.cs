// Stand-in for the Unity engine: the built-in components and assets. Nothing is rendered or simulated; each keeps its state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	#region Assets
	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int w, int h) { width = w; height = h; }
		internal Texture2D() { }
		/// <summary>
		/// Does nothing in this stub; in Unity, Apply uploads the pixels set on the texture to the
		/// graphics card.
		/// </summary>
		public void Apply() { }
	}
	public class Font : Object { }
	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader with the requested name, unlike Unity, which gives null when
		/// no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
		internal Material() { }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public float GetFloat(string n) { object v; return props.TryGetValue(n, out v) && v is float ? (float)v : 0; }
		public void SetFloat(string n, float v) { props[n] = v; }
		public Color GetColor(string n) { object v; return props.TryGetValue(n, out v) && v is Color ? (Color)v : Color.white; }
		public void SetColor(string n, Color v) { props[n] = v; }
		internal override Object CloneAsset() { return new Material(this) { name = name }; }
	}
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		/// <summary>As in Unity, a text asset prints as its text.</summary>
		public override string ToString() { return text; }
	}
	/// <summary>A sound that plays for its length; one second unless a view gives another.</summary>
	public class AudioClip : Object
	{
		public float length { get; set; } = 1;
	}
	#endregion

	#region Rendering
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f, farClipPlane = 1000;
		/// <summary>Bit N: the camera shows layer N (all layers by default).</summary>
		public int cullingMask = -1;
		public float depth;
		public bool orthographic;
		public float orthographicSize = 5;
		public float aspect = 16f / 9f;

		public static Camera main
		{
			get
			{
				return World.AllObjects(false).Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>())
					.FirstOrDefault(c => c != null && c.enabled);
			}
		}
		/// <summary>
		/// The screen point is ignored, and the ray always starts at the camera and runs along its
		/// forward axis; Unity casts the ray through the given pixel.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.forward); }
	}
	/// <summary>The layer names: Unity's built-in ones and the project's own (user layers from 8 on).</summary>
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null, null, "OrbitTrail" };
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
	}
	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float range = 10;
	}
	public class Skybox : Behaviour { public Material material; }
	public class Renderer : Component
	{
		/// <summary>
		/// Reading material returns the renderer's own stored instance, unlike Unity, which makes a
		/// copy for this renderer the first time material is read.
		/// </summary>
		Material[] mats = { new Material() };
		public bool enabled { get; set; } = true;
		public Material material { get { return mats[0]; } set { mats[0] = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class TextMesh : Component
	{
		public string text { get; set; }
	}
	public class Projector : Behaviour
	{
		public float fieldOfView = 60;
		public float aspectRatio = 1;
		public float nearClipPlane = 0.1f, farClipPlane = 100;
		public bool orthographic;
		public float orthographicSize = 10;
		public Material material;
	}
	#endregion

	#region Physics components
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	/// <summary>No physics is simulated: the body keeps the velocity it is given.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
	}
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	/// <summary>Moves by the motion it is given; the ground is y = 0 in world space.</summary>
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2, slopeLimit = 45, stepOffset = 0.3f;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded) p.y = 0;
			velocity = Time.deltaTime > 0 ? (p - transform.position) / Time.deltaTime : Vector3.zero;
			transform.position = p;
			collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return collisionFlags;
		}
	}
	#endregion

	#region Animation
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}
	public class AnimationState
	{
		internal AnimationClip clipValue;
		public AnimationClip clip { get { return clipValue; } }
		public string name { get { return clipValue.name; } }
		public float length { get { return clipValue.length; } }
		public float time { get; set; }
		public float speed { get; set; } = 1;
		public bool enabled { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>
	/// Clips given by name (a view's clipNames, with clipLengths in seconds, one second otherwise). A clip plays for its
	/// length in simulated time; a clip played once then stops, and queued clips follow.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		public string[] clipNames = new string[0];
		public float[] clipLengths = new float[0];
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationState> states;
		AnimationState playing;
		readonly List<AnimationState> queued = new List<AnimationState>();

		List<AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new List<AnimationState>();
					for (int i = 0; i < clipNames.Length; i++)
						AddClip(new AnimationClip { name = clipNames[i].Trim(), length = i < clipLengths.Length ? clipLengths[i] : 1 }, clipNames[i].Trim());
				}
				return states;
			}
		}
		/// <summary>
		/// The setter ignores its value, so the default clip stays the first state; in Unity,
		/// setting clip changes which clip Play() starts.
		/// </summary>
		public AnimationClip clip { get { return States.Count > 0 ? States[0].clipValue : null; } set { } }
		public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return States.ToList().GetEnumerator(); }
		public int GetClipCount() { return States.Count; }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clipValue; }
		public void AddClip(AnimationClip clip, string name)
		{
			clip.name = name;
			(states ?? (states = new List<AnimationState>())).RemoveAll(s => s.name == name);
			states.Add(new AnimationState { clipValue = clip, wrapMode = clip.wrapMode });
		}
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing != null && playing.name == name; }
		/// <summary>The clip now playing, or null.</summary>
		public string PlayingClip { get { return playing == null ? null : playing.name; } }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			queued.Clear();
			Start(s);
			return true;
		}
		/// <summary>
		/// Each cross-fade switches clips at once through Play, ignoring fadeLength and mode; Unity
		/// blends the two clips over the fade time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string name, float fadeLength) { return PlayQueued(name, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) { return PlayQueued(name, queue); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(name, queue); }
		public AnimationState PlayQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string name, QueueMode queue)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return null; }
			if (queue == QueueMode.PlayNow || playing == null) { queued.Clear(); Start(s); }
			else queued.Add(s);
			return s;
		}
		public void Stop() { if (playing != null) playing.enabled = false; playing = null; queued.Clear(); }
		public void Stop(string name) { if (IsPlaying(name)) Stop(); }

		/// <summary>
		/// Only one state plays at a time here, so starting one stops the other whatever its layer;
		/// Unity can play and blend several states at once.
		/// </summary>
		void Start(AnimationState s)
		{
			if (playing != null) playing.enabled = false;
			playing = s; s.time = 0; s.enabled = true;
		}

		internal override void EngineUpdate()
		{
			if (states == null && playAutomatically && clipNames.Length > 0 && gameObject.activeInHierarchy) { Play(); }
			if (playing == null) return;
			playing.time += Time.deltaTime * playing.speed;
			if (playing.time < playing.length - 1e-4f) return;
			WrapMode mode = playing.wrapMode != WrapMode.Default ? playing.wrapMode : wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) { if (mode != WrapMode.ClampForever) playing.time = 0; return; }
			playing.enabled = false;
			playing = null;
			if (queued.Count > 0) { AnimationState next = queued[0]; queued.RemoveAt(0); Start(next); }
		}
	}
	#endregion

	#region Sound
	/// <summary>Holds its clip and whether it plays; a clip plays for its length.</summary>
	public class AudioSource : Behaviour
	{
		AudioClip clipValue;
		/// <summary>As in Unity, a new clip stops the one playing.</summary>
		public AudioClip clip { get { return clipValue; } set { if (value != clipValue) Stop(); clipValue = value; } }
		public float volume = 1, pitch = 1, panLevel = 1, pan, minDistance = 1, maxDistance = 500;
		public bool loop, mute;
		float remaining;
		/// <summary>The last clip started, by Play or PlayOneShot.</summary>
		public AudioClip LastPlayed { get; private set; }
		public bool isPlaying { get { return remaining > 0; } }
		public float time { get; set; }
		public void Play() { if (clip != null) { LastPlayed = clip; remaining = clip.length; } }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { if (c != null) { LastPlayed = c; remaining = Math.Max(remaining, c.length); } }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		public void Stop() { remaining = 0; }
		internal override void EngineUpdate()
		{
			if (remaining > 0 && !loop) remaining -= Time.deltaTime;
		}
	}
	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}
	#endregion

	#region GUI
	/// <summary>Nothing is drawn: OnGUI is never called by the stand-in.</summary>
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		/// <summary>
		/// The window function is never called and the rect comes back unchanged; in Unity,
		/// ModalWindow calls the function to draw the window's contents.
		/// </summary>
		public static Rect ModalWindow(int id, Rect rect, WindowFunction func, string text) { return rect; }
	}
	#endregion
}
