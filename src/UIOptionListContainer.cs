/*
 * Shows the option rows of one equipment item, each with a grade badge, option text and a lock
 * toggle, and keeps at least one present option unlocked. Awake builds OPTION_MAX OptionList rows
 * from named child objects. SetData then fills them from an EquipmentItem: present options are
 * shown, open slots get a greyed next-rank hint, and the rest stay empty. A tap on a row's lock
 * button goes through OptionList.execute to OnClickOptionLock, which flips the lock image and
 * reports the new state to the delegate given to SetCmdLockStateNoti.
 */
using UnityEngine;

public class UIOptionListContainer : UIContainerRoot
{
	/// <summary>
	/// One option row, holding its own index and the owning container so its tap handler can call
	/// back into OnClickOptionLock.
	/// </summary>
	public class OptionList
	{
		public Transform _transform;
		public UIButton _btnLock;
		public PackedSprite _imgLock;
		public PackedSprite _imgGrade;
		public UIText _txtOption;
		public bool _changeAble = false;

		private int _idx = 0;
		private UIOptionListContainer _wnd;

		public OptionList ()
		{
		}

		public void SetCmd(int idx, UIOptionListContainer wnd)
		{
			_idx = idx;
			_wnd = wnd;
		}
		
		public void SetChangeAble(bool changeAble)
		{
			_changeAble = changeAble;
		}

		public bool GetChangeAble()
		{
			return _changeAble;
		}

		/// <summary>
		/// Input delegate bound to the row's lock button; only taps act, and a row whose option
		/// cannot be changed shows a warning popup instead of toggling. After the toggle it
		/// refreshes the UIItemOptionChange container.
		/// </summary>
		public void execute(ref POINTER_INFO ptr)
		{
			if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
				return;

			if(!_changeAble)
			{
				UISystemFadeOutPopUp.Warning(920845011);
				return;
			}

			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id );

			if(_wnd == null)
				return;

