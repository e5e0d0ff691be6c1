using UnityEngine;

/// <summary>
/// The popup comparing an item with the one worn; the item tooltip of the EQUIP_CHANGE kind is placed
/// at its "_tooltipPos" child (TooltipManager).
/// </summary>
public class UIItemChangePopup : UIContainerBase
{
	protected Transform _tooltipPos;

	public static string GetDefaultName()
	{
		return "UIItemChangePopup";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_tooltipPos = GameUtil.FindTransformByName(transform, "_tooltipPos");
	}

	public Transform GetTooltipPos()
	{
		return _tooltipPos;
	}
}
