/*
 * Holds one scroll-list row's content object and its setup. SetData binds it to a UILItemRoot and
 * a local position. EnableChildObject builds or attaches the object under that root while the root
 * is active, runs the subclass setup while _isInit is set, then calls Refresh. Subclasses supply
 * the object and the setup steps, and the base virtuals only log an error. ReleaseChildObject
 * unregisters the object from the root's item container and forgets it, so the next enable builds
 * it again.
 */
using UnityEngine;

/// <summary>
/// 아이템 생성시 UILItemChildContainerBaseEx을 상속받은 클래스로 생성해준다.
/// 해당 클래스 안에서 UI의 카운트, 버튼 이벤트, 세팅이 들어가면
/// 스크롤리스트 외부에서는 스크롤리스트 리전 되는 것이 없다 전적으로 아이템 내부에서 가능해진다.
/// </summary>
public class UILItemChildContainerBaseEx {
    protected GameObject _child = null;                 // ui object
    protected Vector3    _position;                // ui object 위치
    protected string     _name;                      //  ui object 이름

    public UILItemRoot _uiLitemRoot { get; protected set; }

    public void SetData(string name, UILItemRoot itemRoot, Vector3 position) {
        _name = name;
        _uiLitemRoot = itemRoot;
        _position = position;
    }

    public bool _isInit { get; protected set; }

    /// <summary>
    /// Returns early while the root is missing or inactive in the hierarchy, so nothing is built
    /// for a row that is not shown.
    /// </summary>
    public void EnableChildObject() {
        if (_uiLitemRoot == null)
            return;

        if (_uiLitemRoot.gameObject.activeInHierarchy == false)
            return;

        if( _child == null ) {
            _child  = GetChildResource();
            if( _child != null ) {
                _uiLitemRoot.AddChildren( _child.transform, _position );
                _uiLitemRoot._ListItemContainer.Unclip();
            }
            else {
                // When the subclass has no ready-made object, one is loaded by its path key and
                // named _name.
                _child  = _uiLitemRoot.CreateChildren( _uiLitemRoot.transform, GetChildObjectPathKey(), _name, _position );
            }
        }

        // This setup runs once each time a subclass sets _isInit, because the flag is cleared
        // right after.
        if (_isInit) {
            SetChildObject();
            Initialize();
            _isInit = false;
        }
        Refresh();
    }

    protected virtual GameObject GetChildResource() {
        Debug.LogError( "this method must ovrride" );
        return null;
    }

    protected virtual void SetChildObject() { 
        Debug.LogError( "this method must ovrride" );
    }

    protected virtual void Initialize() { 
        Debug.LogError( "this method must ovrride" );
    }

    protected virtual int GetChildObjectPathKey() {
        Debug.LogError( "this method must ovrride" );
        return 0; 
    }

    public virtual void Update() { }

    public void ReleaseChildObject() {
        if( _child == null )
            return;

        _uiLitemRoot.RemoveChildren( _child );
        DetachChildObject();
        _child = null;
    }

	protected virtual void DetachChildObject() {
        Debug.LogError( "this method must ovrride" );
	}

    /// <summary>
    /// 아이템이 다시 활성화되면 불려진다.
    /// </summary>
    public virtual void Refresh() { }
}
