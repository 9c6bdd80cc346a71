// Stand-in for the Unity engine: objects, components, the life cycle and messages, headless and deterministic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model without an engine: game objects form a hierarchy of transforms
	/// whose roots sit in the shared World lists, components are built by reflection, and wake-up
	/// calls, messages and coroutines are passed on to World, which runs them frame by frame with
	/// no rendering or real clock.
	/// </summary>
	public class Object
	{
		static int nextId = 1;
		readonly int instanceId = nextId++;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
		public int GetInstanceID() { return instanceId; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t)
		{
			if (o == null) return;
			World.pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}
		public static void DestroyImmediate(Object o) { if (o != null) World.DestroyNow(o); }
		/// <summary>
		/// The allowAssets flag is ignored in this stub, so assets and scene objects are destroyed
		/// alike; Unity refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object o, bool allowAssets) { DestroyImmediate(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}
		public static Object Instantiate(Object original) { return World.Instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = World.Instantiate(original);
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return o;
		}
		public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type t)
		{
			List<Object> res = new List<Object>();
			foreach (GameObject go in World.AllObjects(false))
			{
				if (t == typeof(GameObject)) res.Add(go);
				else res.AddRange(go.components.Where(c => t.IsInstanceOfType(c)));
			}
			return res.ToArray();
		}
		internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); return o; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;
		internal bool persistent;
		Transform transformValue;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, World.buildingAsset) { }
		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			transformValue = new Transform();
			transformValue.gameObjectValue = this;
			components.Add(transformValue);
			if (!asset) World.roots.Add(this);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, where Unity throws when the tag has not been
		/// defined in the tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return activeSelfValue; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset || !activeSelfValue) return false;
				Transform p = transformValue.parentValue;
				return p == null ? World.roots.Contains(this) : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			World.ActiveChanged(this, before);
		}

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(t, true);
			c.gameObjectValue = this;
			components.Add(c);
			if (activeInHierarchy && World.suspend == 0) World.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(World.FindType(className)); }

		public Component GetComponent(Type t) { return components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)); }
		public Component[] GetComponents(Type t) { return components.Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component GetComponentInChildren(Type t) { return GetComponentsInChildren(t, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			return transformValue.Subtree()
				.Where(x => includeInactive || x.gameObject.activeInHierarchy || isAsset)
				.SelectMany(x => x.gameObject.GetComponents(t)).ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && World.Deliver(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform p = transformValue; p != null; p = p.parent)
				if (p.gameObject.activeInHierarchy) received |= World.Deliver(p.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject r in World.roots.ToList())
					if (r.name == parts[0] && r.activeInHierarchy)
					{
						Transform t = r.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return World.AllObjects(false).FirstOrDefault(g => g.name == name);
		}
		/// <summary>
		/// An undefined tag simply matches nothing and gives an empty array in this stub, unlike
		/// Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return World.AllObjects(false).Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject gameObjectValue;
		public GameObject gameObject { get { return gameObjectValue; } }
		public Transform transform { get { return gameObjectValue.transform; } }
		public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
		public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

		public Component GetComponent(Type t) { return gameObjectValue.GetComponent(t); }
		public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObjectValue.GetComponent(type); }
		public Component[] GetComponents(Type t) { return gameObjectValue.GetComponents(t); }
		public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectValue.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type t) { return gameObjectValue.GetComponentInChildren(t); }
		public T[] GetComponentsInChildren<T>() { return gameObjectValue.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return gameObjectValue.GetComponentsInChildren(t, includeInactive); }

		public void SendMessage(string m) { gameObjectValue.SendMessage(m); }
		public void SendMessage(string m, object v) { gameObjectValue.SendMessage(m, v); }
		public void SendMessage(string m, SendMessageOptions o) { gameObjectValue.SendMessage(m, o); }
		public void SendMessage(string m, object v, SendMessageOptions o) { gameObjectValue.SendMessage(m, v, o); }
		public void SendMessageUpwards(string m) { gameObjectValue.SendMessageUpwards(m); }
		public void SendMessageUpwards(string m, object v) { gameObjectValue.SendMessageUpwards(m, v); }
		public void SendMessageUpwards(string m, SendMessageOptions o) { gameObjectValue.SendMessageUpwards(m, o); }
		public void SendMessageUpwards(string m, object v, SendMessageOptions o) { gameObjectValue.SendMessageUpwards(m, v, o); }

		public Renderer renderer { get { return gameObjectValue.renderer; } }
		public Camera camera { get { return gameObjectValue.camera; } }
		public Light light { get { return gameObjectValue.light; } }
		public Collider collider { get { return gameObjectValue.collider; } }
		public Animation animation { get { return gameObjectValue.animation; } }
		public AudioSource audio { get { return gameObjectValue.audio; } }

		/// <summary>Per-frame work of an engine component (animation, sound); none by default.</summary>
		internal virtual void EngineUpdate() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (gameObjectValue != null && gameObjectValue.activeInHierarchy && awoken && World.suspend == 0)
					World.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return enabledValue && gameObjectValue.activeInHierarchy; } }
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = World.FindMethod(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object res = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return World.StartCoroutine(this, res as IEnumerator, methodName);
		}
		public void StopCoroutine(string methodName) { World.StopCoroutines(this, methodName); }
		public void StopCoroutine(IEnumerator routine) { World.StopCoroutines(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() { World.StopCoroutines(this, (string)null); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Nothing is rendered: the coroutine goes on in the next frame, as after any frame's end.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class Transform : Component, IEnumerable
	{
		internal GameObject gameObjectRef { get { return gameObjectValue; } }
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool before = gameObject.activeInHierarchy;
			if (parentValue != null) parentValue.children.Remove(this);
			else World.roots.Remove(gameObject);
			parentValue = p;
			if (p != null)
			{
				p.children.Add(this);
				if (p.gameObject.isAsset != gameObject.isAsset) World.SetAsset(this, p.gameObject.isAsset);
			}
			else if (!gameObject.isAsset) World.roots.Add(gameObject);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			World.ActiveChanged(gameObject, before);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		internal IEnumerable<Transform> Subtree()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform d in c.Subtree()) yield return d;
		}

		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }
		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
	}

	public enum Space { World, Self }
}
