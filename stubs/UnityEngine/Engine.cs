// Stand-in for the Unity engine: the frame loop (Engine, the host's entry), Time, Debug, Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Step(float seconds) {
			Time.frameCount++;
			Time.deltaTime = seconds;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour mb in Live(false))
				if (!mb.started && Live(mb)) {
					mb.started = true;
					Call(mb, "Start", null, true);
				}
			// FixedUpdate runs once per Step whatever its length; Unity runs it per fixed
			// timestep, zero or more times a frame.
			Each("FixedUpdate");
			Physics.Step();
			Each("Update");
			foreach (Coroutine c in routines.ToArray()) if (!c.done && Ready(c)) Advance(c);
			routines.RemoveAll(c => c.done);
			Each("LateUpdate");
		}

		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go.transform.root.gameObject);
			objects.Clear();
			routines.Clear();
			Time.time = Time.deltaTime = 0f;
			Time.frameCount = 0;
		}

		static void Each(string message) { foreach (MonoBehaviour mb in Live(true)) if (Live(mb)) Call(mb, message); }
		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb._enabled && mb.go.activeInHierarchy;
		static List<MonoBehaviour> Live(bool startedOnly) {
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.comps)
						if (c is MonoBehaviour mb && mb._enabled && mb.awoken && (mb.started || !startedOnly)) r.Add(mb);
			return r;
		}

		static bool Ready(Coroutine c) {
			if (c.owner.destroyed) return false;
			if (c.wait is WaitForSeconds) return Time.time >= c.resumeAt;
			if (c.wait is Coroutine w) return w.done;
			// WaitForFixedUpdate has no case here and resumes on the next Step; Unity resumes it
			// after the next fixed update.
			return Time.frameCount > c.frame;
		}

		internal static void Advance(Coroutine c) {
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { c.done = true; Report(e); return; }
				if (c.done) return;
				if (!moved) {
					c.stack.Pop();
					c.done = c.stack.Count == 0;
				} else if (top.Current is IEnumerator e) c.stack.Push(e);
				else {
					c.wait = top.Current;
					c.frame = Time.frameCount;
					if (c.wait is WaitForSeconds s) c.resumeAt = Time.time + s.seconds;
					return;
				}
			}
			foreach (Coroutine o in routines.ToArray()) if (o.wait == c && !o.done) Advance(o);
		}

		internal static object Call(Object target, string name) => Call(target, name, null, false);
		internal static object Call(Object target, string name, object arg, bool startEnumerator) {
			MethodInfo m;
			if (!methods.TryGetValue((target.GetType(), name), out m)) {
				for (Type t = target.GetType(); m == null && t != typeof(Object); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				methods[(target.GetType(), name)] = m;
			}
			if (m == null) return null;
			object r = null;
			try { r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			if (startEnumerator && r is IEnumerator en && target is MonoBehaviour mb) mb.StartCoroutine(en);
			return r;
		}

		static void Report(Exception e) {
			Console.Error.WriteLine(e);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug {
		/// <summary>
		/// Output goes to standard error, and only when UNITY_LOG is 1; Unity always logs.
		/// </summary>
		static bool on = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
		static void Write(string kind, object m) { if (on) Console.Error.WriteLine(kind + m); }
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		static string persistent = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string persistentDataPath { get { Directory.CreateDirectory(persistent); return persistent; } set { persistent = value; } }
		/// <summary>
		/// A settable value starting at NotReachable; Unity reports the device's real network
		/// state.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
	}
}
