// Not Unity API: the one part of Unity's physics step kept here: a non-kinematic Rigidbody moves by its velocity each fixed step (no gravity, no collisions).
namespace UnityEngine
{
	public static partial class Engine
	{
		static void Integrate()
		{
			float dt = Time.fixedDeltaTime;
			foreach (GameObject go in sObjects.ToArray())
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic) continue;
				Vector3 step = body.velocity * dt;
				RigidbodyConstraints c = body.constraints;
				if ((c & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0f;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0f;
				if ((c & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0f;
				go.transform.position += step;
			}
		}
	}
}
