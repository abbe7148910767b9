// Stand-in for Unity's physics queries (Unity is not rebuilt here): rays, sweeps and spheres against the enabled, live solid colliders' boxes.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<(Collider, Collider)> sIgnored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider collider1, Collider collider2) { sIgnored.Add((collider1, collider2)); sIgnored.Add((collider2, collider1)); }
		/// <summary>
		/// A collider on a layer named IgnoreCollision is ignored against every other collider
		/// here; Unity gives layer names no such meaning.
		/// </summary>
		internal static bool Ignored(Collider a, Collider b) { return sIgnored.Contains((a, b)) || a.gameObject.layer == LayerMask.NameToLayer("IgnoreCollision") || b.gameObject.layer == LayerMask.NameToLayer("IgnoreCollision"); }
		internal static void ResetForHost() { sIgnored.Clear(); }

		static List<Collider> Solids(int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled && !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0 && Engine.HasVolume(c)) found.Add(c);
			}
			return found;
		}

		static List<RaycastHit> Hits(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Solids(layerMask))
			{
				float d;
				if (Enter(ray, c.bounds, out d) && d <= distance) hits.Add(new RaycastHit { collider = c, distance = d });
			}
			return hits;
		}

		static bool Cast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			foreach (RaycastHit h in Hits(ray, distance, layerMask))
				if (hitInfo.collider == null || h.distance < hitInfo.distance) hitInfo = h;
			return hitInfo.collider != null;
		}

		/// <summary>The solid colliders that the body's boxes meet when moved that far (not those they already sink into), as Rigidbody.SweepTestAll.</summary>
		internal static RaycastHit[] Sweep(Rigidbody body, Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			List<Collider> others = Solids(~0).FindAll(c => Engine.Body(c) != body);
			foreach (Collider own in body.GetComponentsInChildren<Collider>())
			{
				if (!own.enabled || own.isTrigger || Engine.Body(own) != body) continue;
				Bounds b = new Bounds(own.bounds.center, own.bounds.size - Vector3.one * 2f * Engine.Skin); // a touching box is met only when moved towards
				foreach (Collider c in others)
				{
					float d;
					Bounds cb = c.bounds;
					Vector3 o = Engine.Overlap(b, cb);
					if (Ignored(own, c) || (o.x > 0f && o.y > 0f && o.z > 0f)) continue;
					if (Enter(new Ray(b.center, direction), new Bounds(cb.center, cb.size + b.size), out d) && d <= distance) hits.Add(new RaycastHit { collider = c, distance = d });
				}
			}
			return hits.ToArray();
		}

		// Slab test: the distance along the ray at which it enters the box (0 when it starts inside).
		static bool Enter(Ray ray, Bounds b, out float d)
		{
			float near = 0f, far = float.MaxValue;
			Vector3 ro = ray.origin, rd = ray.direction, bmin = b.min, bmax = b.max;
			float[] o = { ro.x, ro.y, ro.z }, dir = { rd.x, rd.y, rd.z }, min = { bmin.x, bmin.y, bmin.z }, max = { bmax.x, bmax.y, bmax.z };
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(dir[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i]) { d = 0f; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / dir[i], t2 = (max[i] - o[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				near = System.Math.Max(near, t1);
				far = System.Math.Min(far, t2);
				if (near > far) { d = 0f; return false; }
			}
			d = near;
			return true;
		}
	}
}
