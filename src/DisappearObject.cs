/*
 * Plays a timed dissolve on a GameObject's renderers and then removes it. Init sorts child
 * renderers into three groups: dissolving ones, which get a dissolve shader and a randomly offset
 * texture; colored ones that only fade alpha; and one shadow material. Update then drives
 * UpdateDissolve each frame from Time.deltaTime. When the time is used up, the object is destroyed
 * through the shadow and resource managers, or, after SetDestroy(false), it is only flagged
 * complete.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

// 소멸 연출용..
public class DisappearObject : MonoBehaviour
{
    protected List<Renderer> _dissolveRenderers;
    protected List<Renderer> _otherRenderers;
    protected Material _shadowMaterial;

    protected float _totalTime = 0;
    protected float _elapsedTime = 0;

    /// <summary>
    /// The dissolve value runs from 200/255 down to 100/255. Dissolve renderers get it as their red
    /// channel, and the others get 1 minus it as alpha, rising from about 0.22 to 0.61.
    /// </summary>
    protected static readonly float _fromValue = 200 / 255.0f;
    protected static readonly float _toValue = 100 / 255.0f;

    // Dissolve 소멸 완료
    public bool _IsComplete { get; protected set; }

    /// <summary>
    /// SetDestroy(false) must come before the time runs out to keep the object alive.
    /// </summary>
    protected bool _isDestroy = true;
    // 초기화
    public void Init(float time, List<Renderer> changeReneders = null)
    {
        _dissolveRenderers = new List<Renderer>();
        _otherRenderers = new List<Renderer>();

        _IsComplete = false;

        SetRenderers(changeReneders);

        // With nothing to dissolve the component disables itself, so Update never runs and the
        // object is neither destroyed nor marked complete.
        if (_dissolveRenderers.Count == 0)
            this.enabled = false;
        else
        {
            _totalTime = time;
            _elapsedTime = 0;

            Shader disolveShader = Shader.Find("BRARANO/Dissolve");
            if (disolveShader != null)
            {
                foreach( var renderer in _dissolveRenderers)
                {
                    renderer.material.shader = disolveShader;
                    Texture2D dissolveTexture = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(99993) as Texture2D;
                    renderer.material.SetTexture("_DissolveTex", dissolveTexture);
                    // Each renderer gets its own random offset in [1, 10), so separate parts do
                    // not dissolve in the same pattern.
                    renderer.material.SetTextureOffset("_DissolveTex", new Vector2(UnityEngine.Random.Range(1f, 10f), UnityEngine.Random.Range(1f, 10f)));
                }
            }
        }
    }

    // 랜더러
    protected void SetRenderers(List<Renderer> changeReneders)
    {
        bool hasChangeRenderers = false;
        if (changeReneders != null)
            hasChangeRenderers = true;

        Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            // Renderers on particle objects are left untouched.
            if (renderers[i].gameObject.GetComponent<ParticleSystem>() != null)
                continue;

            // Only the first renderer named Shadow becomes the shadow material; any further ones
            // are sorted like other renderers.
            if (_shadowMaterial == null && renderers[i].gameObject.name == "Shadow" && renderers[i].material != null)
                _shadowMaterial = renderers[i].material;
            else if (hasChangeRenderers)
            {
                // With a list, listed renderers dissolve and the rest only fade alpha if their
                // material has _Color; without a list every non-shadow renderer dissolves.
                if (changeReneders.Contains(renderers[i]))
                    _dissolveRenderers.Add(renderers[i]);
                else if (renderers[i].material != null && renderers[i].material.HasProperty("_Color"))
                    _otherRenderers.Add(renderers[i]);
            }
            else
                _dissolveRenderers.Add(renderers[i]);
        }
    }

    // Dissolve 효과 업데이트
    protected bool UpdateDissolve()
    {
        // Returns false once the elapsed time reaches _totalTime, which is the signal Update uses
        // to finish.
        bool result = false;

        _elapsedTime += Time.deltaTime;
        if (_elapsedTime < _totalTime)
        {
            // The value changes linearly with time; at half of _totalTime it is 150/255.
            float colorValue = _fromValue + ((_toValue - _fromValue) * (_elapsedTime / _totalTime));

            foreach( var dissolveRenderer in _dissolveRenderers)
            {
                if(dissolveRenderer != null)
                    dissolveRenderer.material.color = new Color(colorValue, 1, 1);
            }

            foreach( var otherRenderer in _otherRenderers)
            {
                if(otherRenderer != null)
                    otherRenderer.material.color = new Color(otherRenderer.material.color.r, otherRenderer.material.color.g, otherRenderer.material.color.b, 1 - colorValue);
            }

            // Shadow alpha is (1 - value) * 0.7, about 0.15 at the start and 0.43 at the end.
            if (_shadowMaterial != null)
                _shadowMaterial.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, ((1 - colorValue) * 0.7f)));

            result = true;
        }

        return result;
    }

    /// <summary>
    /// If Init has not run yet, _totalTime is 0, so the first Update ends the dissolve at once;
    /// Init therefore has to run in the same frame the component is added.
    /// </summary>
    protected void Update()
    {
        if (UpdateDissolve() == false)
        {
            if (_isDestroy == true)
                SelfDestroy();
            else
                _IsComplete = true;
        }
    }

    // 소멸
    public virtual void SelfDestroy()
    {
        // Destroy(this) removes only this component, and Unity applies it at the end of the frame.
        // The shadow entry is removed before the object is handed to
        // ResourceManager.DestroyObject.
        Destroy(this);
        SingletonBase<ShadowManager>.Instance.RemoveShadow(this.gameObject);
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject);
    }

    public void SetDestroy(bool destroy)
    {
        _isDestroy = destroy;
    }
} 
