/*
 * Shows a small popup for an obtained item: Init reads RootPopupInfo, sets the icon from the item
 * code, colors the name by grade and appends the amount.
 */
using UnityEngine;

public class UIItemRootingPopup : UIUppercenterPopupBase {

	protected PackedSprite _imgLeft;
	protected PackedSprite _imgRight;
	protected PackedSprite _imgSlotBg;
	
	private UIIconHelper    _uiItem;
	protected SpriteText _txtItem;

	public static string GetDefaultName()
	{
		return "UIItemRootingPopup";
	}

	protected override void SetChild()
	{
		// The base popup's container is this transform.
		_container = this.transform;

		_imgLeft = UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgLeft");
		_imgRight = UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgRight");
		_imgSlotBg = UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgSlotBg");

		_txtItem = UIContainerRoot.FindChildComponent<SpriteText>(this.transform, "_txtItem");
		_uiItem = UIIconHelper.Create( _imgSlotBg.transform );
	}

	protected override void Init()
	{
		RootPopupInfo info = _popupInfo as RootPopupInfo;
		// Any other popup info type destroys the container.
		if(info == null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
			return ;
		}

		_uiItem.SetData(info._ItemCode);
		_txtItem.SetColor(UIConstants.UIConst.GetItemGradeColor(info._Grade, true));

		// Amounts above 1 append " X" and the amount, as "Sword X3"; otherwise only the name
		// shows.
		if(info._Amount > 1)
		{
			_txtItem.Text = info._ItemName+" X"+info._Amount;
		}
		else
		{
			_txtItem.Text = info._ItemName;
		}
	}
}
