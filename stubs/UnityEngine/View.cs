// Stand-in for the Unity engine: reads the plain-text view files that stand for prefabs and scenes (format in README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Reads an indented text file line by line into a tree of GameObjects. Each two spaces of
	/// indent nest a line under the nearest shallower line, a leading "!" makes the object
	/// inactive, and text after a colon is a comma list of component types, each with optional
	/// braced "member=value" assignments separated by semicolons. World.suspend is raised while
	/// building, so activation callbacks do not fire. Assignments are collected and applied only
	/// after every line is built, so "/root/child" references can name objects that appear later in
	/// the file. Values are converted by member type through reflection, and dotted member paths
	/// write value-type owners back up the chain. Scenes are then woken root by root; assets are
	/// not.
	/// </summary>
	internal static class View
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

		/// <summary>A prefab: a template that never runs; Instantiate clones it into the scene.</summary>
		internal static GameObject BuildAsset(string path) { return Build(path, true).FirstOrDefault(); }

		/// <summary>A scene: its objects join the world, then wake in order.</summary>
		internal static List<GameObject> BuildScene(string path)
		{
			List<GameObject> roots = Build(path, false);
			foreach (GameObject r in roots) World.WakeTree(r);
			return roots;
		}

		static List<GameObject> Build(string path, bool asset)
		{
			List<GameObject> roots = new List<GameObject>();
			List<KeyValuePair<object, string>> pending = new List<KeyValuePair<object, string>>();
			List<Transform> stack = new List<Transform>();
			World.suspend++;
			try
			{
				int lineNo = 0;
				foreach (string raw in File.ReadAllLines(path))
				{
					lineNo++;
					string line = raw.TrimEnd();
					if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
					int indent = (line.Length - line.TrimStart(' ').Length) / 2;
					string rest = line.Trim();
					bool inactive = rest.StartsWith("!");
					if (inactive) rest = rest.Substring(1);
					int colon = rest.IndexOf(':');
					string name = (colon < 0 ? rest : rest.Substring(0, colon)).Trim();
					GameObject go = new GameObject(name, asset);
					go.activeSelfValue = !inactive;
					if (indent > stack.Count) throw new FormatException(path + ":" + lineNo + ": indent skips a level");
					stack.RemoveRange(indent, stack.Count - indent);
					if (indent == 0) roots.Add(go);
					else
					{
						World.roots.Remove(go);
						go.transform.parentValue = stack[indent - 1];
						stack[indent - 1].children.Add(go.transform);
					}
					stack.Add(go.transform);
					if (colon < 0) continue;
					foreach (string item in Split(rest.Substring(colon + 1), ','))
					{
						int brace = item.IndexOf('{');
						string typeName = (brace < 0 ? item : item.Substring(0, brace)).Trim();
						if (typeName.Length == 0) continue;
						string fields = brace < 0 ? null : item.Substring(brace + 1, item.LastIndexOf('}') - brace - 1);
						Component c;
						if (typeName == "GameObject") c = null;
						else
						{
							Type t = World.FindType(typeName);
							if (t == null) throw new FormatException(path + ":" + lineNo + ": no component type " + typeName);
							Component have = go.components.FirstOrDefault(x => x.GetType() == t);
							c = have ?? go.AddComponent(t);
						}
						if (fields != null) pending.Add(new KeyValuePair<object, string>(c ?? (object)go, fields));
					}
				}
				foreach (KeyValuePair<object, string> p in pending)
				{
					foreach (string assignment in Split(p.Value, ';'))
					{
						int eq = assignment.IndexOf('=');
						if (eq < 0) continue;
						SetMember(p.Key, assignment.Substring(0, eq).Trim(), assignment.Substring(eq + 1).Trim(), roots, path);
					}
				}
			}
			finally { World.suspend--; }
			return roots;
		}

		/// <summary>Splits at a separator outside braces and brackets.</summary>
		static List<string> Split(string s, char sep)
		{
			List<string> parts = new List<string>();
			int depth = 0, start = 0;
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				if (ch == '{' || ch == '(') depth++;
				else if (ch == '}' || ch == ')') depth--;
				else if (ch == sep && depth == 0) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
			}
			parts.Add(s.Substring(start));
			return parts.Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
		}

		static void SetMember(object target, string member, string text, List<GameObject> roots, string path)
		{
			string[] names = member.Split('.');
			object owner = target;
			List<KeyValuePair<object, MemberInfo>> chain = new List<KeyValuePair<object, MemberInfo>>();
			for (int i = 0; i < names.Length; i++)
			{
				MemberInfo m = FindMember(owner.GetType(), names[i]);
				if (m == null) throw new FormatException(path + ": " + owner.GetType().Name + " has no field " + names[i]);
				chain.Add(new KeyValuePair<object, MemberInfo>(owner, m));
				if (i < names.Length - 1) owner = Get(owner, m);
			}
			// Set the last member, then write value-type owners back up the chain.
			object value = Convert(text, MemberType(chain[chain.Count - 1].Value), roots, path);
			for (int i = chain.Count - 1; i >= 0; i--)
			{
				Set(chain[i].Key, chain[i].Value, value);
				value = chain[i].Key;
				if (!value.GetType().IsValueType) break;
			}
		}

		static MemberInfo FindMember(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				MemberInfo m = (MemberInfo)t.GetField(name, All) ?? t.GetProperty(name, All);
				if (m != null) return m;
			}
			return null;
		}
		static Type MemberType(MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType; }
		static object Get(object o, MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).GetValue(o) : ((PropertyInfo)m).GetValue(o); }
		static void Set(object o, MemberInfo m, object v)
		{
			if (m is FieldInfo) ((FieldInfo)m).SetValue(o, v);
			else ((PropertyInfo)m).GetSetMethod(true).Invoke(o, new[] { v });
		}

		static object Convert(string text, Type type, List<GameObject> roots, string path)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (type == typeof(string)) return text;
			if (type == typeof(bool)) return bool.Parse(text);
			if (type == typeof(int)) return int.Parse(text, inv);
			if (type == typeof(float)) return float.Parse(text, inv);
			if (type == typeof(double)) return double.Parse(text, inv);
			if (type.IsEnum) return Enum.Parse(type, text.Replace("|", ","));
			if (text.StartsWith("(") && text.EndsWith(")"))
			{
				float[] v = text.Substring(1, text.Length - 2).Split(',').Select(x => float.Parse(x.Trim(), inv)).ToArray();
				float Get(int i) { return i < v.Length ? v[i] : 0; }
				if (type == typeof(Vector2)) return new Vector2(Get(0), Get(1));
				if (type == typeof(Vector3)) return new Vector3(Get(0), Get(1), Get(2));
				if (type == typeof(Color)) return new Color(Get(0), Get(1), Get(2), v.Length > 3 ? v[3] : 1);
				if (type == typeof(Quaternion)) return Quaternion.Euler(Get(0), Get(1), Get(2));
				if (type == typeof(Rect)) return new Rect(Get(0), Get(1), Get(2), Get(3));
			}
			Type element = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				List<object> items = Split(text, ',').Select(x => Convert(x, element, roots, path)).ToList();
				IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++) { if (type.IsArray) list[i] = items[i]; else list.Add(items[i]); }
				return list;
			}
			if (text.StartsWith("@"))
			{
				Object o = Resources.Load(text.Substring(1), type);
				if (o == null) Debug.LogWarning("View " + path + ": no asset at Resources/" + text.Substring(1));
				return o;
			}
			if (text.StartsWith("/"))
			{
				string[] parts = text.Substring(1).Split(new[] { '/' }, 2);
				GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
				Transform t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				if (t == null) throw new FormatException(path + ": no object " + text);
				if (type == typeof(GameObject)) return t.gameObject;
				return t.gameObject.GetComponent(type);
			}
			if (text == "null") return null;
			throw new FormatException(path + ": cannot read '" + text + "' as " + type.Name);
		}
	}
}
