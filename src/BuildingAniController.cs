/*
 * Plays named animation clips on individually addressed building parts. Initialize gathers every
 * Animation component beneath this object, including inactive ones, into a map keyed by the part's
 * transform name. The Play overloads then resolve a clip by joining part name and clip suffix. The
 * query and Stop methods look parts up in the same map.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingAniController : AnimationControllerBase 
{
	/// <summary>
	/// Keyed by transform name; when two parts share a name only the first one found is kept.
	/// </summary>
	protected Dictionary<string, Animation> _partsAnimations = new Dictionary<string, Animation>();
	
	public override void Initialize(ObjectBase owner, string clipNamePrefix, string pathPrefix)
	{
		_owner = owner;
		_PathPrefix = pathPrefix;

		// Passing true includes inactive children, so parts that are hidden at setup can still be
		// driven later.
		Animation[] anims = transform.GetComponentsInChildren<Animation>(true);

		foreach (Animation anim in anims)
		{
			if (_partsAnimations.ContainsKey(anim.transform.name))
				continue;

			_partsAnimations.Add(anim.transform.name, anim);
		}
	}

	public void Play(string partsName, string clipName)
	{
		Play(partsName, clipName, 1f, WrapMode.Once);
	}
	
	public void Play(string partsName, string clipName, WrapMode mode)
	{
		Play(partsName, clipName, 1f, mode);
	}

	public void Play(string partsName, string clipName, float aniSpeed)
	{
		Play(partsName, clipName, aniSpeed, WrapMode.Once);
	}

	/// <summary>
	/// A missing part or clip returns silently. Example: part "Door" with clip "_idle" looks up the
	/// clip "Door_idle".
	/// </summary>
	public void Play(string partsName, string clipName, float aniSpeed, WrapMode mode)
	{
		if (!_partsAnimations.ContainsKey(partsName))
			return;

		string fullName = partsName + clipName;

		if (_partsAnimations[partsName].GetClip(fullName) == null)
			return;

		_partsAnimations[partsName][fullName].speed = aniSpeed;
		_partsAnimations[partsName][fullName].wrapMode = mode;

		// Once starts the clip immediately, while any other wrap mode blends into it with
		// CrossFade.
		if (mode == WrapMode.Once)
			_partsAnimations[partsName].Play(fullName);
		else
			_partsAnimations[partsName].CrossFade(fullName);
	}

	public bool IsExsitParts(string partsName)
	{
		if (!_partsAnimations.ContainsKey(partsName))
			return false;

		return true;
	}

	public bool IsPlayingAni(string partsName)
	{
		if (_partsAnimations.ContainsKey(partsName))
			return _partsAnimations[partsName].isPlaying;

		return false;
	}

	/// <summary>
	/// True if at least one registered part is playing.
	/// </summary>
	public bool IsPlayAniAllParts()
	{
		foreach (Animation anim in _partsAnimations.Values)
		{
			if (anim.isPlaying)
				return true;
		}

		return false;
	}

	public void Stop(string partsName)
	{
		if (_partsAnimations.ContainsKey(partsName))
			_partsAnimations[partsName].Stop();
	}

	public List<string> GetAniParts()
	{
		return new List<string>(_partsAnimations.Keys);
	}
}
