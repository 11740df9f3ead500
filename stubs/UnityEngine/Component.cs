// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (lifecycle, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public bool CompareTag(string tag) => go.tag == tag;

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
		public Component GetComponentInChildren(Type t, bool includeInactive) => go.GetComponentInChildren(t, includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type t) => go.GetComponentsInChildren(t);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) => go.GetComponentsInChildren(t, includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object parameter) => go.BroadcastMessage(methodName, parameter);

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
		public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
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
			CancelInvoke();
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
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator e = Engine.Call(this, methodName, value, false) as IEnumerator;
			if (e == null) return null;
			Coroutine co = StartCoroutine(e);
			if (co != null) co.methodName = methodName;
			return co;
		}
		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in Engine.routines) if (c.owner == this && c.stack.Count > 0 && c.stack.ToArray()[c.stack.Count - 1] == routine) c.done = true;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Engine.routines) if (c.owner == this && c.methodName == methodName) c.done = true;
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in Engine.routines) if (c.owner == this) c.done = true;
		}

		public void Invoke(string methodName, float time) => Engine.AddTimer(this, methodName, Time.time + time, -1f, null);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddTimer(this, methodName, Time.time + time, repeatRate, null);
		public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == this);
		public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);
		public bool IsInvoking() => Engine.timers.Exists(t => t.owner == this);
		public bool IsInvoking(string methodName) => Engine.timers.Exists(t => t.owner == this && t.method == methodName);

	}
}
