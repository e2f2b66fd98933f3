// Stand-in for the engine's physics step: bodies move by their velocity, spring joints pull, and overlapping
// colliders get OnTrigger*/OnCollision* Enter/Stay/Exit messages (plain axis-aligned bounds, no forces).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		sealed class Contact
		{
			public Collider a, b;
			public Rigidbody ra, rb;
			public bool trigger;
			public Vector3 point, normal;
		}
		struct Shape { public Collider c; public Rigidbody rb; public Vector3 min, max; }

		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		static partial void SceneCleared() { contacts.Clear(); }

		static partial void PhysicsStep(float dt)
		{
			var live = Objects.FindAll(g => g.activeInHierarchy);
			var joints = new List<SpringJoint>();
			foreach (var go in live)
				foreach (var c in go.components)
				{
					if (c.destroyed) continue;
					if (c is Rigidbody body) body.Step(dt);
					else if (c is SpringJoint j) joints.Add(j);
				}
			foreach (var j in joints) j.Step();

			var shapes = new List<Shape>();
			foreach (var go in live)
				foreach (var c in go.components)
					if (c is Collider col && col.enabled && !col.destroyed)
					{
						var s = new Shape { c = col, rb = col.attachedRigidbody };
						col.WorldBounds(out s.min, out s.max);
						shapes.Add(s);
					}
			shapes.Sort((p, q) => p.min.x.CompareTo(q.min.x));

			var now = new Dictionary<long, Contact>();
			for (int i = 0; i < shapes.Count; i++)
			{
				Shape a = shapes[i];
				for (int k = i + 1; k < shapes.Count && shapes[k].min.x <= a.max.x; k++)
				{
					Shape b = shapes[k];
					if (a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
					if (a.c.gameObject == b.c.gameObject || (a.rb != null && a.rb == b.rb)) continue;
					bool trigger = a.c.isTrigger || b.c.isTrigger;
					if (!trigger && a.rb == null && b.rb == null) continue;
					Shape p = a, q = b;
					if (p.c.GetInstanceID() > q.c.GetInstanceID()) { p = b; q = a; }
					now[((long)p.c.GetInstanceID() << 32) | (uint)q.c.GetInstanceID()] = MakeContact(p, q, trigger);
				}
			}

			var events = new List<KeyValuePair<Contact, string>>();
			foreach (var kv in now) events.Add(new KeyValuePair<Contact, string>(kv.Value, contacts.ContainsKey(kv.Key) ? "Stay" : "Enter"));
			// A pair that ends because a collider was destroyed, disabled or deactivated ends silently, as in the engine.
			foreach (var kv in contacts)
				if (!now.ContainsKey(kv.Key) && InWorld(kv.Value.a) && InWorld(kv.Value.b))
					events.Add(new KeyValuePair<Contact, string>(kv.Value, "Exit"));
			contacts = now;
			// A message sent earlier in this step may have put a side away; a pair with a side no longer in the world is not sent, as for Exit.
			foreach (var e in events) if (InWorld(e.Key.a) && InWorld(e.Key.b)) Dispatch(e.Key, e.Value);
		}

		static Contact MakeContact(Shape a, Shape b, bool trigger)
		{
			var k = new Contact { a = a.c, b = b.c, ra = a.rb, rb = b.rb, trigger = trigger };
			if (trigger) return k;
			Vector3 lo = new Vector3(Mathf.Max(a.min.x, b.min.x), Mathf.Max(a.min.y, b.min.y), Mathf.Max(a.min.z, b.min.z));
			Vector3 hi = new Vector3(Mathf.Min(a.max.x, b.max.x), Mathf.Min(a.max.y, b.max.y), Mathf.Min(a.max.z, b.max.z));
			k.point = (lo + hi) * 0.5f;
			// Normal (as seen by a): along the axis of least penetration, pointing from b towards a.
			Vector3 depth = hi - lo, d = (a.min + a.max) - (b.min + b.max);
			int axis = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
			var n = Vector3.zero;
			n[axis] = d[axis] >= 0 ? 1f : -1f;
			k.normal = n;
			return k;
		}

		static bool InWorld(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		static void Dispatch(Contact k, string phase)
		{
			Deliver(k.a, k.ra, k.b, k.rb, k, phase, k.normal);
			Deliver(k.b, k.rb, k.a, k.ra, k, phase, -k.normal);
		}

		static void Deliver(Collider self, Rigidbody selfBody, Collider other, Rigidbody otherBody, Contact k, string phase, Vector3 normal)
		{
			if (self == null || other == null) return;
			string msg = (k.trigger ? "OnTrigger" : "OnCollision") + phase;
			object arg = other;
			if (!k.trigger)
			{
				var cp = phase == "Exit" ? new ContactPoint[0] : new[] { new ContactPoint { _point = k.point, _normal = normal } };
				arg = new Collision { gameObject = otherBody != null ? otherBody.gameObject : other.gameObject, contacts = cp };
			}
			if (self.gameObject.activeInHierarchy) SendToBehaviours(self.gameObject, msg, arg);
			// The engine also tells the rigidbody's object when the collider sits on a child of it.
			if (selfBody != null && selfBody.gameObject != self.gameObject && selfBody.gameObject.activeInHierarchy)
				SendToBehaviours(selfBody.gameObject, msg, arg);
		}
	}
}
