/// <summary>
/// One kind of alert of the alert bar (Constants.AlertType): it works out from the game's state
/// whether there is something new to tell (SetNewCondition, IsAlertableCondition), opens the content
/// when its entry is tapped (OnClickAlert) and takes what is shown as seen once the content closes.
/// </summary>
public abstract class AlertBase
{
	public Constants.AlertType _AlertType { get; private set; }

	protected AlertBase(Constants.AlertType alertType)
	{
		_AlertType = alertType;
	}

	/// <summary>
	/// Reads the current condition; true when there is one to alert about.
	/// </summary>
	public abstract bool SetNewCondition();

	/// <summary>
	/// True when the current condition is one the player has not seen yet.
	/// </summary>
	public abstract bool IsAlertableCondition();

	public abstract void OnClickAlert();

	public abstract void OnCloseContent();

	/// <summary>
	/// Run once at login (AlertManager.Initialize); a kind may take part of the state at login as
	/// seen here.
	/// </summary>
	public virtual void OnInitialize()
	{
	}
}
