using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A particle effect shown on the UI (selection glows, result bursts...): a ParticleController that
/// the screens create as a child of a sprite, fit to the sprite's size and release with the screen.
/// </summary>
public class UIParticleController : ParticleController
{
	/// <summary>
	/// The size, in UI pixels, that the effect is made for; SetResize scales from it.
	/// </summary>
	public float _defaultSize = 100f;

	protected Dictionary<ParticleSystem, float> _defaultStartSizes;

	/// <summary>
	/// Scales the start size of every particle system so the effect covers size pixels instead of
	/// _defaultSize. Sizes are always taken from the first ones, so calls do not add up.
	/// </summary>
	public void SetResize(float size)
	{
		if (_ParticleSystems == null || _defaultSize <= 0f)
			return;

		if (_defaultStartSizes == null)
		{
			_defaultStartSizes = new Dictionary<ParticleSystem, float>();
			for (int i = 0; i < _ParticleSystems.Count; i++)
			{
				if (_ParticleSystems[i] != null)
					_defaultStartSizes[_ParticleSystems[i]] = _ParticleSystems[i].startSize;
			}
		}

		float ratio = size / _defaultSize;
		foreach (KeyValuePair<ParticleSystem, float> pair in _defaultStartSizes)
		{
			if (pair.Key != null)
				pair.Key.startSize = pair.Value * ratio;
		}
	}

	/// <summary>
	/// Stops the effect and destroys its object; the caller drops its reference afterwards.
	/// </summary>
	public void Release()
	{
		if (_ParentParticleSystems != null)
			Stop();
		Destroy(gameObject);
	}
}
