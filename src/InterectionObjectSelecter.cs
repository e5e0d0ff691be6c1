/*
 * Tracks the interactable objects currently near the hero and keeps the closest one selected.
 * AddObject and RemoveObject change the set, and each change triggers an immediate UpdateSelecter.
 * Update also re-runs it every frame while the set is non-empty. UpdateSelecter measures each
 * entry's distance to the hero and drops entries whose controller has no collider. When the
 * closest object differs from _prevSelectedObject, it switches the interaction highlight from the
 * old object to the new one and tells InputController to enable or disable the interaction UI.
 */
using UnityEngine;
using System.Collections.Generic;

// Provides a common mechanism for selecting objects for user interaction.
public class InterectionObjectSelecter : SingletonGameObjectBase<InterectionObjectSelecter>
{
    /// <summary>
    /// Fetched lazily from CharacterManager; stays null until a hero exists.
    /// </summary>
    protected Player _hero = null;

    protected ObjectBase _currentSelectedObject = null;
    protected ObjectBase _prevSelectedObject = null;

    protected HashSet<ObjectBase> _nearObjectList = new HashSet<ObjectBase>();

    protected bool _isOperate = true;

    public ObjectBase CurrectSelectedObj
    {
        get { return _currentSelectedObject; }
    }

    /// <summary>
    /// Duplicates are ignored, so a repeated add does not trigger a reselection.
    /// </summary>
    public void AddObject(ObjectBase obj)
    {
        if (_nearObjectList.Contains(obj) == false)
        {
            _nearObjectList.Add(obj);
            UpdateSelecter();
        }
    }

    public void RemoveObject(ObjectBase obj)
    {
        if (_nearObjectList.Contains(obj))
        {
            _nearObjectList.Remove(obj);
            UpdateSelecter();
        }
    }

    /// <summary>
    /// Deselects any current object, then runs detection right away rather than waiting for the
    /// next frame.
    /// </summary>
    public void StartSelecter()
    {
        Clear();

        UpdateSelecter(); //활성화 될 때 수행. 시작시에 활성화 첫 검출 처리.
    }

    void Update()
    {
        // Returns early on an empty set. When the last object leaves, RemoveObject's own
        // UpdateSelecter call is what deselects it.
        if (_nearObjectList.Count <= 0)
            return;

        UpdateSelecter();
    }

    public void UpdateSelecter()
    {
        // Without a hero, no distances can be measured and the selection is left unchanged.
        if( _hero == null )
        {
            _hero = GetPlayer();

            if (_hero == null)
                return;
        }

        float distance = 0.0f;
        // A negative value means nothing has been found yet. Because the comparison is strict,
        // ties keep the first entry seen: distances 3, 2, 2 select the first object at 2.
        float closestDistance = -1.0f;

        ObjectBase currentClosestObject = null;

        // 가까운 대상 찾기
        List<ObjectBase> nullList = new List<ObjectBase>();

        foreach (ObjectBase obj in _nearObjectList)
        {
            // Null entries are skipped but remain in the set.
            if (obj == null)
            {
                continue;
            }

            if (obj._ObjectInterectionController.collider == null)
            {
                // Removal is deferred to a separate list because changing a HashSet while
                // enumerating it throws.
                nullList.Add(obj);
                continue;
            }

            distance = Vector3.Distance(_hero.transform.position, obj.transform.position);

            if (closestDistance < 0.0f || distance < closestDistance)
            {
                closestDistance = distance;
                currentClosestObject = obj;
            }
        }

        // null 처리
        for (int i = 0; i < nullList.Count; ++i)
        {
            if (nullList[i] == null)
                continue;

            _nearObjectList.Remove(nullList[i]);

            if (_currentSelectedObject == nullList[i])
                DeselectObject(nullList[i]);
        }

        // 선택 여부에 따른 추가처리
        if (currentClosestObject != _prevSelectedObject)
        {
            if (currentClosestObject != null)
            {
                // 이전 오브젝트 해제
                DeselectObject(_prevSelectedObject, false);

                // 가장 가까운 오브젝트 선택
                SelectObject(currentClosestObject);
            }
            else
            {
                // No candidate is left, so the old object is deselected and the UI is disabled;
                // SelectObject(null) does nothing.
                DeselectObject(_prevSelectedObject);

                SelectObject(currentClosestObject);
            }
        }
    }

    protected Player GetPlayer()
    {
        if (CharacterManager.Instance._Hero == null)
            return null;

        return CharacterManager.Instance._Hero._ActorRoot;
    }

    /// <summary>
    /// Clears only _prevSelectedObject; Clear resets _currentSelectedObject itself.
    /// </summary>
    protected void DeselectObject(ObjectBase obj, bool IsDisableUIInterection = true)
    {
        if (obj != null)
        {
            // 대상 오브젝트 선택 해제
            obj._ObjectInterectionController.Interection_Off();

            _prevSelectedObject = null;

            // UI처리 비활성화(입력 연동으로 처리됨.)
            if (IsDisableUIInterection)
                InputController.Instance.DisableUIInterectionObject();
        }
    }

    protected void SelectObject(ObjectBase obj)
    {
        if (obj != null)
        {
            // 대상 오브젝트 선택 활성화
            obj._ObjectInterectionController.Interection_On();

            _currentSelectedObject = obj;

            // Both fields point to the same object, which becomes the baseline for the next change
            // check.
            _prevSelectedObject = _currentSelectedObject;

            // UI처리 활성화(입력 연동으로 처리됨.)
            InputController.Instance.EnableUIInterctionObject(obj);
        }
    }

    /// <summary>
    /// The set of nearby objects is kept; only the selection is dropped.
    /// </summary>
    public void Clear()
    {
        DeselectObject(_currentSelectedObject);

        _currentSelectedObject = null;
    }
}
