/*
 * Base component for scroll-list items. The static factories build a GameObject with the subclass
 * attached, size its outer-edge sprite and add it to a UIScrollList. Awake names the object and
 * attaches a UIListItemContainer. OnEnable and OnDisable then build and release the item's content
 * through virtual hooks. Each content object and all of its descendants are registered with that
 * container through AddChildren and unregistered through RemoveChildren. The clipping methods
 * re-apply the container's clip rect and fit the outer-edge sprite to its measured bounds.
 */
using UnityEngine;
using TeamUtil;

public class UILItemRoot : UIContainerRoot {
	protected UIListItemContainer			_listItemContainer;
	public SimpleSprite						_uiImgOuterEdge		= null;	
	protected float							_outerEdgeWidth;
	protected float							_outerEdgeHeight;

	public UILItemRoot()
	{
	}

	public UIListItemContainer _ListItemContainer
	{
		get { return _listItemContainer; }
	}
	public float OuterEdgeHeight {
		get { return _outerEdgeHeight; }
	}

	#region -creater

	protected static T Create<T>(string containerName, UIScrollList targetScroll, float width, float height)
		where T : UILItemRoot {
		if (targetScroll == null) {
			return null;
		}

		GameObject go = new GameObject();
		T listItemRoot = go.AddComponent<T>();
		listItemRoot._name		= containerName;
		listItemRoot.SetOuterEdge(width, height);
		targetScroll.AddItem(go);
		return listItemRoot;
	}

	protected static T Insert<T>(string containerName, UIScrollList targetScroll, float width, float height, int index)
		where T : UILItemRoot {
		if (targetScroll == null) {
			return null;
		}

		GameObject go = new GameObject();
		T listItemRoot = go.gameObject.AddComponent<T>();
		listItemRoot._name		= containerName;
		listItemRoot.SetOuterEdge(width, height);
		// InsertItem takes the list-object interface, so it is looked up among the new object's
		// components instead of passing the GameObject as AddItem does.
		IUIListObject listObj	= go.GetComponent(typeof(IUIListObject)) as IUIListObject;
		targetScroll.InsertItem(listObj, index);
		return listItemRoot;
	}

