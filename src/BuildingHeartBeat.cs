using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Makes a building's materials pulse (brighten and darken around the centre colour) while the
/// building can be interacted with; OffHeartBeat puts them back to the centre colour.
/// </summary>
public class BuildingHeartBeat : MonoBehaviour
{
    //! 한 번 뛰는 시간(초).
    protected const float _heartBeatPeriod = 1.0f;

    protected float _heartBeatColorCenter = 0.5f;
    protected float _heartBeatColorMax = 0.8f;

    protected bool _heartBeat = false;
    protected float _heartBeatColor;
    protected float _heartBeatTime = 0f;

    protected List<Material> _materialList;

    protected virtual void Awake()
    {
        _heartBeatColor = _heartBeatColorCenter;
        _materialList = new List<Material>();
        SetChildList(transform);
    }

    /// <summary>
    /// Collects the materials that pulse; the ground never does.
    /// </summary>
    protected virtual void SetChildList(Transform parent)
    {
        Renderer[] renderers = parent.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null && renderers[i].material != null && !renderers[i].gameObject.name.Contains("ground"))
            {
                _materialList.Add(renderers[i].material);
            }
        }
    }

    public void OnHeartBeat()
    {
        _heartBeat = true;
        _heartBeatTime = 0f;
    }

    public void OffHeartBeat()
    {
        _heartBeat = false;
        Clear();
    }

    protected virtual void Update()
    {
        if (_heartBeat == false)
            return;

        // 중심 색에서 시작해 최대값까지 밝아졌다가 같은 폭만큼 어두워진다.
        _heartBeatTime += Time.deltaTime;
        float amplitude = _heartBeatColorMax - _heartBeatColorCenter;
        _heartBeatColor = _heartBeatColorCenter + amplitude * Mathf.Sin(_heartBeatTime / _heartBeatPeriod * Mathf.PI * 2f);

        for (int i = 0; i < _materialList.Count; i++)
        {
            _materialList[i].SetColor("_Color", new Color(_heartBeatColor, _heartBeatColor, _heartBeatColor, 1f));
        }
    }

    protected virtual void Clear()
    {
        _heartBeatTime = 0f;
        _heartBeatColor = _heartBeatColorCenter;

        for (int i = 0; i < _materialList.Count; i++)
        {
            _materialList[i].SetColor("_Color", new Color(_heartBeatColorCenter, _heartBeatColorCenter, _heartBeatColorCenter, 1f));
        }
    }
}
