// Stand-in for Unity's legacy particles (ParticleEmitter, Particle, ParticleAnimator, ParticleRenderer) and ParticleSystem (Unity is not rebuilt here; nothing is simulated or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Particle
	{
		public Vector3 position { get; set; }
		public Vector3 velocity { get; set; }
		public float energy { get; set; }
		public float size { get; set; }
		public Color color { get; set; }
		public float rotation { get; set; }
		public float angularVelocity { get; set; }
	}

	public partial class ParticleEmitter : Component
	{
		sealed class Live { public Particle p; public float born; }
		readonly List<Live> mLive = new List<Live>();

		/// <summary>
		/// This value is only stored. Nothing appears over time here, while Unity's emitter keeps
		/// emitting between minEmission and maxEmission particles per second while this is true.
		/// Only the Emit calls add particles in this stub.
		/// </summary>
		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 rndVelocity { get; set; }

		// Particles do not move here, but they age and die with time.
		public Particle[] particles
		{
			get
			{
				List<Particle> ps = new List<Particle>();
				mLive.RemoveAll(l => l.p.energy - (Time.time - l.born) <= 0f);
				foreach (Live l in mLive) { Particle p = l.p; p.energy -= Time.time - l.born; ps.Add(p); }
				return ps.ToArray();
			}
			set { mLive.Clear(); if (value != null) foreach (Particle p in value) mLive.Add(new Live { p = p, born = Time.time }); }
		}

		public void ClearParticles() { mLive.Clear(); }

		public void Emit()
		{
			int n = Mathf.RoundToInt(Random.Range(minEmission, maxEmission));
			for (int i = 0; i < n; i++)
			{
				Vector3 rv = new Vector3(Random.Range(-rndVelocity.x, rndVelocity.x), Random.Range(-rndVelocity.y, rndVelocity.y), Random.Range(-rndVelocity.z, rndVelocity.z));
				Emit(transform.position, rv, Random.Range(minSize, maxSize), Random.Range(minEnergy, maxEnergy), Color.white);
			}
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { Emit(pos, velocity, size, energy, color, 0f, 0f); }

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
		{
			mLive.Add(new Live { born = Time.time, p = new Particle { position = pos, velocity = velocity, size = size, energy = energy, color = color, rotation = rotation, angularVelocity = angularVelocity } });
		}
	}

	public partial class ParticleAnimator : Component
	{
		public bool autodestruct { get; set; }
		public float damping { get; set; } = 1f;
		public Color[] colorAnimation { get; set; } = { Color.white, Color.white, Color.white, Color.white, Color.white };
	}

	public partial class ParticleRenderer : Renderer { }

	public partial class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
	}
}
