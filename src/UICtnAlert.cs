/*
 * Shows up to three alert buttons, each set up from one alert type or hidden for None, and
 * refreshes through AlertManager.
 */
using UnityEngine;

public class UICtnAlert : UIContainerBase
{
	protected UIBtnAlert[] _btns;

	///////////////////////////////////////////////////////////////////////////////////////////////
	// Static
	///////////////////////////////////////////////////////////////////////////////////////////////
	public static string GetDefaultName()
	{
		return "UICtnAlert";
	}

	public static UICtnAlert Create()
	{
		UICtnAlert container = Create<UICtnAlert>(GetDefaultName(), 351238);

		return container;
	}

	protected override void SetActivatedInputBack()
	{
		// This container does not handle the back key.
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		_btns = new UIBtnAlert[3];
		for (int i = 0; i < _btns.Length; i++)
		{
			// Buttons are found under the Offset child as UIBtnAlert_0 to UIBtnAlert_2, and each
			// starts hidden.
			_btns[i] = UIContainerRoot.FindChildComponent<UIBtnAlert>(transform.FindChild("Offset"), "UIBtnAlert_" + i.ToString());

			_btns[i].Init(this);
			_btns[i].IsVisible = false;
		}
	}

	public void SetAlert(Constants.AlertType[] types)
	{
		// The array must match the three buttons by index; any other length is ignored and leaves
		// the buttons as they were.
		if (types == null || types.Length != 3)
			return;

		for (int i = 0; i < _btns.Length; i++)
		{
			if (types[i] == Constants.AlertType.None)
			{
				_btns[i].Clear();
				_btns[i].IsVisible = false;
			}
			else
			{
				_btns[i].IsVisible = true;
				_btns[i].Setup(types[i]);
			}
		}
	}

	public override void Refresh()
	{
		SingletonGameObjectBase<AlertManager>.Instance.RefreshAll();
	}
}
