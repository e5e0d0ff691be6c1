/// <summary>
/// UI object contract: visibility and enable flags, plus open, close, tween and refresh calls.
/// </summary>
public interface IUIObjectBase
{
	bool IsVisible
	{
		get;
		set;
	}

	bool ControlIsEnable
	{
		get;
		set;
	}

	void Open();

	void Close();

	void ShowTween();

	void HideTween();

	void Refresh();
}
