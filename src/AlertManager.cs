using System.Collections.Generic;

/// <summary>
/// Keeps the alerts of the alert bar, one per Constants.AlertType that has an alert class. It
/// answers whether a kind has something new (the menu badges), and fills the village's alert bar
/// (UICtnAlert) with up to three kinds that do; a tap on an entry runs its alert, and closing a
/// content takes what it showed as seen.
/// </summary>
public class AlertManager : SingletonGameObjectBase<AlertManager>
{
	protected const int AlertBarCount = 3;

	protected Dictionary<Constants.AlertType, AlertBase> _alerts = new Dictionary<Constants.AlertType, AlertBase>();
	protected bool _isInitialized;

	protected override void _Awake()
	{
		AddAlert(new AlertPetEvolution());
		AddAlert(new AlertSkillEvolution());
		AddAlert(new AlertRuneComposite());
		AddAlert(new AlertRuneSlotUnlock());
		AddAlert(new AlertRunePageUnlock());
		AddAlert(new AlertCompleteAchieve());
		AddAlert(new AlertClearDailyMission());
		AddAlert(new AlertFriendInvite());
		AddAlert(new AlertNewPost());
		AddAlert(new AlertPetLevelup());
		AddAlert(new AlertItemCraft());
	}

	protected void AddAlert(AlertBase alert)
	{
		_alerts[alert._AlertType] = alert;
	}

	protected AlertBase GetAlert(Constants.AlertType alertType)
	{
		AlertBase alert;
		_alerts.TryGetValue(alertType, out alert);
		return alert;
	}

	/// <summary>
	/// Run once the hero is known (the village's first load): each alert takes its state at login.
	/// </summary>
	public void Initialize()
	{
		foreach (AlertBase alert in _alerts.Values)
			alert.OnInitialize();
		_isInitialized = true;
	}

	/// <summary>
	/// True when the kind has something the player has not seen yet.
	/// </summary>
	public bool SetNewCondition(Constants.AlertType alertType)
	{
		AlertBase alert = GetAlert(alertType);
		if (alert == null || !_isInitialized)
			return false;

		return alert.IsAlertableCondition();
	}

	/// <summary>
	/// The content of the kind was closed: what it showed is seen now.
	/// </summary>
	public void OnCloseContent(Constants.AlertType alertType)
	{
		AlertBase alert = GetAlert(alertType);
		if (alert != null)
			alert.OnCloseContent();
		RefreshAll();
	}

	/// <summary>
	/// Takes the kind off the alert bar until something new comes up for it.
	/// </summary>
	public void HideAlert(Constants.AlertType alertType)
	{
		OnCloseContent(alertType);
	}

	/// <summary>
	/// An entry of the alert bar was tapped: its alert opens the content.
	/// </summary>
	public void Action(Constants.AlertType alertType)
	{
		AlertBase alert = GetAlert(alertType);
		if (alert == null)
			return;

		alert.OnClickAlert();
		RefreshAll();
	}

	/// <summary>
	/// Shows the kinds with something new on the alert bar (the first three), or takes the bar down
	/// when there are none.
	/// </summary>
	public void RefreshAll()
	{
		List<Constants.AlertType> alertables = new List<Constants.AlertType>();
		if (_isInitialized)
		{
			foreach (AlertBase alert in _alerts.Values)
			{
				if (alertables.Count < AlertBarCount && alert.IsAlertableCondition())
					alertables.Add(alert._AlertType);
			}
		}

		if (alertables.Count == 0)
		{
			Hide();
			return;
		}

		Constants.AlertType[] types = new Constants.AlertType[AlertBarCount];
		for (int i = 0; i < AlertBarCount; i++)
			types[i] = i < alertables.Count ? alertables[i] : Constants.AlertType.None;

		UICtnAlert container = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICtnAlert.GetDefaultName()) as UICtnAlert;
		if (container == null)
			container = UICtnAlert.Create();
		if (container != null)
			container.SetAlert(types);
	}

	/// <summary>
	/// Takes the alert bar down.
	/// </summary>
	public void Hide()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICtnAlert.GetDefaultName()))
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UICtnAlert.GetDefaultName());
	}
}
