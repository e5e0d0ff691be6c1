/*
 * Describes one child of a UILItemRoot that is built only when needed. EnableChildObject takes an
 * existing object from GetChildResource, or else creates one from GetChildObjectPathKey, attaches
 * it at the stored position, and then runs the SetChildObject and Initialize hooks.
 * ReleaseChildObject unregisters the child and drops the reference, so the next enable builds it
 * again. Subclasses override the hooks, whose base versions only log an error.
 */
using UnityEngine;
using Holoville.HOTween;
///////////////////////////////////////////////////
// 테이블 리스트 생성 클래스 추가             /////
// 위치가 파라매타로 오고 ,                   /////
// _position 번수를 자식만들때 함께 처리      /////
// 기존에 pos 값을 쓰이 않도록 다 정리하여 적용/////
///////////////////////////////////////////////////
public class UILItemChildContainerBase
{
    /// <summary>
    /// Null until EnableChildObject builds it, and null again after ReleaseChildObject.
    /// </summary>
    protected GameObject _child = null;
    protected Vector3  _position;
    protected string _name;

    public UILItemRoot _uiLitemRoot { get; protected set; }
    /// <summary>
    /// Only subclasses set this; Initialize runs only while it is true.
    /// </summary>
    public bool _isInit { get; protected set; }

    //====================================================================================================
    private UILItemChildContainerBase() { }
    /// <summary>
    /// The parameterless constructor is private, so subclasses must supply name, root and position
    /// here.
    /// </summary>
    public UILItemChildContainerBase(string name, UILItemRoot itemRoot, Vector3 position)
    {
        _name = name;
        _uiLitemRoot = itemRoot;
        _position = position;
    }

    //====================================================================================================

    public void EnableChildObject()
    {
        // Nothing is built while the root is missing or inactive in the hierarchy.
        if (_uiLitemRoot == null || _uiLitemRoot.gameObject.activeInHierarchy == false)
            return;

        if (_child == null)
        {
            _child = GetChildResource();
            if (_child != null)
            {
                // A supplied object is attached at _position and the list container is unclipped;
                // a created one is registered through CreateChildren under _name instead.
                _uiLitemRoot.AddChildren(_child.transform, _position);
                _uiLitemRoot._ListItemContainer.Unclip();
            }
            else
            {
                _child = _uiLitemRoot.CreateChildren(_uiLitemRoot.transform, GetChildObjectPathKey(), _name, _position);
            }
        }

        // Runs on every enable, even when the child already existed.
        SetChildObject();

        if (_isInit == true)
            Initialize();
    }

    protected virtual GameObject GetChildResource()
    {
        Debug.LogError("this method must ovrride");
        return null;
    }

    //====================================================================================================

    protected virtual void SetChildObject()
    {
        Debug.LogError("this method must ovrride");
    }

    protected virtual void Initialize()
    {
        Debug.LogError("this method must ovrride");
    }

    //====================================================================================================
    protected virtual int GetChildObjectPathKey()
    {
        Debug.LogError("this method must ovrride");
        return 0;
    }

    //====================================================================================================

    public virtual void Update() { }

	//====================================================================================================
    public void ReleaseChildObject()
    {
        if (_child == null)
            return;

        // Assumes the root is still set.
        _uiLitemRoot.RemoveChildren(_child);
        DetachChildObject();
        _child = null;
    }

    protected virtual void DetachChildObject()
    {
        Debug.LogError("this method must ovrride");
    }

    public virtual void Refresh() { }
}
