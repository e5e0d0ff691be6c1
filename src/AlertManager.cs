using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the village alerts and shows the first three that hold in the alert bar (UICtnAlert).
/// Besides the alerts with their own classes, the ones a manager answers directly are asked of
/// it; a hidden alert stays out of the bar until its content is closed.
/// </summary>
public class AlertManager : SingletonGameObjectBase<AlertManager>
{
	private const int AlertSlotCount = 3;

	/// <summary>
	/// An alert whose state a manager reports; it is shown while the report holds.
	/// </summary>
	private class ReportedAlert : AlertBase
	{
		private Func<bool> _isAlert;

		public ReportedAlert(Constants.AlertType alertType, Func<bool> isAlert) : base(alertType)
		{
			_isAlert = isAlert;
		}

		public override bool SetNewCondition()
		{
			return _isAlert();
		}
	}

	private List<AlertBase> _alerts = new List<AlertBase>();
	private HashSet<Constants.AlertType> _hiddenAlerts = new HashSet<Constants.AlertType>();

	public void Initialize()
	{
		_alerts.Clear();
		_hiddenAlerts.Clear();

		_alerts.Add(new AlertPetEvolution());
		_alerts.Add(new AlertSkillEvolution());
		_alerts.Add(new AlertRuneComposite());
		_alerts.Add(new AlertRuneSlotUnlock());
		_alerts.Add(new AlertRunePageUnlock());
		_alerts.Add(new ReportedAlert(Constants.AlertType.PetLevelupAble, () => SingletonGameObjectBase<PetManager>.Instance.IsAlert(Constants.AlertType.PetLevelupAble) != 0));
		_alerts.Add(new ReportedAlert(Constants.AlertType.ItemAlchemyAble, () =>
		{
			List<int> pieces = null;
			return SingletonBase<ItemManager>.Instance.IsAlert(Constants.AlertType.ItemAlchemyAble, ref pieces);
		}));
		_alerts.Add(new ReportedAlert(Constants.AlertType.ClearArchievement, () => SingletonGameObjectBase<AchievementManager>.Instance.IsAlert(Constants.AlertType.ClearArchievement)));
		_alerts.Add(new ReportedAlert(Constants.AlertType.ClearDailyMission, () => SingletonGameObjectBase<AchievementManager>.Instance.IsAlert(Constants.AlertType.ClearDailyMission)));
		_alerts.Add(new ReportedAlert(Constants.AlertType.FriendInvite, () => SingletonGameObjectBase<FriendManager>.Instance.IsAlert(Constants.AlertType.FriendInvite)));
		_alerts.Add(new ReportedAlert(Constants.AlertType.NewPost, () => SingletonBase<PostManager>.Instance._NewPostCount > 0));

		for (int i = 0; i < _alerts.Count; i++)
			_alerts[i].OnInitialize();
	}

	private AlertBase Find(Constants.AlertType alertType)
	{
		return _alerts.Find(x => x._AlertType == alertType);
	}

	/// <summary>
	/// Reads the game's state for one alert; true when there is something to tell.
	/// </summary>
	public bool SetNewCondition(Constants.AlertType alertType)
	{
		AlertBase alert = Find(alertType);
		return alert != null && alert.SetNewCondition();
	}

	/// <summary>
	/// The player clicked the alert: it opens its content and counts as seen.
	/// </summary>
	public void Action(Constants.AlertType alertType)
	{
		AlertBase alert = Find(alertType);
		if (alert != null)
			alert.OnClickAlert();

		RefreshAll();
	}

	public void HideAlert(Constants.AlertType alertType)
	{
		_hiddenAlerts.Add(alertType);
		RefreshAll();
	}

	public void OnCloseContent(Constants.AlertType alertType)
	{
		_hiddenAlerts.Remove(alertType);
		AlertBase alert = Find(alertType);
		if (alert != null)
			alert.OnCloseContent();

		RefreshAll();
	}

	/// <summary>
	/// Fills the alert bar with the first alerts that hold, the rest of its slots empty.
	/// </summary>
	public void RefreshAll()
	{
		Constants.AlertType[] types = new Constants.AlertType[AlertSlotCount];
		int count = 0;
		for (int i = 0; i < _alerts.Count && count < AlertSlotCount; i++)
		{
			if (!_hiddenAlerts.Contains(_alerts[i]._AlertType) && _alerts[i].IsAlertableCondition())
				types[count++] = _alerts[i]._AlertType;
		}
		for (; count < AlertSlotCount; count++)
			types[count] = Constants.AlertType.None;

		SetAlertBar(types);
	}

	/// <summary>
	/// Empties the alert bar.
	/// </summary>
	public void Hide()
	{
		SetAlertBar(new Constants.AlertType[] { Constants.AlertType.None, Constants.AlertType.None, Constants.AlertType.None });
	}

	private void SetAlertBar(Constants.AlertType[] types)
	{
		UIControlManager uiControlManager = SingletonGameObjectBase<UIControlManager>.Instance;
		UICtnAlert alertBar = uiControlManager.IsExistUIContainer(UICtnAlert.GetDefaultName())
			? uiControlManager.GetUIContainerBase(UICtnAlert.GetDefaultName()) as UICtnAlert
			: UICtnAlert.Create();

		if (alertBar != null)
			alertBar.SetAlert(types);
	}
}
