/// <summary>
/// A popup waiting its turn in PopupManager: its kind and the action that shows it.
/// </summary>
public class PopupInfo
{
	public PopupType _Type { get; private set; }
	public System.Action _ShowAction { get; private set; }

	public PopupInfo(PopupType type, System.Action showAction)
	{
		_Type = type;
		_ShowAction = showAction;
	}
}
