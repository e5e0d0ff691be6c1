/*
 * Shows an option change as two lists, TARGET before and RESULT after. The owner fills TARGET with
 * isInit, copies its lock states, then fills RESULT. Retry re-checks the cost and sends another
 * change with the TARGET list's locks, asking for confirmation when an unlocked option would drop
 * in grade. Apply sends SendOptionRevert with the result item's index and closes; Close shows a
 * message and closes.
 */
using UIEquip;
using UnityEngine;

public class UIItemOptionChangeResult : UIContainerBase
{
	/// <summary>
	/// Indexed by eGROUP and sized in SetChild.
	/// </summary>
	private EquipmentItem[] _item		= null;
	private UIOptionListContainer[] _optionList;
	
	private UIButton _btnRetry	= null;

	/// <summary>
	/// Set only by SetData with isInit; RefreshUI restores TARGET from it.
	/// </summary>
	private EquipmentItem initItem = null;
	
	public enum eGROUP
	{
		TARGET,
		RESULT,
		
		MAX,
	}

	public static string GetDefaultName()
	{
		return "UIItemOptionChangeResult";
	}

	// 스태틱 스폰 함수
	public static UIItemOptionChangeResult Create()
	{
		UIItemOptionChangeResult uiContainer = UIContainerBase.Create<UIItemOptionChangeResult>(GetDefaultName(), UIConstants.eDepth.Popup);

		return uiContainer;
	}
	
	// Back 버튼 재정의
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	
	protected override void _Awake()
	{
		Open();
	}
		
	public override void Refresh()
	{
		if(this.transform.gameObject.activeInHierarchy == false)
			return;
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	/// <summary>
	/// An out-of-range group is ignored; a null item is stored but leaves its list unchanged.
	/// RESULT lists get false as the second argument, others true.
	/// </summary>
	public void SetData(eGROUP t, EquipmentItem item, bool isInit = false)
	{
		if(isInit)
		{
			initItem = item;
		}

		int index = (int)t;
		if(index < 0 || index >= _item.Length)
		{
			return ;
		}

		_item[index] = item;

		if(item == null)
		{
			return ;
		}

		_optionList[index].SetData( item, t == eGROUP.RESULT ? false : true );
	}

	/// <summary>
	/// Only the TARGET list, index 0, reports lock changes back to the owner.
	/// </summary>
	public void CmdOptionLockStateNoti(UIOptionListContainer.CmdLockStateNoti cmd)
	{
		_optionList[0].SetCmdLockStateNoti(cmd);
	}	

	public void CloneLockState(UIOptionListContainer src, eGROUP t = eGROUP.TARGET)
	{
		int index = (int)t;
		if(index < 0 || index >= _item.Length)
		{
			return ;
		}

		// Copies the first five lock flags, inverted for UnLock.
		for(int i = 0; i < 5; ++i)
		{
			_optionList[index].UnLock(i, !src.IsLock(i));
		}
	}

	protected override void SetChild()
	{
		base.SetChild();

		_item = new EquipmentItem[(int)eGROUP.MAX];

		Transform imgBg	= UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_imgBG").transform;
		_btnRetry = UIContainerRoot.SetInputDelegate<UIButton>(imgBg, "_btnRetry", OnClickRetry);
		UIContainerRoot.SetInputDelegate<UIButton>(imgBg, "_btnClose", OnClickClose);
		UIContainerRoot.SetInputDelegate<UIButton>(imgBg, "_btnApply", OnClickApply);

		_optionList = new UIOptionListContainer[(int)eGROUP.MAX];
		Transform optionGroup = UIContainerRoot.FindChildComponent<Transform>(this.transform, "_posTarget");
		_optionList[(int)eGROUP.TARGET] = UIOptionListContainer.Create(optionGroup, Vector2.zero);
		optionGroup = UIContainerRoot.FindChildComponent<Transform>(this.transform, "_posResult");
		_optionList[(int)eGROUP.RESULT] = UIOptionListContainer.Create(optionGroup, Vector2.zero);
		
		UIContainerRoot.TransformEffect(this.transform);
	}
	
	/// <summary>
	/// A null result returns; otherwise TARGET is reset from initItem and RESULT shows the new
	/// item.
	/// </summary>
	public void RefreshUI(EquipmentItem optionEquipmentItem = null)
	{
		if(optionEquipmentItem == null)
		{
			return;
		}
		
		_optionList[(int)eGROUP.TARGET].RefreshOption(initItem);
		this._item[(int)eGROUP.TARGET] = initItem;


		_optionList[(int)eGROUP.RESULT].RefreshOption(optionEquipmentItem);
		this._item[(int)eGROUP.RESULT] = optionEquipmentItem;
	}

	private void CmdSendOptionChange()
	{
		// 전송
		EquipmentItem target = _item[(int)eGROUP.TARGET];
		EquipmentItem result = _item[(int)eGROUP.RESULT];
		UIOptionListContainer optList = _optionList[(int)eGROUP.TARGET];

		bool check = false;
		// Unlocked options are compared by grade at the same index; locked ones are skipped.
		for(int i = 0; i < target.GetOptionCount(); ++i)
		{
			if(optList.IsLock(i))	continue;
			
			int targetGrade = EquipItemOption.GetOptionData(target.GetOptionCode(i)).Grade;
			int resultGrade = EquipItemOption.GetOptionData(result.GetOptionCode(i)).Grade;
			
			// Target grade 3 against result grade 2 sets the flag; the send then waits behind a
			// confirmation popup.
			if(targetGrade > resultGrade)
			{
				check = true;
				break;
			}
		}

		if(check)
		{
			SystemPopupInfo info = new SystemPopupInfo(920845007, ()=> 
			{
				SingletonBase<ItemManager>.Instance._EquipOptionChangeController.SendOptionChange(
					target._ItemIdx, 
					optList.IsLock(0),
					optList.IsLock(1),
					optList.IsLock(2),
					optList.IsLock(3),
					optList.IsLock(4));
			});
			
			UISystemPopUp.Show(info);
		}
		else
		{
			// With no grade drop the request goes out at once with the same lock flags.
			SingletonBase<ItemManager>.Instance._EquipOptionChangeController.SendOptionChange(
				target._ItemIdx, 
				optList.IsLock(0),
				optList.IsLock(1),
				optList.IsLock(2),
				optList.IsLock(3),
				optList.IsLock(4));

		}
	}

	private void OnClickRetry(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) 
			return;

		EquipmentItem result = _item[(int)eGROUP.RESULT];
		UIOptionListContainer optList = _optionList[(int)eGROUP.TARGET];

		// The cost is checked against the TARGET list's lock count, matching the locks that are sent.
		bool check = SingletonBase<ItemManager>.Instance._EquipOptionChangeController.CheckCondition(result, optList.GetLockCount(), CmdSendOptionChange);
		
		if(check == false)
		{
			return ;
		}

		CmdSendOptionChange();
	}

	private void OnClickApply(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) 
			return;
		
		// 전송
		EquipmentItem result = _item[(int)eGROUP.RESULT];
		
		// The message is shown and the popup closes right after the request.
		SingletonBase<ItemManager>.Instance._EquipOptionChangeController.SendOptionRevert(result._ItemIdx);

		UISystemFadeOutPopUp.Warning(920845003);
		
		CloseProccess();
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) 
			return;
		
		// Closing shows a message and ends the popup without sending anything.
		UISystemFadeOutPopUp.Warning(920845004);
		
		CloseProccess();
	}
}
