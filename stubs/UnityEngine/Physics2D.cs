// Stand-in for Unity's UnityEngine 2D physics: colliders are axis-aligned boxes, bodies are integrated without collisions, trigger messages are sent.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public static class Physics2D {
		static readonly Vector2 defaultGravity = new Vector2(0f, -9.81f);
		public static Vector2 gravity = defaultGravity;

		const int ignoreRaycastLayer = 2;
		static HashSet<Pair> touching = new HashSet<Pair>();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) {
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		// Every box the ray crosses within distance, nearest first; a ray starting inside a box hits it at distance 0.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) {
			float len = direction.magnitude;
			Vector2 d = len > 0f ? direction / len : Vector2.zero;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in query(layerMask)) {
				Box b = c.box();
				float enter = 0f, exit = distance;
				if (slab(origin.x, d.x, b.x0, b.x1, ref enter, ref exit) && slab(origin.y, d.y, b.y0, b.y1, ref enter, ref exit))
					hits.Add(new RaycastHit2D(c, origin + d * enter, enter));
			}
			hits.Sort((h1, h2) => h1.distance.CompareTo(h2.distance));
			return hits.ToArray();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) {
			Collider2D[] all = OverlapPointAll(point, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1) {
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in query(layerMask)) {
				Box b = c.box();
				if (point.x >= b.x0 && point.x <= b.x1 && point.y >= b.y0 && point.y <= b.y1) found.Add(c);
			}
			return found.ToArray();
		}

		// Narrows [enter, exit] to the part of the ray inside one axis' slab; false when nothing is left.
		static bool slab(float o, float d, float min, float max, ref float enter, ref float exit) {
			if (d == 0f) return o >= min && o <= max;
			float t0 = (min - o) / d, t1 = (max - o) / d;
			if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
			if (t0 > enter) enter = t0;
			if (t1 < exit) exit = t1;
			return enter <= exit;
		}

		static List<Collider2D> query(int layerMask) {
			List<Collider2D> result = new List<Collider2D>();
			foreach (Collider2D c in liveColliders()) {
				int layer = c.gameObject.layer;
				// Layer 2 is left out whatever the mask, so an explicit -1 still skips it in this
				// stub; in Unity only the default mask leaves out Ignore Raycast, and -1 includes
				// it.
				if (layer != ignoreRaycastLayer && (layerMask & (1 << layer)) != 0) result.Add(c);
			}
			return result;
		}

		// Enabled colliders on active objects.
		static List<Collider2D> liveColliders() {
			List<Collider2D> result = new List<Collider2D>();
			foreach (GameObject go in GameObject.all) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					Collider2D col = c as Collider2D;
					if (!ReferenceEquals(col, null) && col.enabled) result.Add(col);
				}
			}
			return result;
		}

		internal static void Step(float dt) {
			foreach (GameObject go in GameObject.all) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					Rigidbody2D rb = c as Rigidbody2D;
					if (!ReferenceEquals(rb, null)) rb.step(dt);
				}
			}

			List<Collider2D> cols = liveColliders();
			int n = cols.Count;
			Box[] boxes = new Box[n];
			Rigidbody2D[] bodies = new Rigidbody2D[n];
			for (int i = 0; i < n; i++) {
				boxes[i] = cols[i].box();
				bodies[i] = cols[i].attachedRigidbody;
			}

			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
					if (bodies[i] == null && bodies[j] == null) continue;
					if (ReferenceEquals(bodies[i], bodies[j])) continue;
					if (boxes[i].overlaps(boxes[j])) now.Add(new Pair(cols[i], cols[j]));
				}
			}

			// A pair that ended because one side was destroyed, disabled or deactivated gets no exit message.
			HashSet<Collider2D> live = new HashSet<Collider2D>(cols, ReferenceEqualityComparer.Instance);
			List<Pair> exits = new List<Pair>();
			foreach (Pair p in touching)
				if (!now.Contains(p) && live.Contains(p.a) && live.Contains(p.b)) exits.Add(p);
			HashSet<Pair> before = touching;
			touching = now;

			foreach (Pair p in now) send(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (Pair p in exits) send(p, "OnTriggerExit2D");
		}

		static void send(Pair p, string message) {
			p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
			p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
		}

		internal static void ResetState() {
			gravity = defaultGravity;
			touching = new HashSet<Pair>();
		}

		internal struct Box {
			public float x0, y0, x1, y1;

			public bool overlaps(Box o) {
				return x0 < o.x1 && o.x0 < x1 && y0 < o.y1 && o.y0 < y1;
			}
		}

		// Two colliders in either order, compared by reference.
		struct Pair : IEquatable<Pair> {
			public readonly Collider2D a, b;

			public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }

			public bool Equals(Pair o) {
				return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			}

			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }

			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float mass = 1f;
		public float gravityScale = 1f;
		public float drag;
		Vector2 force;

		public void AddForce(Vector2 force) {
			this.force = this.force + force;
		}

		internal void step(float dt) {
			// A kinematic body does not move here even with a velocity; in Unity it still moves by
			// its velocity, and only forces and gravity leave it alone.
			if (!isKinematic) {
				velocity = velocity + (Physics2D.gravity * gravityScale + force / mass) * dt;
				velocity = velocity * (1f / (1f + drag * dt));
				transform.position = transform.position + (Vector3)(velocity * dt);
				if (angularVelocity != 0f) {
					Vector3 e = transform.eulerAngles;
					transform.eulerAngles = new Vector3(e.x, e.y, e.z + angularVelocity * dt);
				}
			}
			force = Vector2.zero;
		}
	}

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;

		internal abstract Vector2 localSize { get; }

		public Bounds bounds {
			get {
				Physics2D.Box b = box();
				return new Bounds(new Vector3((b.x0 + b.x1) / 2f, (b.y0 + b.y1) / 2f, transform.position.z), new Vector3(b.x1 - b.x0, b.y1 - b.y0, 0f));
			}
		}

		// The body this collider moves with: on its own object or the nearest parent's.
		internal Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal Physics2D.Box box() {
			Vector3 p = transform.position;
			Vector3 s = transform.lossyScale;
			Vector2 size = localSize;
			// The box is centred on the transform and ignores rotation, since this stub has no
			// collider offset and no rotated shapes; Unity's BoxCollider2D adds its offset and
			// turns with the transform.
			float hx = Mathf.Abs(size.x * s.x) / 2f, hy = Mathf.Abs(size.y * s.y) / 2f;
			return new Physics2D.Box { x0 = p.x - hx, y0 = p.y - hy, x1 = p.x + hx, y1 = p.y + hy };
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 localSize { get { return size; } }
	}

	// Built by the host side, which calls OnCollisionEnter2D itself.
	public class Collision2D {
		public Vector2 relativeVelocity { get; set; }
	}

	public struct RaycastHit2D {
		public Collider2D collider { get; private set; }
		public Vector2 point { get; private set; }
		public float distance { get; private set; }

		internal RaycastHit2D(Collider2D collider, Vector2 point, float distance) {
			this.collider = collider;
			this.point = point;
			this.distance = distance;
		}

		public static implicit operator bool(RaycastHit2D hit) {
			return hit.collider != null;
		}
	}

	public struct LayerMask {
		/// <summary>
		/// Only Unity's built-in layer names are known, so a layer named in a project's settings
		/// gives -1 here, where Unity gives its index.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		int mask;

		public static implicit operator int(LayerMask m) { return m.mask; }

		public static implicit operator LayerMask(int mask) { return new LayerMask { mask = mask }; }

		// -1 for a name no layer has, as in Unity.
		public static int NameToLayer(string layerName) {
			return Array.IndexOf(names, layerName);
		}
	}
}
