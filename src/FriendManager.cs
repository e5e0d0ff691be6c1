/*
 * Holds the client-side friend state: the friend, waiting, requested, search, recommended and
 * nearby lists, plus current and maximum counts for friends, deletions and stamina sends, which
 * setters fill from outside. Actions such as invite, accept, delete and send stamina check these
 * counts and states locally, show a system popup when something blocks them, and otherwise call
 * the friend protocol and refresh the friend UI in its callback. Update drives two timers that
 * request the server time: one is updated every frame, the other only while needSynList holds
 * countdowns, which Update decrements and removes at zero. The nearby region registers handlers
 * with NearbyMsgManager, publishes the hero's data as JSON and keeps _BluetoothFindList in step
 * with find and lost messages.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using HS.Protocol.JobForReal;

public class FriendManager : SingletonGameObjectBase<FriendManager> {

	/// <summary>
	/// Matches the five entries of NearestRewardCodes; GetShowRewardIndex loops over this many
	/// tiers.
	/// </summary>
	public const int	MAX_REWARD = 5;
	public		int		_MaxSendFriendCount = 50;
	
    public int _MaxFriendCount { get; protected set; }
	/// <summary>
	/// Derived from the list, so it follows additions and removals in _MyFriendList without a
	/// setter.
	/// </summary>
	public int _CurrentMyFriendCount { get { return _MyFriendList._friendCount; } }
    public int _CurDelFriendCount { get; protected set; }
    public int _MaxDelFriendCount { get; protected set; }
    public int _CurSendFriendCount { get; protected set; }

	/// <summary>
	/// Count before the latest SetNearestFriendCount call; GetShowRewardIndex compares it with the
	/// new count.
	/// </summary>
	private int			_OldBluetoothFriendCount;
	public  int			_CurrentBluetoothFriendCount { get; set; }

    public MyFriendList _MyFriendList { get; protected set; }
    public SearchCharacterList _SearchCharacterList { get; protected set; }
    public WaitConfirmFriendList _WaitConfirmFirendList { get; protected set; }
    public OnlineGameFriendList _OnlineGameFriendList { get; protected set; }
    public RecommendFriendList _RecommendFriendList { get; protected set; }
    public BluetoothFindList _BluetoothFindList { get; protected set; }
    public RequestedFirendList _RequestedFirendList { get; protected set; }
	/// <summary>
	/// Checked together with _RequestedFirendList by GetFriendshipState; membership in either one
	/// makes a sequence RequestedFriendship.
	/// </summary>
	public List<int>		_requestedFriendSeqs;
    protected float _LatestTimeStart;
	/// <summary>
	/// Whole seconds since SetLatestCheckTime, using unscaled real time; Convert.ToInt32 rounds to
	/// nearest with ties to even, so 2.5 s reads 2 and 3.5 s reads 4. Before any
	/// SetLatestCheckTime, the start is 0, which gives the time since startup.
	/// </summary>
	public int _LatestTime { get { return Convert.ToInt32(Time.realtimeSinceStartup - _LatestTimeStart); } }
	
	// 보내야할거 리스트
	public Dictionary<int, float>	needSynList = new Dictionary<int, float>();

	protected TimedUpdater _sysServerTimer;
	protected TimedUpdater _sysPurchaseTimer;

	/// <summary>
	/// ai 초대 잔여 횟수
	/// </summary>
	public int AIInviteLeftCount = 0;

	/// <summary>
	/// Data table row codes for the nearby reward slots; GetNearestFriendRewardCount and
	/// GetNearestFriendRewardCode read a slot's complete_value and reward_code from these rows.
	/// </summary>
	public int[] NearestRewardCodes = new int[] {
		561000001
		, 561000002
		, 561000003
		, 561000004
		, 561000005
	};

	public bool	_IsSetDummyAIData;

	public FriendManager()
	{
        _MyFriendList = new MyFriendList();
        _SearchCharacterList = new SearchCharacterList();
        _WaitConfirmFirendList = new WaitConfirmFriendList();
        _RequestedFirendList = new RequestedFirendList();
		_requestedFriendSeqs = new List<int>();
        _OnlineGameFriendList = new  OnlineGameFriendList();
        _RecommendFriendList = new RecommendFriendList();
        _BluetoothFindList = new BluetoothFindList();
		_sysServerTimer = new TimedUpdater(60f, SendSysServerTime);
		_sysPurchaseTimer = new TimedUpdater(5f, SendSyncPurchaseTime);
		// The first server sync runs 10 seconds after the first Update and does not wait for the timer.
	}

	/// <summary>
	/// Lets Update start FirstSend exactly once, on the first frame this component updates.
	/// </summary>
	private bool _firstSendStarted;

	public IEnumerator FirstSend()
	{
		yield return new WaitForSeconds(10f);
		SendSysServerTime();
	}

	private void Update()
	{
		if(!_firstSendStarted)
		{
			_firstSendStarted = true;
			StartCoroutine(FirstSend());
		}

		if(_sysServerTimer != null)
		{
			_sysServerTimer.Update();
		}

		if(_sysPurchaseTimer != null)
		{
			if(needSynList.Count > 0)
			{
				// Keys are copied first because the loop changes and removes dictionary entries,
				// which would invalidate an enumerator over needSynList.Keys.
				List<int> characterCodes = new List<int>(needSynList.Keys);
				_sysPurchaseTimer.Update();

				for(int i = 0; i < characterCodes.Count; i++)
				{
					// Counts each entry down by frame time and removes it on the frame after it
					// drops to zero or below; e.g. 0.03 with deltaTime 0.02 becomes 0.01, then
					// -0.01, and is removed on the next frame, so the purchase timer keeps
					// updating through those frames.
					if(needSynList[characterCodes[i]] > 0f)
					{
						needSynList[characterCodes[i]] -= Time.deltaTime;
					}
					else
					{
						needSynList.Remove(characterCodes[i]);
					}
				}
			}
		}
	}

	//씬이동 할때 캔슬해 주는 코드
	public override void Release()
	{
		base.Release();
		// Pending countdowns are dropped, so no purchase sync continues after release.
		needSynList.Clear();
	}

	public void SendUpdateProtocol(Action afterAction = null)
	{
		// Same request as SendSysServerTime, but afterAction also runs on success; on failure
		// neither the menu refresh nor afterAction runs.
		ProtocolManager.Instance.couponProtocol.RequestSysServerTime((bool isSuccess) => {
			if(isSuccess)
			{
				UIVillageMenu.RefreshFriendCount();

				if(afterAction != null)
				{
					afterAction();
				}
			}
		});
	}

	private void SendSysServerTime()
	{
		ProtocolManager.Instance.couponProtocol.RequestSysServerTime((bool isSuccess) => {
			if(isSuccess)
			{
				UIVillageMenu.RefreshFriendCount();
			}
		});
	}

	private void SendSyncPurchaseTime()
	{
		if(needSynList.Count > 0)
		{
			// Fires the request with no callback, and only while some countdown remains.
			ProtocolManager.Instance.couponProtocol.RequestSysServerTime(null);
		}
	}

	public void SetLatestCheckTime()
	{
		_LatestTimeStart = Time.realtimeSinceStartup;
	}

    public void SetMaxFriendCount(int count)
    {
        _MaxFriendCount = count;
    }

    public void SetCurrentDelFirendCount(int curCount)
    {
        _CurDelFriendCount = curCount;
    }
    public void SetDelFriendCount(int curCount, int maxCount)
    {
        _CurDelFriendCount = curCount;
        _MaxDelFriendCount = maxCount;
    }
    public void SetSendFriendCount(int curCount, int maxCount)
    {
        _CurSendFriendCount = curCount;
        // Overwrites the default of 50 with the given maximum.
        _MaxSendFriendCount = maxCount;
    }

	public void RequestFriendship(int charSeq, int invite = 0)
	{
		// Wraps a single sequence so both overloads share the state checks in
		// CheckFriendShipBeforeInform.
		List<int> charSeqList = new List<int>(){charSeq};
		RequestFriendship(charSeqList, invite);
	}

    public void RequestFriendship(List<int> charSeqList, int invite)
    {
		// The invite is sent only through afterAction, which CheckFriendShipBeforeInform calls for
		// entries in state None; the UI refresh runs whether or not the request succeeded.
		CheckFriendShipBeforeInform(charSeqList, () => {
			ProtocolManager.Instance.friendProtocol.RequestInvite(charSeqList, invite, (bool isSuccess) => {
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriendBluetoothList.GetDefaultName());
			});
		});
    }

	public void CheckFriendShipBeforeInform(List<int> charSeqList, Action afterAction = null)
	{
		// Null or empty input returns without calling afterAction, so no request is made.
		if(charSeqList == null || charSeqList.Count <= 0)
		{
			return;
		}

		// Each sequence is checked on its own, so a mixed list can show several popups, and
		// afterAction runs once for every entry in state None.
		for(int i = 0; i < charSeqList.Count; ++i)
		{
			FriendshipState status = GetFriendshipState(charSeqList[i]);

			switch(status)
			{
			case FriendshipState.None:
				if(afterAction != null)
				{
					afterAction();
				}

				break;

			case FriendshipState.MyFriend:
			{
				SystemPopupInfo info = new SystemPopupInfo(920821302, null, UISystemPopUp.ButtonTextCode.OK);
				UISystemPopUp.Show(info);
				break;
			}

			case FriendshipState.RequestedFriendship:
			{
				SystemPopupInfo info = new SystemPopupInfo(920821207, null, UISystemPopUp.ButtonTextCode.OK);
				UISystemPopUp.Show(info);
				break;
			}

			case FriendshipState.WaitFriendship:
			{
				// Copied into a local so the popup's confirm callback accepts this sequence
				// without reading the list later.
				int charSeq = charSeqList[i];
				SystemPopupInfo info = new SystemPopupInfo(920821208,
							() => { ConfirmFriendship(charSeq); },
							null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null);

				UISystemPopUp.Show(info);
				break;
			}

			default:
				if(_CurrentMyFriendCount >= _MaxFriendCount)
				{
					SystemPopupInfo info = new SystemPopupInfo(920821202, null, UISystemPopUp.ButtonTextCode.OK);
					UISystemPopUp.Show(info);					
				}

				break;
			}
		}
	}

    public void RefreshMyFriend()
    {
        // The local list is emptied before the request, so _CurrentMyFriendCount reads 0 right
        // after this call.
        _MyFriendList.ClearList();
		ProtocolManager.Instance.friendProtocol.RequestGetFriendList(null);
    }

	public void ConfirmFriendship(int charSeq, int invite = 0)
	{
		// Accepting is refused locally when the friend count has reached _MaxFriendCount, using
		// the same popup text as the full-list case above.
		if(_CurrentMyFriendCount >= _MaxFriendCount)
		{
			SystemPopupInfo info = new SystemPopupInfo(920821202, null, UISystemPopUp.ButtonTextCode.OK);
			UISystemPopUp.Show(info);
		}
		else
		{
			ProtocolManager.Instance.friendProtocol.RequestAccept(charSeq, invite, (bool isSuccess) =>
			{
				if(isSuccess)
				{
					UIContainerRoot.PlayUISound(UIConstants.UISound.effect_accept);
					_WaitConfirmFirendList.RemoveFriend(charSeq);
					//수락했을때는 서버에서 오기 때문에 상대방 것도 수락 한 사람 리스트에서 지워준다. Recieve 신청받은 리스트에서도 지워준다.
					SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
					UIVillageMenu.RefreshFriendCount();
				}
			});
		}
	}

	public void RecieveConfirmFriendship(int charSeq)
	{
		// Moves an entry from the waiting list into the friend list and drops it from the
		// requested list; a sequence that is not waiting is ignored.
		FriendInfo fi = _WaitConfirmFirendList.GetFriend(charSeq);
		if(fi == null)
			return ;

		_MyFriendList.AddFriend(fi);
		_WaitConfirmFirendList.RemoveFriend(charSeq);
		_RequestedFirendList.RemoveFriend(charSeq);
	}

	//alert표시가 있나 없나 확인
	public bool IsAlert(Constants.AlertType alertType)
	{
		bool isAlert = false;

		// Only FriendInvite is handled; any other alert type returns false.
		switch(alertType)
		{
		case Constants.AlertType.FriendInvite:
		{
			if(_WaitConfirmFirendList._friendCount > 0)
			{
				isAlert = true;	
			}
			break;
		}
		}

		return isAlert;
	}

	public void DelFirend(int charSeq)
	{
		// The deletion quota is checked and incremented locally before the server call, so
		// back-to-back deletions count before any reply; e.g. current 2 and max 3 allows one more
		// delete, and then the popup appears.
		if(_CurDelFriendCount >= _MaxDelFriendCount)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920815008, null, UISystemPopUp.ButtonTextCode.OK));
		}
		else
		{
			_CurDelFriendCount++;

			_MyFriendList.RemoveFriend(charSeq);

			int[] charSeqary = new int[1];
			charSeqary[0] = charSeq;
			ProtocolManager.Instance.friendProtocol.RequestDeleteFriend(charSeqary);
		}
	}

	public void RefusalWaitFriendship(int charSeq)
	{
		ProtocolManager.Instance.friendProtocol.RequestRefuse(charSeq, null);
	}

	public FriendshipState GetFriendshipState(int charSeq)
	{
		// States are checked in precedence order: a friend wins over waiting, waiting wins over
		// requested, and anything else is None.
		if(_MyFriendList.IsExistFriend(charSeq))
		{
			return FriendshipState.MyFriend;
		}
		else if(_WaitConfirmFirendList.IsExistFriend(charSeq))
		{
			return FriendshipState.WaitFriendship;
		}
		else if(_requestedFriendSeqs.Contains(charSeq) || _RequestedFirendList.IsExistFriend(charSeq))
		{
			return FriendshipState.RequestedFriendship;
		}
		else
		{
			return FriendshipState.None;
		}
	}

	public void SendStaminaAll()
	{
		if(_CurSendFriendCount == _MaxSendFriendCount)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920815004, null, UISystemPopUp.ButtonTextCode.OK));
			return;
		}

		List<FriendInfo> friendList = _MyFriendList.GetList(FriendListBase.SortType.Name);
		List<int> charSeqs = new List<int>();
		int addCount = 0;
		if(friendList.Count > 0)
		{
			for(int i = 0; i < friendList.Count; ++i)
			{
				// Friends with a gift date of 0 or less are eligible and are counted until the
				// remaining quota is used; e.g. current 48 and max 50 stops after two eligible
				// friends.
				if(friendList[i].GetGiftDate() <= 0)
				{
					if(addCount + _CurSendFriendCount >= _MaxSendFriendCount)
					{
						break;
					}

					charSeqs.Add(friendList[i]._CharSeq);
					addCount += 1;
				}
			}
		}

		// When no friend is eligible within the quota, a popup is shown and no request is sent.
		if(addCount == 0)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920815021, null, UISystemPopUp.ButtonTextCode.OK));
			return;
		}

		ProtocolManager.Instance.friendProtocol.RequestGiveStamina(-1, (bool isSuccess) =>
		{
		    if (isSuccess)
		    {
		        // On success a popup and sound play, and RefreshMyFriend reloads the list.
		        UISystemPopUp.Show(new SystemPopupInfo(920815020, null, UISystemPopUp.ButtonTextCode.OK));
				UIContainerRoot.PlayUISound(UIConstants.UISound.effect_send);
		        RefreshMyFriend();
		    }
		});
	}

	public int FriendClassCode(int friendCharacterSeq)
	{
		// Linear search over the name-sorted list; returns 0 when the sequence is not a friend.
		int Result = 0;

		if(_MyFriendList != null)
		{
			List<FriendInfo> friendList = _MyFriendList.GetList(FriendListBase.SortType.Name);

			foreach(FriendInfo item in friendList)
			{
				if(item._CharSeq == friendCharacterSeq)
				{
					Result = item._ClassCode;
					break;
				}
			}
		}
		
		return Result;
	}

	/// <summary>
	/// 첫번째, 가까운 친구 방문 보상 수 
	/// </summary>
	/// <returns>The friend reward count.</returns>
	public int GetNearestFriendRewardCount(int slotIdx)
	{
		// Out-of-range slots return 0 here and -1 in GetNearestFriendRewardCode.
		if(slotIdx < 0 || slotIdx >= NearestRewardCodes.Length)
			return 0;

		return (int)OBTARIX.DataTable.Instance.GetData(NearestRewardCodes[slotIdx], "complete_value");
	}

	public int GetNearestFriendRewardCode(int slotIdx)
	{
		if(slotIdx < 0 || slotIdx >= NearestRewardCodes.Length)
			return -1;

		return (int)OBTARIX.DataTable.Instance.GetData(NearestRewardCodes[slotIdx], "reward_code");
	}

	/// <summary>
	/// 서버에 동기화된 주변 사용자 수
	/// </summary>
	/// <param name="count">Count.</param>
	public void SetNearestFriendCount(int count)
	{
		bool bCheck = false;

		// Compares the stored count with the new one.
		if(_CurrentBluetoothFriendCount != count)
		{
			bCheck = true;
		}

		// Old and new counts are stored before the popup decision, so GetShowRewardIndex sees this
		// change.
		_OldBluetoothFriendCount = _CurrentBluetoothFriendCount;
		_CurrentBluetoothFriendCount = count;

		Action ep = () => {
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriend.GetDefaultName());
		};

		if(bCheck)
		{
			// A crossed reward tier opens the result popup, which receives ep to refresh the
			// friend UI; otherwise ep runs right away.
			int idx = GetShowRewardIndex();
			if(idx > -1)
			{
				// 끄면서 불러준다
				UIFriendBluetoothResult.Create(UIFriendBluetoothResult.RewardType.Special, GetNearestFriendRewardCode(idx), ep);
				return;
			}
		}

		ep();
	}

	/// <summary>
	/// 현재 보여줘야할 친구 블투 보상 index
	/// </summary>
	/// <returns>The show reward index.</returns>
	private int GetShowRewardIndex()
	{
		// Finds the first tier whose threshold is above the old count and returns it if the new
		// count reaches it, else -1; with thresholds 1, 3, 5, old 2 and new 4 give 1, old 2 and
		// new 2 give -1, and old 0 and new 5 give only 0.
		int idx = -1;

		int findex = 0;
		for(int i = 0; i < MAX_REWARD; i++)
		{
			findex = GetNearestFriendRewardCount(i);
			if(_OldBluetoothFriendCount < findex)
			{
				if(_CurrentBluetoothFriendCount >= findex)
				{
					idx = i;
				}

				break;
			}
		}

		return idx;
	}

#region blue tooth method
	public void InitNearBy()
	{
		// Initialises the messaging API and then registers the find, lost and state handlers;
		// StopNearBy clears them again.
		NearbyMsgManager.Instance.MessageApiInit("YOUR_NEARBY_API_KEY");
		NearbyMsgManager.Instance.ReceiveFindMessagesEvent = OnReceiveFindMessage;
		NearbyMsgManager.Instance.ReceiveLostMessagesEvent = OnReceiveLostMessage;
		NearbyMsgManager.Instance.ReceiveApiStateEvent = OnReceiveApiState;
	}

	/// <summary>
	/// Set on PERMISSIONERROR so that iphoneStartApi skips its delayed start.
	/// </summary>
	bool	iOSFailReceive = false;
	IEnumerator iphoneStartApi()
	{
		yield return new WaitForSeconds(2f);
		if(!iOSFailReceive)
		{
			StartNearBy();
		}
	}

	public void StartNearBy()
	{
		//receive(find, lost) start
		NearbyMsgManager.Instance.StartSubscription();

		//publish start
		StartCoroutine(StartPublish());
	}
	
	public IEnumerator StartPublish()
	{
		// Waits a second after subscribing before publishing, then another second before
		// refreshing the list UI.
		yield return new WaitForSeconds(1f);
		
		// Reads _Levels[0] and _Levels[1], so the hero info must hold at least two level entries.
		CharacterInfo ci = CharacterManager.Instance._Hero._Info;
		NearbyUserData jData = NearbyJsonManager.Instance.InitNearbyJsonData(
							GameInfo.Instance._userInfo._Sequence,
							CharacterManager.Instance._HeroSeq,
							ci._Levels[0]._Value, ci._Levels[1]._Value,
							ci._Name, ci._CharacterClassCode, _CurrentMyFriendCount,
							ci._Gs._Value, GameInfo.Instance._userInfo._VipCode._Value);

		NearbyMsgManager.Instance.PubMessage(NearbyJsonManager.Instance.NearbyToJson(jData));
		yield return new WaitForSeconds(1f);

		this.RefreshBlueToothList();
	}

	public void StopNearBy()
	{
		NearbyMsgManager.Instance.StopNearby();
		NearbyMsgManager.Instance.ReceiveFindMessagesEvent = null;
		NearbyMsgManager.Instance.ReceiveLostMessagesEvent = null;
		NearbyMsgManager.Instance.ReceiveApiStateEvent = null;
	}

	public void OnReceiveApiState(string state)
	{
		// The state arrives as text and is parsed as the enum's integer value, so a non-numeric
		// string makes int.Parse throw FormatException; DIDAUTHFAIL and unlisted states do
		// nothing.
		switch((NearbyMsgManager.NearbyState)int.Parse(state))
		{
		case NearbyMsgManager.NearbyState.DIDAUTHFAIL:
			break;
		case NearbyMsgManager.NearbyState.PERMISSIONURGED:
			// PERMISSIONURGED restarts subscription and publishing, while PERMISSIONERROR records
			// the failure and removes the handlers.
			StartNearBy();
			break;
		case NearbyMsgManager.NearbyState.PERMISSIONERROR:
			iOSFailReceive = true;
			StopNearBy();
			break;
		}
	}

	public void OnReceiveFindMessage(string msg)
	{
		NearbyUserData jData = NearbyJsonManager.Instance.JsonToNearby(msg);
		FriendInfo	info = new FriendInfo(jData);
		// A found user is added as a FriendInfo built from the JSON; a lost message removes the
		// entry by character sequence alone.
		_BluetoothFindList.AddFriend(info);
		this.RefreshBlueToothList();
	}

	public void OnReceiveLostMessage(string msg)
	{
		NearbyUserData jData = NearbyJsonManager.Instance.JsonToNearby(msg);
		_BluetoothFindList.RemoveFriend(jData._CharSeq);
		this.RefreshBlueToothList();
	}

	//list data change event
	public void RefreshBlueToothList()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIFriendBluetoothList.GetDefaultName());
	}

#endregion
}
