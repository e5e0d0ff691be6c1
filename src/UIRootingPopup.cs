/*
 * Shows an obtained item's name and amount next to a localized get text, centered together as a
 * pair. SetChild finds the texts and background under "Container", and _Start sets the background
 * sprite. Init reads _popupInfo as RootPopupInfo and destroys the popup if it is not one.
 * Otherwise it colors the name by grade, fills both texts and lays them out side by side.
 */
using UnityEngine;

///---------------------------------------
/// 뽑기서버에서 루팅 받으면 나타날 처리
///---------------------------------------
public class UIRootingPopup : UIUppercenterPopupBase
{


	private SpriteText	_uiSpriteTextItemName;
	private SpriteText	_uiSpriteTextGet;
	private SimpleSprite _uiSimpleSpriteBg;

	/// <summary>
	/// Setups this instance.
	/// </summary>
	protected override void SetChild()
	{
		_container = transform.Find("Container");

		_uiSpriteTextItemName = UIContainerRoot.FindChildComponent<SpriteText> (_container, "UISpriteTextItemName");
		_uiSpriteTextGet = UIContainerRoot.FindChildComponent<SpriteText> (_container, "UISpriteTextGet");
		_uiSimpleSpriteBg = UIContainerRoot.FindChildComponent<SimpleSprite> (_container, "UISimpleSpriteBg");

	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void _Start()
	{
		ChangeSimpleSprite (_uiSimpleSpriteBg,
	                    150051,
		                  818,
		                  177, false, null, false);
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	protected override void Init()
	{
		RootPopupInfo root_popup_info = _popupInfo as RootPopupInfo;
		if (root_popup_info == null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer (_name);
			return;
		}

		//color별 컬러 설정
		float value = 1.0f / 255.0f;
		// Only grades 1 to 4 set a color; any other grade keeps the name's existing color.
		switch(root_popup_info._Grade)
		{
		case 1:
			_uiSpriteTextItemName.Color = new Color(221.0f * value, 235.0f * value, 246.0f * value, 1.0f);
			break;
		case 2:
			_uiSpriteTextItemName.Color = new Color(149.0f * value, 244.0f * value, 69.0f * value, 1.0f);
			break;
		case 3:
			_uiSpriteTextItemName.Color = new Color(60.0f * value, 162.0f * value, 241.0f * value, 1.0f);
			break;
		case 4:
			_uiSpriteTextItemName.Color = new Color(241.0f * value, 139.0f * value, 77.0f * value, 1.0f);
			break;
		}

		_uiSpriteTextItemName.Text = root_popup_info._ItemName + " X" + root_popup_info._Amount;
		_uiSpriteTextGet.Text = LocalizationUtil.GetMent(920401001);

		float item_name_width = _uiSpriteTextItemName.TotalWidth;
		float get_width = _uiSpriteTextGet.TotalWidth;
		float total_width = item_name_width + get_width;
		// For widths 100 and 60 the total is 160, so the name goes to x = -30 and the get text to
		// x = 50; centered on those points they would span -80 to 20 and 20 to 80.
		float item_name_pos_x = (-total_width + item_name_width) * 0.5f ;
		_uiSpriteTextItemName.transform.localPosition = new Vector3(item_name_pos_x, _uiSpriteTextItemName.transform.localPosition.y, _uiSpriteTextItemName.transform.localPosition.z);

		item_name_pos_x = (total_width - get_width) * 0.5f ;
		_uiSpriteTextGet.transform.localPosition = new Vector3(item_name_pos_x, _uiSpriteTextGet.transform.localPosition.y, _uiSpriteTextGet.transform.localPosition.z);

	}
}
