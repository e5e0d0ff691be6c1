/// <summary>
/// One kind of alert of the village alert bar. SetNewCondition reads the game's state (true when
/// there is something to tell); IsAlertableCondition says whether the alert is shown now;
/// clicking it or closing its content marks the state as seen.
/// </summary>
public class AlertBase
{
	public Constants.AlertType _AlertType { get; private set; }

	public AlertBase(Constants.AlertType alertType)
	{
		_AlertType = alertType;
	}

	public virtual void OnInitialize()
	{
	}

	public virtual bool SetNewCondition()
	{
		return false;
	}

	public virtual bool IsAlertableCondition()
	{
		return SetNewCondition();
	}

	public virtual void OnClickAlert()
	{
	}

	public virtual void OnCloseContent()
	{
	}
}
