// Stand-in for Unity's ray casts against colliders (Unity is not rebuilt here): the nearest enabled, live collider whose bounds the ray enters.
namespace UnityEngine
{
	public static partial class Physics
	{
		static bool Cast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float best = distance;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				float d;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !Enter(ray, c.bounds, out d) || d > best) continue;
				best = d;
				hitInfo = new RaycastHit { collider = c, distance = d };
			}
			return hitInfo.collider != null;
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
