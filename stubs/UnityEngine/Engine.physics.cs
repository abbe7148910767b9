// Not Unity API: Unity's physics step, played plainly (no physics engine): gravity and velocity move each non-kinematic Rigidbody,
// then the enabled colliders' axis-aligned boxes meet: trigger pairs get OnTriggerEnter/Stay/Exit; solid pairs push the
// non-kinematic body out, stop it along that axis and get OnCollisionEnter/Stay/Exit.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal const float Skin = 1e-3f; // boxes this close touch: a body resting on a floor stays in contact
		static readonly Dictionary<(Collider, Collider), bool> sTouching = new Dictionary<(Collider, Collider), bool>(); // pair -> is a trigger pair

		static void Integrate()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in sObjects.ToArray())
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.mComponents)
					if (c is Collider && !c.mDestroyed && ((Collider)c).enabled && HasVolume((Collider)c)) colliders.Add((Collider)c);
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic) continue;
				Vector3 v = body.velocity;
				if (body.useGravity) v += Physics.gravity * dt;
				RigidbodyConstraints c2 = body.constraints;
				if ((c2 & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
				if ((c2 & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
				if ((c2 & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
				body.velocity = v;
				go.transform.position += v * dt;
			}
			Collide(colliders);
		}

		/// <summary>The Rigidbody a collider moves with: on its own object or the nearest parent, as Unity's attachedRigidbody.</summary>
		internal static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody b = t.GetComponent<Rigidbody>();
				if (b != null) return b;
			}
			return null;
		}

		// A collider scaled to nothing (or a flat mesh) meets nothing.
		internal static bool HasVolume(Collider c) { Vector3 s = c.bounds.size; return s.x > 0f && s.y > 0f && s.z > 0f; }

		static bool Dynamic(Rigidbody b) { return b != null && !b.isKinematic; }

		/// <summary>Overlap of two boxes along each axis (negative: the gap).</summary>
		internal static Vector3 Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return new Vector3(System.Math.Min(amax.x, bmax.x) - System.Math.Max(amin.x, bmin.x),
				System.Math.Min(amax.y, bmax.y) - System.Math.Max(amin.y, bmin.y),
				System.Math.Min(amax.z, bmax.z) - System.Math.Max(amin.z, bmin.z));
		}

		static void Collide(List<Collider> all)
		{
			List<(Collider, Collider, bool, Collision, Collision)> events = new List<(Collider, Collider, bool, Collision, Collision)>();
			Rigidbody[] bodies = all.ConvertAll(Body).ToArray();
			for (int i = 0; i < all.Count; i++)
			{
				if (bodies[i] == null) continue;
				for (int j = 0; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (i == j || bodies[j] == bodies[i] || (bodies[j] != null && j < i) || Physics.Ignored(a, b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(bodies[i]) && !Dynamic(bodies[j])) continue;
					Bounds ba = a.bounds, bb = b.bounds;
					Vector3 o = Overlap(ba, bb);
					if (trigger ? o.x <= 0f || o.y <= 0f || o.z <= 0f : o.x < -Skin || o.y < -Skin || o.z < -Skin) continue;
					if (trigger) { events.Add((a, b, true, null, null)); continue; }
					// the axis of least overlap; the normal points from b to a
					Vector3 d = ba.center - bb.center;
					// Contacts are worked out box against box and resolved along a single axis.
					// Unity uses the colliders' real shapes, so spheres and rotated boxes part
					// differently here.
					Vector3 n = o.x <= o.y && o.x <= o.z ? new Vector3(d.x >= 0f ? 1f : -1f, 0f, 0f) : o.y <= o.z ? new Vector3(0f, d.y >= 0f ? 1f : -1f, 0f) : new Vector3(0f, 0f, d.z >= 0f ? 1f : -1f);
					float depth = System.Math.Max(Vector3.Dot(o, Vector3.Scale(n, n)), 0f);
					bool moveA = Dynamic(bodies[i]), moveB = Dynamic(bodies[j]);
					float share = moveA && moveB ? 0.5f : 1f;
					if (moveA) PushOut(bodies[i], n, depth * share);
					if (moveB) PushOut(bodies[j], -n, depth * share);
					Vector3 point = new Vector3(Mid(ba.min.x, ba.max.x, bb.min.x, bb.max.x), Mid(ba.min.y, ba.max.y, bb.min.y, bb.max.y), Mid(ba.min.z, ba.max.z, bb.min.z, bb.max.z));
					events.Add((a, b, false,
						new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, normal = n } } },
						new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, normal = -n } } }));
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (var e in events)
			{
				(Collider a, Collider b, bool trigger, Collision ca, Collision cb) = e;
				bool stay = sTouching.ContainsKey((a, b));
				now.Add((a, b));
				sTouching[(a, b)] = trigger;
				string method = (trigger ? "OnTrigger" : "OnCollision") + (stay ? "Stay" : "Enter");
				Deliver(a, method, trigger ? b : (object)ca);
				Deliver(b, method, trigger ? a : (object)cb);
			}
			foreach (var pair in new List<(Collider, Collider)>(sTouching.Keys))
			{
				if (now.Contains(pair)) continue;
				bool trigger = sTouching[pair];
				sTouching.Remove(pair);
				(Collider a, Collider b) = pair;
				if (!Live(a) || !Live(b)) continue; // a collider that is gone does not part
				Deliver(a, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? b : (object)new Collision { collider = b });
				Deliver(b, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? a : (object)new Collision { collider = a });
			}
		}

		static float Mid(float amin, float amax, float bmin, float bmax) { return (System.Math.Max(amin, bmin) + System.Math.Min(amax, bmax)) * 0.5f; } // the middle of the overlap

		static bool Live(Collider c) { return !c.mDestroyed && c.enabled && c.gameObject.activeInHierarchy; }

		static void PushOut(Rigidbody body, Vector3 n, float depth)
		{
			body.transform.position += n * depth;
			Vector3 v = body.velocity;
			// Only the speed into the surface is removed: nothing bounces and there is no
			// friction, whereas Unity applies the colliders' physic materials.
			if (Vector3.Dot(v, n) < 0f) body.velocity = v - n * Vector3.Dot(v, n);
		}

		// To the collider's object and to its Rigidbody's object where the collider sits on a child, as Unity sends them.
		static void Deliver(Collider c, string method, object arg)
		{
			if (!c.gameObject.activeInHierarchy) return;
			Message(c.gameObject, method, arg);
			Rigidbody body = Body(c);
			if (body != null && body.gameObject != c.gameObject && body.gameObject.activeInHierarchy) Message(body.gameObject, method, arg);
		}
	}
}
