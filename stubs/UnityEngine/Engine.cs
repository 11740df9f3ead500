// Stand-in for the Unity engine: the frame loop (Engine, the host's entry), Time, Debug, Application, Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		internal class Timer { public MonoBehaviour owner; public string method; public float at, repeat; public Action action; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Timer> timers = new List<Timer>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		public static bool throwExceptions;

		public static void Step(float seconds) {
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			foreach (MonoBehaviour mb in Live(false))
				if (!mb.started && Live(mb)) {
					mb.started = true;
					Call(mb, "Start", null, true);
				}
			Each("FixedUpdate");
			Each("Update");
			foreach (Timer t in timers.ToArray()) {
				if (t.at > Time.time || !timers.Contains(t)) continue;
				if (t.repeat > 0f) t.at += t.repeat; else timers.Remove(t);
				if (t.action != null) t.action();
				else Call(t.owner, t.method, null, true);
			}
			foreach (Coroutine c in routines.ToArray()) if (!c.done && Ready(c)) Advance(c);
			routines.RemoveAll(c => c.done);
			Each("LateUpdate");
		}

		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go.transform.root.gameObject);
			objects.Clear();
			routines.Clear();
			timers.Clear();
			Time.time = Time.deltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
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

		internal static void AddTimer(MonoBehaviour owner, string method, float at, float repeat, Action action) =>
			timers.Add(new Timer { owner = owner, method = method, at = at, repeat = repeat, action = action });

		static bool Ready(Coroutine c) {
			if (c.owner.destroyed) return false;
			if (c.wait is WaitForSeconds) return Time.time >= c.resumeAt;
			if (c.wait is Coroutine w) return w.done;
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
			if (throwExceptions) ExceptionDispatchInfo.Capture(e).Throw();
			Console.Error.WriteLine(e);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public static class Debug {
		static bool on = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
		static void Write(string kind, object m) { if (on) Console.Error.WriteLine(kind + m); }
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogException(Exception exception) => Write("", exception);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void Assert(bool condition) { if (!condition) Write("Assertion failed", ""); }
		public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: ", message); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application {
		static string persistent = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string persistentDataPath { get { Directory.CreateDirectory(persistent); return persistent; } set { persistent = value; } }
		public static string temporaryCachePath => Path.GetTempPath();
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isEditor => false;
		public static readonly List<string> openedURLs = new List<string>();
		public static void OpenURL(string url) => openedURLs.Add(url);
		public static bool quitRequested { get; private set; }
		public static void Quit() { quitRequested = true; }
	}

	public static class Screen {
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
	}
}
