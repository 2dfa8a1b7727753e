using UnityEngine;

namespace Zenmera.PopStars
{
	/// <summary>
	/// Plays or stops every particle system under an object, inactive ones included.
	/// </summary>
	public static class ParticleAnimHelper
	{
		public static void Play(GameObject go)
		{
			foreach (ParticleSystem particle in go.GetComponentsInChildren<ParticleSystem>(true))
			{
				particle.Play();
			}
		}

		public static void Stop(GameObject go)
		{
			foreach (ParticleSystem particle in go.GetComponentsInChildren<ParticleSystem>(true))
			{
				particle.Stop();
			}
		}
	}
}
