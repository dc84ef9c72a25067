// Stand-in for the Unity engine's ParticleSystem: nothing simulates here; it keeps its start colour and the list of
// particles that Emit adds and SetParticles replaces.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		readonly List<Particle> particles = new List<Particle>();

		public struct Particle
		{
			public Vector3 velocity { get; set; }
		}

		public Color startColor { get; set; } = Color.white;

		public int particleCount
		{
			get { return particles.Count; }
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				particles.Add(new Particle());
		}

		public int GetParticles(Particle[] particles)
		{
			int count = Math.Min(particles.Length, this.particles.Count);
			this.particles.CopyTo(0, particles, 0, count);
			return count;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			this.particles.Clear();
			this.particles.AddRange(new ArraySegment<Particle>(particles, 0, Math.Min(size, particles.Length)));
		}

		public void Play() { }

		public void Stop() { }
	}
}
