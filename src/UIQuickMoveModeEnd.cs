/*
 * Shows one button that ends quick-move mode by putting the village back into Active mode. Back
 * input is enabled and routed to the same OnClickPrev as a tap, so both give the same click
 * animation, sound and mode change.
 */
using UnityEngine;

public class UIQuickMoveModeEnd : UIContainerBase
{
	private UIButton _btnPre;

	public static string GetDefaultName()
	{
		return "UIQuickMoveModeEnd";
	}

	public static UIQuickMoveModeEnd Create()
	{
		UIQuickMoveModeEnd newContainer = Create<UIQuickMoveModeEnd>(GetDefaultName(), 351164);
		return newContainer;
	}
		
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}	

	public override void OnInputBack()
	{		
		OnClickPrev();
	}
	
	protected override void SetChild()
	{
		_btnPre = AddInputDelegate<UIButton>(transform, "_btnPre", OnClickEndButton);
		_btnPre.Text = LocalizationUtil.GetMent(920201001);
	}
	
	protected void OnClickEndButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Other UI targets are released before the shared handler runs.
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickPrev();
		}
	}

	void OnClickPrev()
	{
		UIContainerRoot.PlayClickAction(_btnPre.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		VillageManager.Instance.ChangeVillageMode(Constants.VillageModeState.Active);
	}
}