	/// <summary>
	/// Creates the edge sprite only once, as a child at the local origin with unit scale, and later
	/// calls only resize it. If the material cannot be loaded, the sprite is left without Setup,
	/// but the stored width and height are still updated.
	/// </summary>
	void SetOuterEdge(float width, float height) {
		_outerEdgeWidth		= width;
		_outerEdgeHeight	= height;
		if( _uiImgOuterEdge == null )
		{
			GameObject	obj = new GameObject( "UIImgOuterEdge" );
			obj.transform.parent		= this.transform;
			obj.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
			obj.transform.localScale	= Vector3.one;
			_uiImgOuterEdge				= obj.AddComponent< SimpleSprite >();

			Material mat				= SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 99998, null, false ) as Material;
			if( mat == null )
				return;

			_uiImgOuterEdge.Setup( width, height, new Vector2( 0.0f, 4.0f ), new Vector2( 4.0f, 4.0f ), mat );
		}
		else
		{
			_uiImgOuterEdge.SetSize( width, height );
		}
	}

	public void SetOuterEdgeAnchor( SpriteRoot.ANCHOR_METHOD anchor ) {
		if( _uiImgOuterEdge != null )
			_uiImgOuterEdge.SetAnchor( anchor );
	}

	#endregion


	#region -life cycle-

	private void Awake()
	{
		if( string.IsNullOrEmpty(_name) )
			_name = GetType().Name;

		this.name			= _name;
		_listItemContainer	= this.gameObject.AddComponent< UIListItemContainer >();

		_Awake();
	}

	// 오버라이딩, Awake시 시간이 오래 걸리기 때문에 나눠서 처리하기 위해
	protected virtual void _Awake() { }

	protected void OnEnable()
	{
		// EnableChildObject runs only once the container belongs to a scroll list.
		if( _listItemContainer.GetScrollList() != null ) {
			EnableChildObject();
		}
		_OnEnable();
	}

	// overriding, ui enable시 불림
	protected virtual void _OnEnable() { }

	protected virtual void EnableChildObject() {
		Debug.LogError( "this method must ovrride" );
	}

	protected void OnDisable()
	{
		// Releases only when this GameObject itself was deactivated. An inactive parent or a
		// disabled component leaves activeSelf true, so the children are kept.
		if (this.gameObject.activeSelf) {
			return ;
		}
		ReleaseChildObject();
		_OnDisable();
	}

	// overriding, ui disable시 불림
	protected virtual void _OnDisable() { }

	protected virtual void ReleaseChildObject() {
		Debug.LogError( "this method must ovrride" );
	}

	#endregion


	#region -children- 

	public T CreateChildren<T>(Transform parentTransform, int pathKey, string childName, Vector3 position)
		where T : UnityEngine.Component {

		T child			= UIContainerRoot.CreateChild<T>( parentTransform, pathKey, childName, position );
		if( child == null )
			return null;

		AddChildren( child.gameObject );
		return child;
	}

	public GameObject CreateChildren(Transform parentTransform, int pathKey, string childName, Vector3 position) {
		GameObject child	= UIContainerRoot.CreateChild( parentTransform, pathKey, childName, position );
		if( child == null )
			return null;

		AddChildren( child );
		return child;
	}

	public void AddChildren(Transform child, Vector3 position) {
		if( child == null )
			return;

		UIContainerRoot.AddChild( this.transform, child, position );
		AddChildren( child.gameObject );
	}

	/// <summary>
	/// Registers the object first and then each descendant, depth first, so the container tracks
	/// the whole subtree.
	/// </summary>
	public void AddChildren(GameObject go) {
		if( go == null )
			return;

		_ListItemContainer.AddChild( go );
		if( go.transform.childCount < 1 ) 
			return;

		GameObject child = null;
		for( int i = 0; i < go.transform.childCount; ++i ) {
			child = go.transform.GetChild(i).gameObject;
			AddChildren( child );
		}
	}

	/// <summary>
	/// Unregisters the descendants before the object itself, the reverse of AddChildren's order.
	/// </summary>
	public void RemoveChildren(GameObject go) {
		if( go == null )
			return;

		if( go.transform.childCount > 0 ) {
			GameObject child = null;
			for( int i = 0; i < go.transform.childCount; ++i ) {
				child = go.transform.GetChild(i).gameObject;
				RemoveChildren( child );
			}
		}
		_listItemContainer.RemoveChild( go );
	}

	protected virtual void SetChild() { }

	#endregion


	#region -overriding-

	private void Start()
	{
		_Start();
	}

	protected virtual void _Start() {
	}

	private void Update()
	{
		_Upate();
	}

	protected virtual void _Upate() {
	}

	#endregion


	#region -clipping-

	public void RefreshClipedRect() {
		// Assigning the current rect back runs the ClippingRect setter again with the same rect
		// after children have been added.
		if (_listItemContainer.Clipped) {
			_listItemContainer.ClippingRect	= _listItemContainer.ClippingRect;
		}
		else {
			_listItemContainer.Unclip();
		}
	}

	public void SyncOuterEdgeByClippedRect() {
		// sync
		_uiImgOuterEdge.transform.localPosition	= new Vector3( 0.0f, 0.0f, 0.0f );
        _uiImgOuterEdge.SetSize( _outerEdgeWidth, _outerEdgeHeight );
        _listItemContainer.FindOuterEdges();

        // Example: TopLeftEdge (-50, 30) and BottomRightEdge (70, -10) give width 120 and height
        // 40, and the sprite is centred at (10, 10, 0).
        float width	            = _listItemContainer.BottomRightEdge.x - _listItemContainer.TopLeftEdge.x;
        float height            = _listItemContainer.TopLeftEdge.y - _listItemContainer.BottomRightEdge.y;

        _uiImgOuterEdge.SetSize(width, height);
        _uiImgOuterEdge.transform.localPosition	= new Vector3( _listItemContainer.TopLeftEdge.x + width*0.5f,	// left/right
            _listItemContainer.TopLeftEdge.y - height*0.5f,     // top/buttom
            0.0f );
	}

	#endregion
}
