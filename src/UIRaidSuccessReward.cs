/*
 * Popup that shows a boss raid reward: four reward rows, a tip text, the raid start time, and the
 * monster name with the raid result. Create builds the container and calls Setup, which fills
 * everything from BossRaidManager's _RaidInfo and opens it. Closing by the close button or by back
 * input goes through CloseProccess, which clears the reward in BossRaidManager, asks it to check
 * rewards again and destroys this container.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class UIRaidSuccessReward : UIContainerBase {
	protected UIButton _btnOutBg;			// 외부 뒷배경 버튼
	protected BTButton _btBg;						// 뒷배경 버튼
	protected BTButton _btInBg;					// 내용 배경
	protected SpriteText _txtDate;			// 날짜
	protected SpriteText _txtState;			// 레이드 결과
	protected UIButton _btnClose;				// 닫기 버튼
	protected SpriteText _txtTitle;			// 제목
	protected SpriteText _txtTip;				// 팁
	protected List<UIBtnRaidSuccessReward> _btnList;// 랭킹리스트
		
	public static string GetDefaultName()		{return "UIRaidSuccessReward";}

	public UIRaidSuccessReward() {}

	/// <summary>
	/// Turns on back-input handling, which OnInputBack answers by closing the popup.
	/// </summary>
	protected override void SetActivatedInputBack() {
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack() {
		Close();
	}

	protected override void _Awake() {}

	protected override void CloseProccess() {
		// The reward is cleared before CheckRaidReward runs, and the container is destroyed last.
		SingletonGameObjectBase<BossRaidManager>.Instance.ClearRaidReward(0);
		SingletonGameObjectBase<BossRaidManager>.Instance.CheckRaidReward();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIRaidSuccessReward Create() {
		UIRaidSuccessReward ui = UIRaidSuccessReward.Create<UIRaidSuccessReward>(GetDefaultName(), 4483, false, null);
		ui.Setup();

		return ui;
	}

	// 자식 설정
	protected override void SetChild() {
		base.SetChild();

		_btnOutBg					= UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnOutBg");
		_btBg					= UIContainerRoot.FindChildComponent<BTButton>(transform, "_btBg");
		// Lookups are nested: _btInBg is found under _btBg, and the date, state and tip texts
		// under _btInBg, so _btBg and _btInBg must be resolved first.
		_btInBg 				= UIContainerRoot.FindChildComponent<BTButton>(_btBg.transform, "_btInBg");
		_txtDate				= UIContainerRoot.FindChildComponent<SpriteText>(_btInBg.transform, "_txtDate");
		_txtState 				= UIContainerRoot.FindChildComponent<SpriteText>(_btInBg.transform, "_txtState");
		_btnClose				= UIContainerRoot.AddInputDelegate<UIButton>(_btBg.transform, "_btnClose", OnClickClose);
		_txtTitle				= UIContainerRoot.FindChildComponent<SpriteText>(_btBg.transform, "_txtTitle");
		_txtTip					= UIContainerRoot.FindChildComponent<SpriteText>(_btInBg.transform, "_txtTip");
	}

	// 초기화
	public void Setup() {
		// The list is created on first use, and on later runs it is emptied before four new rows
		// are added.
		if(null == _btnList) {
			_btnList = new List<UIBtnRaidSuccessReward>();
		}

		if(0 < _btnList.Count) {
			_btnList.Clear();
		}

		for(int i=0;i<4;++i) {
			_btnList.Add(UIBtnRaidSuccessReward.Create(_btInBg.transform, i));
		}

		// Row order is fixed: round rank, round damage, clear rank, then clear damage reward.
		_btnList[0].SetInfo(SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RoundRankReward, false);
		_btnList[1].SetInfo(SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RoundDamageReward, false);
		_btnList[2].SetInfo(SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RoundClearRankReward, false);
		_btnList[3].SetInfo(SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RoundClearDamageReward, false);

		_txtTitle.Text = LocalizationUtil.GetMent(920278401);

		// One StringBuilder is reused for the tip, date and state texts; setting Length to 0
		// empties it between them.
		StringBuilder sb = new StringBuilder();
		sb.Append(LocalizationUtil.GetMent(920278413));
		sb.Append("\n");
		sb.Append(LocalizationUtil.GetMent(920278414));
		sb.Append("\n");
		sb.Append(LocalizationUtil.GetMent(920278415));
		sb.Append("\n");
		sb.Append(LocalizationUtil.GetMent(920278416));

		_txtTip.Text = sb.ToString();

		sb.Length = 0;

		Open();

		RaidInfo info = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo;

		if(null != info) {
			// The start time is shown in local time as two-digit fields, e.g. 3 March 9:05 gives
			// "03/03 09:05", followed by a localized suffix.
			System.DateTime raidStartTime = info._RewardRaidStartTime.ToLocalTime();
			
			sb.Append(raidStartTime.Month.ToString("00"));
			sb.Append("/");
			sb.Append(raidStartTime.Day.ToString("00"));
			sb.Append(" ");
			sb.Append(raidStartTime.Hour.ToString("00"));
			sb.Append(":");
			sb.Append(raidStartTime.Minute.ToString("00"));
			sb.Append(" ");
			sb.Append(LocalizationUtil.GetMent(920278402));
			_txtDate.Text = sb.ToString();
			sb.Length = 0;

			// With no raid code, the state text is left unset and the return also skips the sound
			// at the end.
			if(0 == info._RewardRaidCode) {
				return;
			}
			
			// The monster name takes two lookups: raid code to monster_code, then monster_code to
			// easy_data_code, whose name is shown.
			int monsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(info._RewardRaidCode, "monster_code");
			int easyDataCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monsterCode, "easy_data_code");
			
			// Bracketed color tags set the name in white, then the result in green for Clear or
			// red for Fail; any other status leaves only the name.
			sb.Append("[#FFFFFF]");
			sb.Append(LocalizationUtil.FindName(easyDataCode));
			sb.Append(" ");
	
			// 레이드 결과
			switch(info._RewardRaidStatus) {
			case (int)eBossRaidResult.Clear :
				sb.Append("[#00FF00]");
				sb.Append(LocalizationUtil.GetMent(920278403));
				break;
			case (int)eBossRaidResult.Fail :
				sb.Append("[#FF0000]");
				sb.Append(LocalizationUtil.GetMent(920278404));
				break;
			}
			
			_txtState.Text = sb.ToString();
			sb.Length = 0;
		}

		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_vip);
	}

	#region
	protected void OnClickClose(ref POINTER_INFO ptr) {
		// Only a tap closes; other pointer events are ignored.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);
			Close();
		}
	}
	#endregion
}