			_wnd.OnClickOptionLock(_idx);
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIItemOptionChange.GetDefaultName());
		}

		/// <summary>
		/// A row counts as locked only while its lock image is active in the hierarchy and on
		/// animation frame 1; frame 0 is the unlocked image.
		/// </summary>
		public bool IsLock()
		{
			if(_imgLock == null || !_imgLock.gameObject.activeInHierarchy)
				return false;

			return (_imgLock.CurAnimIndex == 1);
		}

		public void UnLock(bool unlock)
		{
			_imgLock.PlayAnim(unlock ? 0 : 1);
		}

		/// <summary>
		/// When the lock image is shown, a row that cannot be changed starts on frame 1, so IsLock
		/// and GetLockCount treat it as locked.
		/// </summary>
		public void Enable(EquipmentItem target, int optionCode, bool lockImgEnable = true)
		{
			_imgLock.gameObject.SetActive(lockImgEnable);
			if(lockImgEnable)
				_imgLock.PlayAnim(_changeAble ? 0 : 1);
			RefreshOption(target, optionCode);
		}

		/// <summary>
		/// A positive item code shows a grey hint naming that item's rank; zero or less clears the
		/// text. Hiding the lock image also makes IsLock return false for this row.
		/// </summary>
		public void Disable(int itemCode)
		{
			if(itemCode > 0)
			{
				string tempMent = LocalizationUtil.GetMent(920204108);
				int rankCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "item_rank_code");
				string keyname = LocalizationUtil.FindName(rankCode);
				_txtOption.SetFontColor(128, 128, 128);
				_txtOption.Text = GameUtil.InsertName(tempMent, new string[]{keyname});
			}
			else
				_txtOption.Text = string.Empty;
			
			_imgGrade.PlayAnim(0);
			_imgLock.gameObject.SetActive(false);
		}

		public void RefreshOption(EquipmentItem target, int optionCode)
		{
			if(optionCode > 0)
			{
				EquipItemOption option = new EquipItemOption(optionCode);
				float curvalue = target.GetOptionValue(optionCode);
				if(option.GetBuffValueType == EquipItemTableInfo.E_ValueType.PERCENT)
					curvalue *= 100f;

				_txtOption.SetFontColor(255, 255, 255);
				_txtOption.Text = GameUtil.InsertName(option.GetName, new string[]{curvalue.ToString()});

				// Grades pair up onto badge frames 1 to 5, so grade 7 plays frame 4; grades
				// outside 1 to 10 keep frame 0.
				int animIdx = 0;
				switch(option.Grade)
				{
				case 1: 
				case 2: 
					animIdx = 1;
					break;
				case 3: 
				case 4:
					animIdx = 2;
					break;
				case 5: 
				case 6:
					animIdx = 3;
					break;
				case 7: 
				case 8:
					animIdx = 4;
					break;
				case 9: 
				case 10:
					animIdx = 5;
					break;
				}
				_imgGrade.PlayAnim(animIdx);
			}
		}
	}

	public delegate void CmdLockStateNoti(int idx, bool islock);
	private CommandPattern _cmdLockStateNoti = null;
	private CmdLockStateNoti _cmd = null;

	public OptionList[] _groupTargetOption = null;
	public readonly int OPTION_MAX = 5;

	EquipmentItem _target = null;

	void Awake()
	{
		Initialize();
	}

	public static string GetDefaultName()
	{
		return "UIOptionListContainer";
	}

	/// <summary>
	/// Row i is read from the child "_optionGroup_i" under "_imgOptionBG", so the prefab must hold
	/// OPTION_MAX such groups.
	/// </summary>
	private void Initialize()
	{
		BTButton container = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgOptionBG");

		_groupTargetOption = new OptionList[OPTION_MAX];
		for(int i = 0; i < OPTION_MAX; i++)
		{
			_groupTargetOption[i] = new OptionList(); 
			_groupTargetOption[i].SetCmd(i, this);
			_groupTargetOption[i]._transform = UIContainerRoot.FindChildComponent<Transform>(container.transform, "_optionGroup_"+i).transform;
			_groupTargetOption[i]._btnLock = UIContainerRoot.AddInputDelegate<UIButton>(_groupTargetOption[i]._transform, "_btnLock", new EZInputDelegate(_groupTargetOption[i].execute));
			_groupTargetOption[i]._imgLock = UIContainerRoot.FindChildComponent<PackedSprite>(_groupTargetOption[i]._transform, "_imgLock");
			_groupTargetOption[i]._imgGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_groupTargetOption[i]._transform, "_imgOptionGradeBG");
			_groupTargetOption[i]._txtOption = UIContainerRoot.FindChildComponent<UIText>(_groupTargetOption[i]._imgGrade.transform, "_txtValue");
		}
	}

	/// <summary>
	/// Returns null when the resource does not load; otherwise places it under parent at the given
	/// position with z of -30 and unit scale.
	/// </summary>
	public static UIOptionListContainer Create(Transform parent, Vector2 pos)
	{
		GameObject goPrefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(568314, null, true) as GameObject;

		if(goPrefab == null)
			return null;

		UIOptionListContainer wnd = goPrefab.GetComponent<UIOptionListContainer>();
		wnd.transform.parent = parent;
		wnd.transform.localPosition = new Vector3(pos.x, pos.y, -30f);
		wnd.transform.localScale = new Vector3(1f, 1f, 1f);

		return wnd;
	}

	public void SetCmdLockStateNoti(CmdLockStateNoti cmd)
	{
		_cmd = cmd;
	}

	/// <summary>
	/// Keeps the target even when it is null, so later clicks see no item; returns whether any row
	/// holds a changeable option that is not locked.
	/// </summary>
	public bool SetData(EquipmentItem target, bool lockImgEnable = true)
	{
		_target = target;

		if(target == null)
			return false;

		int curOptionCount = target.GetOptionCount();
		int maxOptionCount = target._ItemTableInfo.MaxOptionCount;
		int itemCode = target._ItemCode;
		int optionCode;

		bool bChangeAble = false;
		bool imgEnable = false;
		for(int i = 0; i < OPTION_MAX; i++)
		{
			optionCode = target.GetOptionCode(i);
			// Changeability is updated only for present option codes, so a row without an option
			// keeps the value it was given earlier.
			bChangeAble = false;

			if(optionCode > 0)
			{
				bChangeAble = EquipItemOption.GetOptionData(optionCode).OptionChangeAble;
				_groupTargetOption[i].SetChangeAble(bChangeAble);
			}

			if(i < curOptionCount)
			{
				_groupTargetOption[i].Enable(target, optionCode, lockImgEnable);
			}
			else if(i < maxOptionCount)
			{
				itemCode = SingletonBase<ItemManager>.Instance.GetNextRankCode(itemCode);
				_groupTargetOption[i].Disable(itemCode);
			}
			else
				_groupTargetOption[i].Disable(0);

			if(!_groupTargetOption[i].IsLock() && optionCode > 0 && bChangeAble)
				imgEnable = true;
		}

		return imgEnable;
	}

	public void RefreshOption(EquipmentItem target)
	{
		for(int i = 0; i < OPTION_MAX; i++)
		{
			_groupTargetOption[i].RefreshOption(target, target.GetOptionCode(i));
		}
	}

	public bool IsLock(int idx)
	{
		if(idx < 0 || idx >= _groupTargetOption.Length)
			return false;

		return _groupTargetOption[idx].IsLock();
	}

	public void Disable()
	{
		for(int i = 0; i < OPTION_MAX; i++)
		{
			_groupTargetOption[i].Disable(0);
		}
	}

	public bool GetChangeAble(int idx)
	{
		if(idx < 0 || idx >= _groupTargetOption.Length)
			return false;
		
		return _groupTargetOption[idx].GetChangeAble();
	}

	public void UnLock(int idx, bool unlock)
	{
		_groupTargetOption[idx].UnLock(unlock);
	}

	public int GetLockCount()
	{
		int count = 0;
		for(int i = 0; i < OPTION_MAX; i++)
		{
			if(_groupTargetOption[i].IsLock())
				count++;
		}
		return count;
	}

	/// <summary>
	/// At least one present option must stay unlocked, so with fewer than two options nothing can
	/// be locked.
	/// </summary>
	public void OnClickOptionLock(int idx)
	{
		if(_target == null)
			return;

		int usableCount = _target.GetOptionCount() - 1;
		if(usableCount < 1)
			return;

		// Counts locks as they would be after the toggle, with this row adding one only if it is
		// about to become locked. With 3 options and 2 other rows locked, locking a third gives 3,
		// above the limit of 2, so the tap is ignored.
		int cntLock = _groupTargetOption[idx].IsLock() ? 0 : 1;
		for(int i = 0; i < OPTION_MAX; i++)
		{
			if(idx == i)
				continue;

			if(_groupTargetOption[i].IsLock())
				cntLock++;
		}

		if(cntLock > usableCount)
			return;

		_groupTargetOption[idx]._imgLock.PlayAnim(_groupTargetOption[idx].IsLock() ? 0 : 1);

		if(_cmd != null)
			_cmd(idx, _groupTargetOption[idx].IsLock());
	}
}
