/*
 * Shared base for the friend tab panels. Awake binds the common child controls by name: the list,
 * count box, page arrows, line and tip text. Derived panels override the arrow handlers and
 * Refresh, and use the page, slot-count, target and parent fields. _isRefresh lets a panel put off
 * a refresh while it is inactive; OnEnable runs that refresh once the panel is active again and
 * clears the flag.
 */
using UnityEngine;

public class UIBtnFriendBase : UIContainerRoot
{
	protected BTButton _btnBg;
	protected UIScrollList _scrList;
	protected SpriteText _txtEmptyList;
	protected BTButton _btnFriendCountBg;
	protected SpriteText _txtFriend;
	protected SpriteText _txtFriendValue;
	protected PackedSprite _imgPageBg;
	protected UIButton _btnLeft;
	protected UIButton _btnRight;
	protected SpriteText _txtPage;
	protected PackedSprite _imgLine;
	protected SpriteText _txtTip;

	
	/// <summary>
	/// Page numbers start at 1.
	/// </summary>
	protected int _pageNum = 1;
	protected int _maxPage;
	
	protected Transform _target;
	protected UIFriend _parent;
	/// <summary>
	/// Number of items on the current page, at most the parent's slot count.
	/// </summary>
	protected int _remainCount;
	
	public bool _isRefresh;
	
	protected virtual void Awake()
	{
		SetChild();
	}
	
	/// <summary>
	/// Each lookup searches under the control found before it, so the prefab's names and nesting
	/// must match. The arrows are bound to the virtual handlers, so a subclass's overrides receive
	/// the taps.
	/// </summary>
	protected virtual void SetChild()
	{
		_btnBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnBg");
		
		_scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_btnBg.transform, "_scrList");
		_txtEmptyList = UIContainerRoot.FindChildComponent<SpriteText>(_scrList.transform, "_txtEmptyList");
		
		_btnFriendCountBg = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnFriendCountBg");
		_txtFriend = UIContainerRoot.FindChildComponent<SpriteText>(_btnFriendCountBg.transform, "_txtFriend");
		_txtFriendValue = UIContainerRoot.FindChildComponent<SpriteText>(_btnFriendCountBg.transform, "_txtFriendValue");
		
		_imgPageBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgPageBg");
		_btnLeft = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickLeft);
		_btnRight = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickRight);
		_txtPage = UIContainerRoot.FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
		
		_imgLine = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgLine");
		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtTip");
	}
	
	/// <summary>
	/// Does nothing in the base; subclasses override these to change page.
	/// </summary>
	protected virtual void OnClickLeft(ref POINTER_INFO ptr)
	{
		
	}
	
	protected virtual void OnClickRight(ref POINTER_INFO ptr)
	{
		
	}
	
	public override void Refresh ()
	{
	}
	
	/// <summary>
	/// Runs a refresh that was put off while the panel was inactive, then clears the flag so it
	/// runs only once.
	/// </summary>
	protected void OnEnable()
	{
		if (_isRefresh)
		{
			Refresh();
			_isRefresh = false;
		}
	}
}
