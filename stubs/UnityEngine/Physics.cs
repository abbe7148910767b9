// Stand-in for Unity's physics types: Physics, LayerMask, Ray, RaycastHit, Bounds, Plane, Rigidbody, the colliders, Collision and ContactPoint (Unity is not rebuilt here; the plain physics step is in Engine.physics.cs).
using System;

namespace UnityEngine
{
	public static partial class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit hit; return Cast(new Ray(origin, direction), out hit, distance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Cast(ray, out hitInfo, distance, ~(1 << 2)); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(ray, out hitInfo, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return Hits(ray, distance, ~(1 << 2)).ToArray(); }

		// True when a solid collider's box comes within radius of the position.
		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			// Unity tests the collider's real shape. Near the corners of a sphere's or a rotated
			// box's bounds, this stub can report a hit that Unity would not.
			foreach (Collider c in Solids(layerMask))
			{
				Bounds b = c.bounds;
				Vector3 a = b.min, z = b.max;
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, a.x, z.x), Mathf.Clamp(position.y, a.y, z.y), Mathf.Clamp(position.z, a.z, z.z));
				if ((nearest - position).sqrMagnitude <= radius * radius) return true;
			}
			return false;
		}
	}

	public partial struct LayerMask
	{
		// The project's layer settings are not here: Unity's built-in layers, then the layer names the scripts use, from slot 8 on
		// ("Player" in slot 11, where Booster and BoosterConstant look for it).
		static readonly string[] sLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null,
			"BoesTrigger", "Booster", "BulletPhase", "Player", "Enemy", "EnemyFollow", "EnemyProjectile", "IgnoreCollision",
			"Lethal Bits", "EZGUIText", "PlayerProjectile", "ProjectileIgnore", "Ragdoll", "Z-Tower 1" };

		public int value { get; set; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(sLayers, layerName); }

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
	}

	public partial struct Ray
	{
		Vector3 mDirection;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; mDirection = direction.normalized; }

		public Vector3 origin { get; set; }
		public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }
	}

	public partial struct RaycastHit
	{
		public Collider collider { get; set; }
		public float distance { get; set; }
	}

	public partial struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}
	}

	public partial struct Plane
	{
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }

		public Vector3 normal { get; set; }
		public float distance { get; set; }

		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) { this = new Plane(inNormal, inPoint); }
		public float GetDistanceToPoint(Vector3 inPt) { return Vector3.Dot(normal, inPt) + distance; }
		public bool GetSide(Vector3 inPt) { return GetDistanceToPoint(inPt) > 0f; }
	}

	public partial class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		// The force changes the velocity as one fixed step of Unity's would.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force) velocity += force / mass * Time.fixedDeltaTime;
			else if (mode == ForceMode.Acceleration) velocity += force * Time.fixedDeltaTime;
			else if (mode == ForceMode.Impulse) velocity += force / mass;
			else velocity += force;
		}

		/// <summary>
		/// Torque is divided by mass here, where Unity uses the inertia tensor. The physics step
		/// never turns the body by angularVelocity, so this only changes the stored value.
		/// </summary>
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque / mass * Time.fixedDeltaTime; }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = position - explosionPosition;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 1e-5f ? d / dist : Vector3.up) * explosionForce * falloff, ForceMode.Force);
		}

		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { }
		public RaycastHit[] SweepTestAll(Vector3 direction, float distance) { return Physics.Sweep(this, direction, distance); }
	}

	public partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>
		/// This is a zero-size box at the object's position, and it is all MeshCollider gets here.
		/// The physics step skips colliders with no volume, so mesh colliders meet nothing, while
		/// Unity's take their bounds from the mesh.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// World box around a local box, as Unity's collider bounds.
		protected Bounds WorldBounds(Vector3 localCenter, Vector3 localSize)
		{
			Transform t = transform;
			Vector3 e = Vector3.Scale(localSize * 0.5f, t.lossyScale);
			Vector3 ax = t.rotation * new Vector3(e.x, 0f, 0f), ay = t.rotation * new Vector3(0f, e.y, 0f), az = t.rotation * new Vector3(0f, 0f, e.z);
			Vector3 w = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(t.TransformPoint(localCenter), w * 2f);
		}
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return WorldBounds(center, size); } }
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2f); } }
	}

	public partial class MeshCollider : Collider { }

	public partial struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	// Delivered by the physics step (Engine.physics.cs).
	public partial class Collision
	{
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
	}
}
