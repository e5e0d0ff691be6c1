/*
 * On Awake, multiplies the start size of every ParticleSystem below this object, inactive ones
 * included, by ratio once; ratio 2 turns a 0.5 start size into 1.
 */
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
	ParticleSystem[] _particles;
	public float ratio = 1.0f;
	
	void Awake()
	{
		SetParticles();
		
		SetResize();
	}
	
	void SetParticles()
	{
		_particles = transform.GetComponentsInChildren<ParticleSystem>(true);
	}
	
	void SetResize()
	{
		if (_particles == null)
		{
			Debug.LogError("_particles is null");
			return;
		}
		
		for (int i = 0; i < _particles.Length; i++)
		{
			if (_particles[i] == null)
				continue;
			_particles[i].startSize *= ratio;
		}
	}
}
