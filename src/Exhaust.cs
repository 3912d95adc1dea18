/*
 * Ramps the particle emission rate of this object's ParticleSystem up or down by a fixed rate per
 * second, kept between a minimum and a maximum.
 */
using UnityEngine;

public class Exhaust : MonoBehaviour 
{
	public float minimumEmissionRate;
	public float maximumEmissionRate;
	public float emissionGainRate;
	public float emissionLossRate;

	private ParticleSystem particles;

	private void Start()
	{
		particles = GetComponent<ParticleSystem>();
		particles.Play();
	}

	/// <summary>
	/// Called from the bike's FixedUpdate path, so Time.deltaTime is the fixed step; e.g. rate 10,
	/// gain 20 and step 0.02 give 10.4.
	/// </summary>
	public void UpdateParticles(bool isMovingForward)
	{
		if(isMovingForward == true)
		{
			ParticleSystem.EmissionModule emission = particles.emission;
			float calculatedEmissionRate = emission.rate.constantMax + emissionGainRate * Time.deltaTime;
			float clampedEmissionRate = Mathf.Clamp(calculatedEmissionRate, minimumEmissionRate, maximumEmissionRate);
			// Assigning through the EmissionModule changes the particle system itself.
			emission.rate = new ParticleSystem.MinMaxCurve(clampedEmissionRate);
		}
		else
		{
			ParticleSystem.EmissionModule emission = particles.emission;
			float calculatedEmissionRate = emission.rate.constantMax - emissionLossRate * Time.deltaTime;
			float clampedEmissionRate = Mathf.Clamp(calculatedEmissionRate, minimumEmissionRate, maximumEmissionRate);
			emission.rate = new ParticleSystem.MinMaxCurve(clampedEmissionRate);
		}
	}
}
