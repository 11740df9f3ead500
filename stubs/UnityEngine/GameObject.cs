// Stand-in for the Unity engine: GameObject (activation, components, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool _active = true;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			tag = "Untagged";
			_transform = new Transform();
			_transform.go = this;
			comps.Add(_transform);
			Engine.objects.Add(this);
		}
		public Transform transform => _transform;
		public GameObject gameObject => this;
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in its
		/// tag manager.
		/// </summary>
		public string tag { get; set; }
		public bool activeSelf => _active;
		public bool activeInHierarchy {
			get { return _active && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (_active == value || destroyed) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) ActiveChanged(!was);
		}

		internal void ActiveChanged(bool now) {
			foreach (Component c in comps.ToArray()) {
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (activeInHierarchy != now) return;
				if (now) mb.Activate();
				else mb.Deactivate();
			}
			foreach (Transform ch in _transform.children.ToArray())
				if (ch.gameObject._active && ch.parent == _transform) ch.gameObject.ActiveChanged(now);
		}

		/// <summary>
		/// Destruction happens at once, children first, and the object leaves Engine.objects; Unity
		/// defers Destroy to the end of the frame.
		/// </summary>
		internal void DestroyAll() {
			if (destroyed) return;
			if (activeInHierarchy) {
				_active = false;
				ActiveChanged(false);
			}
			foreach (Transform ch in _transform.children.ToArray()) ch.gameObject.DestroyAll();
			foreach (Component c in comps.ToArray()) if (!(c is Transform)) c.DestroyComponent();
			_transform.SetParent(null, false);
			destroyed = true;
			_transform.destroyed = true;
			Engine.objects.Remove(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) {
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) {
			foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component[] GetComponents(Type type) {
			List<Component> r = new List<Component>();
			foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) r.Add(c);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive) {
			Component[] a = GetComponentsInChildren(type, includeInactive);
			return a.Length > 0 ? a[0] : null;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			List<Component> r = new List<Component>();
			Collect(type, includeInactive, r);
			return r.ToArray();
		}
		void Collect(Type type, bool inactive, List<Component> r) {
			if (inactive || activeInHierarchy) r.AddRange(GetComponents(type));
			foreach (Transform ch in _transform.children) ch.gameObject.Collect(type, inactive, r);
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type type) {
			for (Transform t = _transform; t != null; t = t.parent) {
				Component c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(type) : null;
				if (c != null) return c;
			}
			return null;
		}
		static T[] Cast<T>(Component[] a) => Array.ConvertAll(a, c => (T)(object)c);

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		/// <summary>
		/// The options argument is ignored, so a message nobody handles passes silently, where
		/// Unity logs an error under RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!activeInHierarchy) return;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, methodName, value, true);
		}
		// A name with '/' is a path: the last part is the object, the ones before its parents.
		public static GameObject Find(string name) {
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.objects) {
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
				if (i < 0) return go;
			}
			return null;
		}
	}
}
