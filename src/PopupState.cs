/// <summary>
/// Two popup states: Wait is 0 and the default, and Play is 1.
/// </summary>
public enum PopupState
{
	Wait,
	Play
}
