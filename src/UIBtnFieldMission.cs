/*
 * A floating button that opens the field mission popup when tapped, placed to the right of the
 * filled party state bar slots. Create builds the container through the base factory and then
 * calls Setup. Setup counts the leading non-null entries of UICtnPartyStateBar.slots and shifts
 * the button past them. SetMissionImage switches the icon animation by index.
 */
using UnityEngine;

public class UIBtnFieldMission : UIContainerBase
{
	static public string GetDefaultName()
	{
		return "UIBtnFieldMission";
	}
	
	static public UIBtnFieldMission Create()
	{
		// Setup reaches _btn through Reposition, so the child controls must already be bound when
		// this call is made.
		UIBtnFieldMission instance = UIContainerBase.Create<UIBtnFieldMission>(GetDefaultName(), 351018, false);
		instance.Setup();
		return instance;
	}

	#region set_child
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}
	
	protected override void SetChild()
	{
		_btn = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btn", OnClickDungeonMission);
		
		_imgMission = UIContainerRoot.FindChildComponent<PackedSprite>(_btn.transform, "_imgMission");
	}
	#endregion
	
	#region Button
	protected UIButton _btn;
	protected PackedSprite _imgMission;
	#endregion
	
	#region Setup
	public void Setup()
	{
		int count = 0;
		
		// Counts only the leading run of filled slots: the first null slot ends the count, so a
		// slot after a gap is not counted.
		for (int i = 0; i < UICtnPartyStateBar.slots.Length; i++)
		{
			if (UICtnPartyStateBar.slots[i] == null)
			{
				break;
			}
			
			count++;
		}
		
		// With no filled slot the button keeps its prefab position.
		if (count > 0)
		{
			Reposition(count);
		}
	}
	#endregion

	#region OnTouch
	private void OnClickDungeonMission(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			// Stops a second popup from stacking when the button is tapped while one is already
			// open.
			if( !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIFieldMissionPopup.GetDefaultName()) )
			{
				UIFieldMissionPopup.Create();
			}
		}
	}
	#endregion
	
	#region Independent Feature
	public void SetMissionImage(int index)
	{
		// The index becomes the animation name, e.g. 2 plays the animation named "2".
		_imgMission.PlayAnim( index.ToString() );
	}
	
	public void Reposition(int index)
	{
		Transform tr = _btn.transform;
		
		// X grows by 260 per counted slot from a base of 60, e.g. 2 slots give 60 + 2 * 260 = 580;
		// y and z are kept.
		Vector3 localPos = new Vector3(60 + index * 260, tr.localPosition.y, tr.localPosition.z);
		tr.localPosition = localPos;
	}
	#endregion
}
