// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (lifecycle, coroutines).
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

		/// <summary>
		/// Removal here is immediate, so the component vanishes from GetComponent at once; Unity's
		/// Destroy waits until the end of the current frame.
		/// </summary>
		internal virtual void DestroyComponent() {
			destroyed = true;
			go.comps.Remove(this);
		}
	}

	public class Behaviour : Component {
		internal bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && go != null && go.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal void Activate() {
			if (!awoken) {
				awoken = true;
				Engine.Call(this, "Awake");
			}
			if (_enabled && !destroyed && go.activeInHierarchy) Engine.Call(this, "OnEnable");
		}
		internal void Deactivate() {
			if (awoken && _enabled) Engine.Call(this, "OnDisable");
			StopAllCoroutines();
		}
		internal override void DestroyComponent() {
			if (awoken && _enabled && go.activeInHierarchy) Engine.Call(this, "OnDisable");
			StopAllCoroutines();
			if (awoken) Engine.Call(this, "OnDestroy");
			base.DestroyComponent();
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) return null;
			if (destroyed || !go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = this;
			co.stack.Push(routine);
			Engine.routines.Add(co);
			Engine.Advance(co);
			return co;
		}
		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator e = Engine.Call(this, methodName, value, false) as IEnumerator;
			if (e == null) return null;
			return StartCoroutine(e);
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in Engine.routines) if (c.owner == this) c.done = true;
		}

	}
}
