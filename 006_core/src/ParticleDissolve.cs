/*
 * Drives the material's _Threshold float from the age of the first particle returned, and only
 * while the renderer is visible.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleDissolve : InSightBehaviour
{
	ParticleSystem.Particle[] particles;
	Material mMaterial;
	ParticleSystem ptSystem;
	void Awake()
	{
		ptSystem = GetComponent<ParticleSystem>();
		
		particles = new ParticleSystem.Particle[ptSystem.maxParticles];
		mMaterial = GetComponent<Renderer>().material;
	}
	
	void LateUpdate() 
	{
		if(Visible)
		{
			SynchronizationDissolve();
		}
	}
	
	void SynchronizationDissolve()
	{
		if(mMaterial!=null && ptSystem != null)
		{
			int count = ptSystem.GetParticles(particles);
			if(count > 0 && Math.Abs(particles[0].startLifetime) > 0.01) {
				// Example: 0.5 s left of a 2 s lifetime gives 1.2 - 0.25 = 0.95; the value runs
				// from 0.2 at birth to 1.2 at death.
				float ds = 1.2f- particles[0].lifetime/particles[0].startLifetime;
				mMaterial.SetFloat("_Threshold",ds);
			}
		}
	}
}
