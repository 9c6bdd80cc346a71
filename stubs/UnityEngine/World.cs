// Stand-in for the Unity engine: the scene graph, the frame loop, coroutines and object cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds the stub's global scene state (root objects, running coroutines, delayed destroys and
	/// a frame counter) and drives it. Frame runs these steps in this order: Start, Update,
	/// coroutine steps, LateUpdate, each enabled component's EngineUpdate, due destroys, and any
	/// pending level load. Messages are found by reflection on the component's type chain, cached
	/// per type and name, and invoked. A result that is an IEnumerator is started as a coroutine,
	/// and exceptions are logged rather than thrown. While suspend is above zero, ActiveChanged
	/// does nothing; view building and cloning raise it and wake the new tree afterwards.
	/// Instantiate clones a hierarchy, then copies fields, remapping references into the source
	/// tree to their clones.
	/// </summary>
	internal static class World
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static int suspend;
		internal static bool buildingAsset;
		internal static int frame;
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

		internal static void Reset()
		{
			foreach (GameObject r in roots.ToList()) DestroyNow(r);
			roots.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			suspend = 0; frame = 0;
		}

		internal static IEnumerable<GameObject> AllObjects(bool includeInactive)
		{
			foreach (GameObject r in roots.ToList())
				foreach (Transform t in r.transform.Subtree())
					if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
		}

		internal static IEnumerable<MonoBehaviour> ActiveBehaviours()
		{
			foreach (GameObject go in AllObjects(false).ToList())
				foreach (Component c in go.components.ToList())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.enabledValue && go.activeInHierarchy) yield return b;
				}
		}

		internal static Type FindTypeByFullName(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			List<Type> found = new List<Type>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				found.AddRange(types.Where(x => x.Name == name && typeof(Component).IsAssignableFrom(x)));
			}
			if (found.Count > 1) throw new ArgumentException("Type name " + name + " is ambiguous; use the full name");
			return found.FirstOrDefault();
		}

		/// <summary>A method by name at any access level, base classes' private ones included.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsStatic);
				if (m != null) break;
			}
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a message on one component; a method returning IEnumerator starts as a coroutine.</summary>
		internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
				object res = m.Invoke(c, args);
				if (res is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)res, null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static bool Deliver(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.components.ToList())
				if (c is MonoBehaviour && !c.destroyed) received |= Call(c, name, arg, true);
			return received;
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken || c.destroyed) return;
			b.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake");
			if (b.enabledValue && !c.destroyed && c.gameObject.activeInHierarchy && c is MonoBehaviour) Call(c, "OnEnable");
		}

		/// <summary>Runs Awake/OnEnable or OnDisable over a subtree whose active state changed.</summary>
		internal static void ActiveChanged(GameObject go, bool before)
		{
			if (suspend > 0) return;
			bool after = go.activeInHierarchy;
			if (before == after) return;
			foreach (Transform t in go.transform.Subtree().ToList())
			{
				foreach (Component c in t.gameObject.components.ToList())
				{
					Behaviour b = c as Behaviour;
					if (b == null || c.destroyed) continue;
					if (after && t.gameObject.activeInHierarchy)
					{
						if (!b.awoken) Wake(c);
						else if (b.enabledValue && c is MonoBehaviour) Call(c, "OnEnable");
					}
					else if (!after && b.awoken)
					{
						if (b.enabledValue && c is MonoBehaviour) Call(c, "OnDisable");
						if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, (string)null);
					}
				}
			}
		}

		internal static void WakeTree(GameObject go)
		{
			foreach (Transform t in go.transform.Subtree().ToList())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components.ToList()) Wake(c);
		}

		internal static void SetAsset(Transform t, bool asset)
		{
			foreach (Transform x in t.Subtree()) x.gameObject.isAsset = asset;
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToList())
				{
					Behaviour b = c as Behaviour;
					if (active && b != null && b.awoken && b.enabledValue && c is MonoBehaviour) Call(c, "OnDisable");
					if (b != null && b.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
					if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, (string)null);
					c.destroyed = true;
				}
				if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
				roots.Remove(go);
				go.destroyed = true;
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				Behaviour b = comp as Behaviour;
				if (b != null && b.awoken && comp is MonoBehaviour)
				{
					if (b.enabledValue && comp.gameObject.activeInHierarchy) Call(comp, "OnDisable");
					Call(comp, "OnDestroy");
					StopCoroutines((MonoBehaviour)comp, (string)null);
				}
				comp.gameObject.components.Remove(comp);
			}
			o.destroyed = true;
		}

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy && !owner.gameObject.isAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || co.done) { co.done = true; return; }
			object y = co.routine.Current;
			co.waitFor = y;
			co.resumeFrame = frame + 1;
			if (y is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)y, null);
		}

		static bool Ready(Coroutine co)
		{
			if (frame < co.resumeFrame) return false;
			if (co.waitFor is WaitForSeconds) return Time.time >= co.resumeTime - 1e-4f;
			if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
			if (co.waitFor is WWW) return ((WWW)co.waitFor).isDone;
			return true;
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || co.owner.destroyed) { co.done = true; continue; }
				if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && (name == null || co.methodName == name)) co.done = true;
		}
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && co.routine == routine) co.done = true;
		}

		#endregion

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, engine components, destroys, level loads.</summary>
		internal static void Frame()
		{
			Input.BeginFrame();
			foreach (MonoBehaviour b in ActiveBehaviours())
				if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in ActiveBehaviours())
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
			RunCoroutines();
			foreach (MonoBehaviour b in ActiveBehaviours())
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "LateUpdate");
			foreach (GameObject go in AllObjects(false).ToList())
				foreach (Component c in go.components.ToList())
					if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabledValue)) c.EngineUpdate();
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToList())
				if (Time.time >= d.Value - 1e-4f) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
			Application.LoadPendingLevel();
			frame++;
			Time.frameCount = frame;
		}

		#region Instantiate
		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (go == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			suspend++;
			GameObject clone;
			try
			{
				clone = CloneTree(go, null, map);
				foreach (KeyValuePair<Object, Object> kv in map.ToList())
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
			}
			finally { suspend--; }
			clone.name = go.name + "(Clone)";
			clone.transform.localPosition = go.transform.localPosition;
			clone.transform.localRotation = go.transform.localRotation;
			clone.transform.localScale = go.transform.localScale;
			WakeTree(clone);
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			if (parent != null) { roots.Remove(dst); dst.transform.parentValue = parent; parent.children.Add(dst.transform); }
			dst.activeSelfValue = src.activeSelfValue;
			dst.layer = src.layer; dst.tag = src.tag;
			map[src] = dst; map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObjectValue = dst;
				if (c is Behaviour) ((Behaviour)n).enabledValue = ((Behaviour)c).enabledValue;
				dst.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.children) CloneTree(ch.gameObject, dst.transform, map);
			return dst;
		}

		/// <summary>
		/// Copies every instance field whose value is of a serializable kind, including private
		/// fields without SerializeField. Unity's Instantiate copies only serialized fields, so in
		/// a Unity clone such private fields keep their default values.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					if (Serialized(v)) f.SetValue(dst, Remap(v, map));
				}
		}

		/// <summary>What Unity would serialize: values, text, objects, arrays, lists and the project's serializable classes.</summary>
		static bool Serialized(object v)
		{
			if (v == null || v is string || v is Object || v is Array || v.GetType().IsValueType) return true;
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !(v is Delegate);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array arr = v as Array;
			if (arr != null)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) copy.Add(Remap(x, map));
				return copy;
			}
			if (v.GetType().IsValueType || !Serialized(v)) return v;
			object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			CopyFields(v, clone, map);
			return clone;
		}
		#endregion
	}
}
