/// <summary>
/// A pet can level up; it alerts again only when another pet becomes the one that can.
/// </summary>
public class AlertPetLevelup : AlertBase
{
	protected ValueCondition<int> _petCode = new ValueCondition<int>(0);

	public AlertPetLevelup() : base(Constants.AlertType.PetLevelupAble)
	{
	}

	public override bool SetNewCondition()
	{
		int petCode = SingletonGameObjectBase<PetManager>.Instance.IsAlert(_AlertType);
		_petCode.SetNewCondition(petCode);
		return petCode != 0;
	}

	public override bool IsAlertableCondition()
	{
		return SetNewCondition() && _petCode.IsConditionChanged();
	}

	public override void OnClickAlert()
	{
		_petCode.ConditionEqualize();
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow);
	}

	public override void OnCloseContent()
	{
		SetNewCondition();
		_petCode.ConditionEqualize();
	}
}
