/*
 * Fades the object's active child renderers in. Init swaps each renderer's material for a dissolve
 * material and saves the original. Update advances the value each frame until it comes within
 * _completeValue of the target. Then it runs the completion action, puts the original materials
 * back and stops.
 */
using UnityEngine;

// 서서히 완전히 나타나기
public class AppearObject : MonoBehaviour {
	protected Renderer[]	_renderers;
	/// <summary>
	/// Original material for each renderer, saved so ReturnColor can put it back.
	/// </summary>
	protected System.Collections.Generic.Dictionary<Renderer, Material>	_materials;
	
	protected float _fromValue;
	protected float _toValue;
	protected float _elapsedTime;

	protected System.Action _action = null;

	protected float _completeValue = 0.1f;
	protected float _appearTime = 1.0f;

	protected float _appearTimeRatio = 1.0f;

	protected bool _selfDestroy = true;

	public bool _IsOn { get; protected set;}

	void Awake()
	{
		_IsOn = false;
	}

	public void SetSelfDestroy(bool destroy)
	{
		_selfDestroy = destroy;
	}

	public void SetCompleteAction(System.Action action)
	{
		_action = action;
	}

	public void Init(float from = 0.0f, float to = 1.0f, float appearTime = 1.0f, float completeValue = 0.1f)
	{
		_materials = new System.Collections.Generic.Dictionary<Renderer, Material>();
		// Inactive children are not collected, so they keep their original material throughout.
		_renderers = this.gameObject.GetComponentsInChildren<Renderer>(false);
		if( null == _renderers) 
		{
			Destroy(this);
			return;
		}
		
		for(int i = 0; i < _renderers.Length; ++i)
		{
			if (null != _renderers[i].material)
				_materials.Add(_renderers[i], _renderers[i].material);
		}
		
		_fromValue = from;
		_toValue = to;

		_appearTime = appearTime;

		// The reciprocal turns elapsed seconds into a 0..1 fraction of the appear time.
		_appearTimeRatio = 1.0f / _appearTime;
		_completeValue = completeValue;

		_elapsedTime = 0.0f;

		Shader shader = Shader.Find("BRARANO/Revive");

		for(int i = 0; i < _renderers.Length; ++i)
		{
			if( null != _renderers[i].material)
			{
				Material mat = new Material(shader);
				Texture2D noiseTex = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(99993) as Texture2D;
				mat.SetTexture("_DissolveTex", noiseTex);
				// A random offset of the noise texture gives each renderer its own dissolve
				// pattern.
				mat.SetTextureOffset("_DissolveTex", new Vector2(Random.Range(1.0f,10.0f), Random.Range(1.0f,10.0f)));
				mat.SetTexture("_MainTex", _renderers[i].material.mainTexture);

				_renderers[i].material = mat;
			}
		}

		// Applies the starting value at once, before the first Update.
		UpdateColor(0.0f);

		_IsOn = true;
	}
	
	protected bool UpdateColor(float deltaTime)
	{
		_elapsedTime += deltaTime;
		// Example: from 0, to 1, time 2 gives a ratio of 0.5. After 1.8 s the value is 0.9, and 1
		// minus 0.9 equals the 0.1 threshold, so the fade completes.
		float value = (_toValue - _fromValue) * (_elapsedTime * _appearTimeRatio);

		for(int i = 0; i < _renderers.Length; ++i)
		{
			if( null != _renderers[i].material)
				_renderers[i].material.color = new Color(_fromValue + value, 1.0f, 1.0f);
		}

		// When from is greater than to, the difference is already below the threshold on the first
		// call, so the fade ends at once.
		if( (_toValue - (_fromValue + value)) <= _completeValue)
			return false;

		return true;
	}

	protected void Update()
	{
		if (!_IsOn) return;

		if (!UpdateRevive(Time.deltaTime))
		{
			if (null != _action)
				_action();

			// Originals are restored before DestroyObject, so the object is left with its normal
			// look whether or not the component is removed.
			ReturnColor();
			DestroyObject();
		}
	}

	protected bool UpdateRevive(float deltaTime)
	{
		if (!UpdateColor(deltaTime))
			return false;
		return true;
	}

	// 원래 재질로 리턴.
	protected void ReturnColor()
	{
		for(int i = 0; i < _renderers.Length; ++i)
		{
			if( null != _renderers[i].material )
				_renderers[i].material = _materials[_renderers[i]];
		}
	}

	protected virtual void DestroyObject()
	{
		_IsOn = false;
		// When self-destroy is off, the component stays but goes idle with _IsOn false.
		if (_selfDestroy)
			Destroy(this);
	}
}
