// Stand-in for the Unity engine: Object (null after Destroy, Find, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		static int nextId;
		int id = ++nextId;
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object ? this == (Object)o : o == null && destroyed;
		public override int GetHashCode() => id;

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Destroy acts at once, so == null turns true immediately after the call; Unity postpones
		/// destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null) go.DestroyAll();
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component) ((Component)obj).DestroyComponent();
			else obj.destroyed = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object {
			Object[] a = FindObjectsOfType(typeof(T));
			T[] r = new T[a.Length];
			Array.Copy(a, r, a.Length);
			return r;
		}
		public static Object FindObjectOfType(Type type) {
			Object[] a = FindObjectsOfType(type);
			return a.Length > 0 ? a[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);
		internal static Object[] FindObjectsOfType(Type type, bool inactive) {
			List<Object> r = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.destroyed || !inactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (Component c in go.comps) if (type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}

		public static Object Instantiate(Object original) => Clone(original);
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static Object Clone(Object original) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) {
				// A plain Object is copied shallowly, so arrays, lists and class instances stay
				// shared with the original, whereas Unity copies its serialized data.
				Object o = (Object)original.MemberwiseClone();
				o.id = ++nextId;
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Shell(src, map);
			root.name = src.name + "(Clone)";
			root._active = false;
			foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map)) {
				if (!(p.Key is Component) || p.Key is Transform) continue;
				// Every instance field is copied, private unmarked ones and value types included,
				// where Unity copies only serialized fields; fields holding a class that is not
				// [Serializable], or is from a System namespace, keep the value the new instance
				// was built with.
				for (Type t = p.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = Copy(f.GetValue(p.Key), map);
						if (v != map) f.SetValue(p.Value, v);
					}
			}
			Transform rt = root.transform, st = src.transform;
			rt.position = st.position;
			rt.rotation = st.rotation;
			root._active = src._active;
			if (root.activeInHierarchy) root.ActiveChanged(true);
			return (Object)map[original];
		}

		static GameObject Shell(GameObject src, Dictionary<object, object> map) {
			GameObject go = new GameObject(src.name);
			go._active = src._active;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.comps) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				if (n is Behaviour) ((Behaviour)n)._enabled = ((Behaviour)c)._enabled;
				go.comps.Add(n);
				map[c] = n;
			}
			for (int i = 0; i < st.childCount; i++) {
				GameObject ch = Shell(st.GetChild(i).gameObject, map);
				ch._active = false;
				ch.transform.SetParent(t, false);
				ch._active = st.GetChild(i).gameObject._active;
			}
			return go;
		}

		static object Item(object v, Dictionary<object, object> map) { object c = Copy(v, map); return c == map ? v : c; }
		static object Copy(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Object) return v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				for (int i = 0; i < a.Length; i++) a.SetValue(Item(a.GetValue(i), map), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (object e in (IList)v) l.Add(Item(e, map));
				return l;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System")) return map;
			object n = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = n;
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(n, Item(f.GetValue(v), map));
			return n;
		}
	}
}
