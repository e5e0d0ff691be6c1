using System.Collections.Generic;

/// <summary>
/// Enough pieces are held to make equipment by alchemy; it alerts again only when the set of
/// pieces that can be made changes.
/// </summary>
public class AlertItemCraft : AlertBase
{
	private ListCondition<int> _pieceList = new ListCondition<int>();

	public AlertItemCraft() : base(Constants.AlertType.ItemAlchemyAble)
	{
	}

	public override bool SetNewCondition()
	{
		List<int> pieces = new List<int>();
		bool isAlert = SingletonBase<ItemManager>.Instance.IsAlert(_AlertType, ref pieces);
		_pieceList.SetNewCondition(pieces);
		return isAlert;
	}

	public override bool IsAlertableCondition()
	{
		return SetNewCondition() && _pieceList.IsConditionChanged();
	}

	public override void OnClickAlert()
	{
		_pieceList.ConditionEqualize();
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AlchemisticItem);
	}

	public override void OnCloseContent()
	{
		SetNewCondition();
		_pieceList.ConditionEqualize();
	}
}
