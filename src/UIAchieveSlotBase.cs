/*
 * Shows one pooled achievement row.
 */
using System;
using UnityEngine;

/// <summary>
/// One pooled achievement row: its name, description and progress toward its complete value, and
/// its state (in progress, reward ready, complete). Its reward button asks the server for the
/// reward of this achievement; the achievement screen then marks it complete (SetStateComplete).
/// </summary>
public class UIAchieveSlotBase : UILItemChildContainerBase
{
	protected UIAchieveSlot _uiRoot;
	protected BTButton _btnBg;
	protected SpriteText _txtName;
	protected SpriteText _txtDescription;
	protected UIProgressBar _bar;
	protected SpriteText _txtBar;
	protected UIButton _btnReward;
	protected SimpleSprite _imgComplete;

	public AchievementInfo _curInfo;
	public UIAchieve.AchieveTabState _tabState;

	public UIAchieveSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	protected override void DetachChildObject()
	{
		if (_uiRoot == null)
		{
			// The component is looked up again when it was never cached.
			_uiRoot = _child.GetComponent<UIAchieveSlot>();
		}
		if (_uiRoot != null)
		{
			// The slot goes back to the pool under its type name, the same key GetChildResource
			// reads from.
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIAchieveSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIAchieveSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIAchieveSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIAchieveSlot).ToString()) as UIAchieveSlot;
		// A null result means there is no pooled slot to reuse.
		return slot == null ? null : slot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (_child == null)
		{
			return;
		}
		_uiRoot = _child.GetComponent<UIAchieveSlot>();
		if (_uiRoot == null)
		{
			// A child without the slot component is given one.
			_uiRoot = _child.AddComponent<UIAchieveSlot>();
		}
		_btnBg = UIContainerRoot.FindChildComponent<BTButton>(_child.transform, "_btnBg");
		// The name, bar and buttons are looked up under _btnBg, not under the child root.
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtName");
		_txtDescription = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtDescription");
		_bar = UIContainerRoot.FindChildComponent<UIProgressBar>(_btnBg.transform, "_bar");
		_txtBar = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtBar");
		_btnReward = UIContainerRoot.FindChildComponent<UIButton>(_btnBg.transform, "_btnReward");
		// The reward handler is bound here, each time a child object is set.
		_btnReward.SetInputDelegate(OnClickReward);
		_imgComplete = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgComplete");
	}

	protected override void Initialize()
	{
		if (_curInfo == null)
		{
			// With no info set, the row keeps its previous text.
			return;
		}

		_txtName.Text = _curInfo._AchievementTableInfo._Name;
		_txtDescription.Text = _curInfo._AchievementTableInfo._Description;

		int completeValue = Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curInfo._tableCode, "complete_value"));
		// Progress is the ratio of RequireValue to complete_value, clamped: 30 of 120 gives 0.25,
		// 150 of 120 gives 1, and a complete value of 0 or less gives 1.
		float rate = completeValue > 0 ? Mathf.Clamp01((float)_curInfo._RequireValue / completeValue) : 1f;
		_bar.Value = rate;
		// The bar text shows the raw numbers, for example "30 / 120", and is not clamped.
		_txtBar.Text = _curInfo._RequireValue.ToString() + " / " + completeValue.ToString();

		SetState(_curInfo._State);
	}

	protected void SetState(AchieveState state)
	{
		// The reward button shows only for GetReady, the complete mark only for Complete, and the
		// bar for every state except Complete.
		_btnReward.gameObject.SetActive(state == AchieveState.GetReady);
		_imgComplete.gameObject.SetActive(state == AchieveState.Complete);
		_bar.gameObject.SetActive(state != AchieveState.Complete);
	}

	public void InsertItem(AchievementInfo info, UIAchieve.AchieveTabState tabState)
	{
		_curInfo = info;
		_tabState = tabState;
		// The row is marked initialized before the child is enabled, so the data set above is
		// ready for it.
		_isInit = true;
		EnableChildObject();
		if (_uiLitemRoot != null)
		{
			// The list's clip rect is refreshed so that the new row is clipped correctly.
			_uiLitemRoot.RefreshClipedRect();
		}
	}

	/// <summary>
	/// Shows the reward of this row as taken.
	/// </summary>
	public void SetStateComplete()
	{
		if (_curInfo != null)
		{
			// The data is marked complete even when the row has no child, so it shows complete the
			// next time it is built.
			_curInfo._State = AchieveState.Complete;
		}
		if (_child != null)
		{
			SetState(AchieveState.Complete);
		}
	}

	protected void OnClickReward(ref POINTER_INFO ptr)
	{
		// Only a tap on a row that is in GetReady sends a request.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || _curInfo == null || _curInfo._State != AchieveState.GetReady)
		{
			return;
		}
		// All other pointer targets are released except this pointer.
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		// The button stays disabled until the reply arrives, which blocks a second request.
		_btnReward.controlIsEnabled = false;
		// The achievement screen is told which achievement this is before the request is sent.
		UIAchieve.CallSetTargetAchieve(_curInfo);
		ProtocolManager.Instance.achievementProtocol.RequestAchiveReward(new System.Collections.Generic.List<AchievementInfo> { _curInfo },
			(isSuccess) =>
			{
				_btnReward.controlIsEnabled = true;
				if (isSuccess)
				{
					UIAchieve ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIAchieve.GetDefaultName()) as UIAchieve;
					if (ui != null)
					{
						// On success the achievement screen marks the slot as complete.
						ui.SetSlotComplete();
					}
					UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
				}
			});
	}
}
