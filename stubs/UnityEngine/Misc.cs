// Stand-in for the Unity engine: yield instructions, attributes, ScriptableObject, AnimationCurve and state-only components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal float resumeAt;
		internal bool done;
	}
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public enum SendMessageOptions { RequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Call(o, "Awake");
			Engine.Call(o, "OnEnable");
			return o;
		}
	}

	public struct Keyframe {
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve {
		List<Keyframe> list = new List<Keyframe>();
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys { get => list.ToArray(); set { list = new List<Keyframe>(value); list.Sort((a, b) => a.time.CompareTo(b.time)); } }
		public float Evaluate(float time) {
			int n = list.Count;
			if (n == 0) return 0f;
			if (time <= list[0].time) return list[0].value;
			if (time >= list[n - 1].time) return list[n - 1].value;
			int i = list.FindIndex(k => k.time >= time);
			Keyframe a = list[i - 1], b = list[i];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt + (3f * s2 - 2f * s3) * b.value + (s3 - s2) * b.inTangent * dt;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			float t = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
		}
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public float gravityModifier { get; set; }
		public void Play() => Play(true);
		/// <summary>
		/// Play only raises the isPlaying flag on this system and, with withChildren, on its child
		/// systems; nothing is emitted and the flag stays up until Stop, even where Unity's
		/// non-looping system would finish.
		/// </summary>
		public void Play(bool withChildren) { isPlaying = true; Each(withChildren, p => p.isPlaying = true); }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { isPlaying = false; Each(withChildren, p => p.isPlaying = false); }
		public void Clear() => Clear(true);
		/// <summary>
		/// Clear does nothing here; Unity removes the live particles.
		/// </summary>
		public void Clear(bool withChildren) { }
		void Each(bool withChildren, Action<ParticleSystem> a) {
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
		}
	}
}
