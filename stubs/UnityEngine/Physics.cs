// Stand-in for Unity's physics, trigger contacts only: colliders whose boxes overlap in x and y get OnTriggerEnter, OnTriggerStay and OnTriggerExit.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Step() {
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.comps) if (c is Collider col && col.enabled) all.Add(col);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((Moves(all[i]) || Moves(all[j])) && Overlap(all[i], all[j])) now.Add((all[i], all[j]));
			foreach ((Collider, Collider) p in now) if (!touching.Contains(p)) Send("OnTriggerEnter", p);
			foreach ((Collider, Collider) p in now) Send("OnTriggerStay", p);
			foreach ((Collider, Collider) p in touching) if (!now.Contains(p)) Send("OnTriggerExit", p);
			touching = now;
		}

		static bool Moves(Collider c) => c.gameObject.GetComponentInParent(typeof(Rigidbody)) != null;

		static bool Overlap(Collider a, Collider b) {
			Vector3 ca, sa, cb, sb;
			Box(a, out ca, out sa);
			Box(b, out cb, out sb);
			return Mathf.Abs(ca.x - cb.x) * 2f < sa.x + sb.x && Mathf.Abs(ca.y - cb.y) * 2f < sa.y + sb.y;
		}

		static void Box(Collider c, out Vector3 center, out Vector3 size) {
			BoxCollider box = c as BoxCollider;
			Vector3 scale = c.transform.lossyScale;
			center = c.transform.position + Vector3.Scale(box != null ? box.center : Vector3.zero, scale);
			// Any collider that is not a box is treated as a unit square here, whatever its shape
			// in Unity.
			size = Vector3.Scale(box != null ? box.size : Vector3.one, scale);
			size = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0f);
		}

		// Unity sends trigger messages to disabled behaviours too; a handler returning IEnumerator runs as a coroutine.
		static void Send(string message, (Collider a, Collider b) p) {
			if (!p.a.destroyed) p.a.gameObject.SendMessage(message, p.b);
			if (!p.b.destroyed) p.b.gameObject.SendMessage(message, p.a);
		}
	}
}
