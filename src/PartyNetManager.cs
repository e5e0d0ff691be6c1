/*
 * Runs the client side of a party stage session: it registers with the party server, exchanges
 * peer-to-peer messages with the other members of the group, and replaces members who leave with
 * AI-driven fake heroes. SetMatchingInfo stores the match parameters and connects.
 * OnJoinServerComplete then sends the registration, and the server's reply together with the
 * peer's HeroCompleteRegisterInfo message (in either order) starts the info transfer. Local game
 * events reach the Send methods through the static NetProxy hooks set in SetProxy and go out on
 * _C2CProxy to _p2pGroupID. Incoming calls land in the Recv methods bound in SetNetworkCallback.
 * _sceneStatus moves from WaitRoom to Loading to Field and decides how a member's departure is
 * handled.
 */
using HSPartyC2C;
using HSPartyC2S;
using HSPartyS2C;
using Nettention.Proud;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PartyNetManager : RealtimeGroupWorldNetManager<PartyNetManager>
{
	/// <summary>
	/// The send notification only defers to the base implementation.
	/// </summary>
	private class PartyC2CProxy : HSPartyC2C.Proxy
	{
		public override void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Message msg)
		{
			base.NotifySendByProxy(remotes, summary, rmiContext, msg);
		}
	}

	private class PartyC2CStub : HSPartyC2C.Stub
	{
		public override void NotifyCallFromStub(RmiID RMIId, string methodName, string parameters)
		{
			base.NotifyCallFromStub(RMIId, methodName, parameters);
		}
	}

	private class PartyC2SProxy : HSPartyC2S.Proxy
	{
		public override void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Message msg)
		{
			base.NotifySendByProxy(remotes, summary, rmiContext, msg);
		}
	}

	private class PartyS2CStub : HSPartyS2C.Stub
	{
		public override void NotifyCallFromStub(RmiID RMIId, string methodName, string parameters)
		{
			base.NotifyCallFromStub(RMIId, methodName, parameters);
		}
	}

	/// <summary>
	/// Built only in SetMatchingInfo when a friend is passed. It records the friend, the stage and
	/// the _Ip/_Port the manager holds at that moment, and responseCode starts as None. In Friend
	/// mode, IsHost is true exactly when this object exists.
	/// </summary>
	public class PartyInviteInfoReq
	{
		public FriendInfo _friendInfo;

		public int _stageCode;

		public string _ip;

		public int _port;

		public PartyInviteRecvContext.PartyInviteResponse responseCode = PartyInviteRecvContext.PartyInviteResponse.None;

		public PartyInviteInfoReq(FriendInfo friendInfo, int stageCode, string ip, int port)
		{
			this._friendInfo = friendInfo;
			this._stageCode = stageCode;
			this._ip = ip;
			this._port = port;
		}
	}

	/// <summary>
	/// Starts at WaitRoom, the default for an unassigned field. StartLoading sets Loading, and the
	/// completion callback built in Load sets Field. OnP2PMemberLeave branches on these three
	/// values.
	/// </summary>
	public enum SceneStatus
	{
		WaitRoom,

		Loading,

		Field
	}

	/// <summary>
	/// Text code of the leave-server confirmation. OnLeaveServer passes the same number as a
	/// literal.
	/// </summary>
	private const int LeaveServerTextCode = 920101011;

	private const int MaxUser = 1;

	/// <summary>
	/// Resolved once, when the type is initialised, and shared by OpenedWaitRoomUI and
	/// GetWaitRoomUI.
	/// </summary>
	private static readonly string WaitRoomUIName = UIStagePrepare.GetDefaultName();

	private PartyNetManager.SceneStatus _sceneStatus;

	/// <summary>
	/// Predicates polled every Update. One that returns true is removed, and one that returns false
	/// is tried again on the next frame. The list is created in _Awake, so it must exist before
	/// Update or RecvStageCommand runs.
	/// </summary>
	private List<Func<bool>> _stageWaitCallbacks;

	/// <summary>
	/// Incremented once per StageReadyWakeUp received from a peer and reset by
	/// ClearReadyGroupWakeUpCount. _ReadyWakeUp compares it against the member count.
	/// </summary>
	private int _readyWakeUpCount;

	/// <summary>
	/// Running sum of the HP deltas this client sent for monsters. Nothing in this class resets it.
	/// </summary>
	private int _sendTotalDamage;

	private UIPlayerStateBar _uiPlayerStateBar;

	/// <summary>
	/// Set when the server accepts this client's registration. Whichever of this flag and
	/// _CompleteRemoteRegisterInfo is set second triggers CreateInfoTransfer and OpenInfoTransfer.
	/// </summary>
	public bool _CompleteHeroRegisterInfo;

	/// <summary>
	/// Set when a peer reports that its registration is complete. It pairs with
	/// _CompleteHeroRegisterInfo, so the info transfer starts regardless of which message arrives
	/// first.
	/// </summary>
	public bool _CompleteRemoteRegisterInfo;

	/// <summary>
	/// Attached to _netClient in NetClientAttachProxy. Every Send method goes through _C2CProxy,
	/// and _C2SProxy carries only the registration request.
	/// </summary>
	internal HSPartyC2C.Proxy _C2CProxy = new HSPartyC2C.Proxy();

	internal HSPartyC2S.Proxy _C2SProxy = new HSPartyC2S.Proxy();

	/// <summary>
	/// Both stubs are attached in NetClientAttachSub, and their delegates are assigned in
	/// SetNetworkCallback.
	/// </summary>
	internal HSPartyS2C.Stub _S2CStub = new HSPartyS2C.Stub();

	internal HSPartyC2C.Stub _C2CStub = new HSPartyC2C.Stub();

	/// <summary>
	/// Taken from the server's registration reply, where 0 means no match. A guest uses this value,
	/// not SelectedStageCode, to open the wait room.
	/// </summary>
	protected int _matchedStageCode;

	public PartyNetManager.PartyInviteInfoReq PartyInviteReq;

	/// <summary>
	/// Read at the end of Update, so the singleton is released only after that frame's queued stage
	/// commands have run.
	/// </summary>
	private bool _reserveSelfDestroy;

	public int _SendTotalDamage
	{
		get
		{
			return this._sendTotalDamage;
		}
	}

	/// <summary>
	/// True only on exact equality. For example, two entries in _UserInfos and two wake-ups
	/// received gives true, and one received gives false.
	/// </summary>
	public bool _ReadyWakeUp
	{
		get
		{
			return this._readyWakeUpCount == base._UserInfos.Count;
		}
	}

	public Constants.StagePlayingInfo.StartMatchingType MatchingType
	{
		get;
		private set;
	}

	/// <summary>
	/// Read by IsHost and OnJoinServerComplete. A value of 0 makes OnJoinServerComplete register
	/// with the cleared stage codes instead of a chosen stage.
	/// </summary>
	public int SelectedStageCode
	{
		private get;
		set;
	}

	public int MatchingTargetCharSeq
	{
		get;
		set;
	}

	public PartyNetManager()
	{
	}

	public PartyNetManager.SceneStatus GetSceneStatus()
	{
		return this._sceneStatus;
	}

	/// <summary>
	/// 매칭을 위한 셋업 함수
	/// </summary>
	public void SetMatchingInfo(Constants.StagePlayingInfo.StartMatchingType matchingType, int selectedStageCode, int matchingTargetCharSeq = 0, FriendInfo invitefriendInfo = null)
	{
		this.MatchingType = matchingType;
		this.SelectedStageCode = selectedStageCode;
		this.MatchingTargetCharSeq = matchingTargetCharSeq;
		// The invite captures the address and port before Connect runs.
		if (invitefriendInfo != null)
		{
			this.PartyInviteReq = new PartyNetManager.PartyInviteInfoReq(invitefriendInfo, selectedStageCode, this._Ip, this._Port);
		}
		// The party server matches by what the registration carries (OnJoinServerComplete): the stage, or the
		// friend named as target, who registers in turn once the invite is accepted.
		this.Connect();
	}

	/// <summary>
	/// Friend mode: the inviter, who holds PartyInviteReq, is host, and the invited side is guest.
	/// Other modes: a positive SelectedStageCode means host, and 0 (no stage chosen) means guest.
	/// </summary>
	public bool IsHost()
	{
		if (this.MatchingType == Constants.StagePlayingInfo.StartMatchingType.Friend)
		{
			return this.PartyInviteReq != null;
		}
		return this.SelectedStageCode > 0 || this.SelectedStageCode > 0;
	}

	public bool IsGuest()
	{
		return !this.IsHost();
	}

	/// <summary>
	/// Defers the release to the next Update instead of releasing the instance from inside the
	/// current call.
	/// </summary>
	public void ReserveSelfDestory()
	{
		this._reserveSelfDestroy = true;
	}

	public void ClearReadyGroupWakeUpCount()
	{
		this._readyWakeUpCount = 0;
	}

	/// <summary>
	/// Points the static NetProxy hooks at this instance's Send methods, so game objects report
	/// events without referencing the manager. OnDestroy removes them through ProxyAllClear.
	/// </summary>
	public override void SetProxy()
	{
		NetProxy.ObjectProxy._State = new Action<ObjectBase>(this.ObjectStateCallback);
		NetProxy.ObjectProxy._AddHp = new Action<ObjectBase, int>(this.SendObjectAddHp);
		NetProxy.ObjectProxy._Position = new Action<ObjectBase>(this.SendObjectPosition);
		NetProxy.ObjectProxy._Direction = new Action<ObjectBase>(this.SendObjectDirection);
		NetProxy.ObjectProxy._TakeDamage = new Action<float, bool, NetDamageEvent>(this.SendObjectTakeDamage);
		NetProxy.PlayerProxy._LinkedSkill = new Action<Player, int>(this.SendHeroLinkedSkill);
		NetProxy.PlayerProxy._AddMp = new Action<Player, int>(this.SendHeroAddMp);
		NetProxy.PlayerProxy._Levelup = new Action<Player, LevelType>(this.SendHeroLevelUp);
		NetProxy.PlayerProxy._Bless = new Action<Player, int, float, int>(this.SendHeroBless);
		NetProxy.PlayerProxy._SmoothMove = new Action<Player>(this.SendHeroSmoothMove);
		NetProxy.PlayerProxy._Dash = new Action<Player>(this.SendHeroRunDash);
		NetProxy.PlayerProxy._Fever = new Action<Player>(this.SendHeroFever);
		NetProxy.PlayerProxy._InvokePassive = new Action<Player, P2PAutoInvoke.Key, int, List<int>>(this.SendHeroInvokePassive);
		NetProxy.PlayerProxy._SpawnPet = new Action<Player, int, int>(this.SendHeroSpawnPet);
		NetProxy.MonsterProxy._Spawn = new Action<NpcRootBase>(this.SendMonsterSpawn);
		NetProxy.MonsterProxy._Target = new Action<NpcRootBase>(this.SendMonsterTarget);
		NetProxy.MonsterProxy._TakeBuff = new Action<NetBuffEvent>(this.SendMonsterTakeBuff);
		NetProxy.MonsterProxy._SuperArmor = new Action<int, float, float>(this.SendMonsterSuperArmor);
		NetProxy.ProjectileProxy._Create = new Action<ProjectileController>(this.SendProjectileCreate);
		NetProxy.ProjectileProxy._Target = new Action<Projectile>(this.SendProjectileTarget);
		NetProxy.StageProxy._Command = new Action<int, int>(this.SendStageCommand);
		NetProxy.StageProxy._ReadyWakeUp = new Action(this.SendStageReadyWakeUp);
	}

	/// <summary>
	/// Destroys every puppet actor except the one whose key equals the local hero's sequence. The
	/// hooks are cleared before the base teardown so no event is forwarded to a destroyed manager.
	/// </summary>
	protected override void OnDestroy()
	{
		if (this._Puppets != null)
		{
			for (int i = 0; i < this._Puppets.Count; i++)
			{
				int key = this._Puppets.ElementAt(i).Key;
				if (key == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
				{
					continue;
				}
				this._Puppets.ElementAt(i).Value.DestroyActor();
			}
		}
		NetProxy.ProxyUtility.ProxyAllClear();
		base.OnDestroy();
	}

	/// <summary>
	/// The only server-to-client handler bound is the registration reply; all gameplay and system
	/// traffic arrives on the client-to-client stub.
	/// </summary>
	protected override void SetNetworkCallback()
	{
		this._S2CStub.NotifyRegisterInfoComplete = new HSPartyS2C.Stub.NotifyRegisterInfoCompleteDelegate(this.ReceiveRegisterInfoComplete);
		this._C2CStub.SystemInfo = new HSPartyC2C.Stub.SystemInfoDelegate(this.RecvSystemInfo);
		this._C2CStub.SystemReady = new HSPartyC2C.Stub.SystemReadyDelegate(this.RecvSystemReady);
		this._C2CStub.SystemLoadComplete = new HSPartyC2C.Stub.SystemLoadCompleteDelegate(this.RecvSystemLoadComplete);
		this._C2CStub.HeroCompleteRegisterInfo = new HSPartyC2C.Stub.HeroCompleteRegisterInfoDelegate(this.ReceiveRemoteRegisterInfo);
		this._C2CStub.ObjectState = new HSPartyC2C.Stub.ObjectStateDelegate(this.RecvObjectState);
		this._C2CStub.ObjectAddHp = new HSPartyC2C.Stub.ObjectAddHpDelegate(this.RecvObjectAddHp);
		this._C2CStub.ObjectPosition = new HSPartyC2C.Stub.ObjectPositionDelegate(this.RecvObjectPosition);
		this._C2CStub.ObjectDirection = new HSPartyC2C.Stub.ObjectDirectionDelegate(this.RecvObjectDirection);
		this._C2CStub.ObjectTakeDamage = new HSPartyC2C.Stub.ObjectTakeDamageDelegate(this.RecvObjectTakeDamage);
		this._C2CStub.PlayerAttack = new HSPartyC2C.Stub.PlayerAttackDelegate(this.RecvPuppetAttack);
		this._C2CStub.PlayerSkill = new HSPartyC2C.Stub.PlayerSkillDelegate(this.RecvPuppetSkill);
		this._C2CStub.PlayerLinkedSkill = new HSPartyC2C.Stub.PlayerLinkedSkillDelegate(this.RecvPuppetLinkedSkill);
		this._C2CStub.PlayerAddMp = new HSPartyC2C.Stub.PlayerAddMpDelegate(this.RecvPuppetAddMp);
		this._C2CStub.PlayerLevelUp = new HSPartyC2C.Stub.PlayerLevelUpDelegate(this.RecvPuppetLevelUp);
		this._C2CStub.PlayerBless = new HSPartyC2C.Stub.PlayerBlessDelegate(this.RecvPuppetBless);
		this._C2CStub.PlayerSmoothMove = new HSPartyC2C.Stub.PlayerSmoothMoveDelegate(this.RecvPuppetSmoothMove);
		this._C2CStub.PlayerRunDash = new HSPartyC2C.Stub.PlayerRunDashDelegate(this.RecvPuppetRunDash);
		this._C2CStub.PlayerFever = new HSPartyC2C.Stub.PlayerFeverDelegate(this.RecvPuppetFever);
		this._C2CStub.PlayerInvokePassive = new HSPartyC2C.Stub.PlayerInvokePassiveDelegate(this.RecvPuppetInvokePassive);
		this._C2CStub.PlayerSpawnPet = new HSPartyC2C.Stub.PlayerSpawnPetDelegate(this.RecvPuppetSpawnPet);
		this._C2CStub.MonsterSpawn = new HSPartyC2C.Stub.MonsterSpawnDelegate(this.RecvMonsterSpawn);
		this._C2CStub.MonsterTarget = new HSPartyC2C.Stub.MonsterTargetDelegate(this.RecvMonsterTarget);
		this._C2CStub.MonsterTakeBuff = new HSPartyC2C.Stub.MonsterTakeBuffDelegate(this.RecvMonsterTakeBuff);
		this._C2CStub.MonsterSuperArmor = new HSPartyC2C.Stub.MonsterSuperArmorDelegate(this.RecvMonsterSuperArmor);
		this._C2CStub.ProjectileCreate = new HSPartyC2C.Stub.ProjectileCreateDelegate(this.RecvProjectileCreate);
		this._C2CStub.ProjectileTarget = new HSPartyC2C.Stub.ProjectileTargetDelegate(this.RecvProjectileSetTarget);
		this._C2CStub.StageCommand = new HSPartyC2C.Stub.StageCommandDelegate(this.RecvStageCommand);
		this._C2CStub.StageReadyWakeUp = new HSPartyC2C.Stub.StageReadyWakeUpDelegate(this.RecvStageReadyWakeUp);
	}

	protected override void _Awake()
	{
		base._Awake();
		// Created after base._Awake so the list is ready before the first Update polls it.
		this._stageWaitCallbacks = new List<Func<bool>>();
		this.ClearReadyGroupWakeUpCount();
	}

	protected override void Update()
	{
		base.Update();
		// After a removal, i is stepped back so the element that shifts into slot i is not
		// skipped. For example, with [a returns true, b returns false], a is removed, i returns to
		// 0, and b is checked the same frame.
		for (int i = 0; i < this._stageWaitCallbacks.Count; i++)
		{
			if (this._stageWaitCallbacks[i]())
			{
				this._stageWaitCallbacks.RemoveAt(i);
				i--;
			}
		}
		if (this._reserveSelfDestroy)
		{
			SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
		}
	}

	protected override void NetClientAttachProxy()
	{
		this._netClient.AttachProxy(this._C2CProxy);
		this._netClient.AttachProxy(this._C2SProxy);
		// Enabling these makes the NotifySendByProxy and NotifyCallFromStub hooks fire for every
		// message.
		this._C2CProxy.enableNotifySendByProxy = true;
		this._C2SProxy.enableNotifySendByProxy = true;
	}

	protected override void NetClientAttachSub()
	{
		this._netClient.AttachStub(this._S2CStub);
		this._netClient.AttachStub(this._C2CStub);
		this._C2CStub.enableNotifyCallFromStub = true;
		this._S2CStub.enableNotifyCallFromStub = true;
	}

	/// <summary>
	/// Without a connection, it shows a popup and sends nothing. With a chosen stage, only that
	/// stage code is sent and both max codes stay 0. Otherwise stage is 0 and the two
	/// GetMaxStageCode results (false and true) are sent. The target character sequence set in
	/// SetMatchingInfo is sent in both cases.
	/// </summary>
	protected override void OnJoinServerComplete(bool hasConnection)
	{
		if (!hasConnection)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920101003, null, UISystemPopUp.ButtonTextCode.OK), false);
			return;
		}
		int stage = 0;
		int stageMaxCode = 0;
		int monsterCard = 0;
		if (this.SelectedStageCode != 0)
		{
			stage = this.SelectedStageCode;
		}
		else
		{
			stageMaxCode = SingletonGameObjectBase<StageManager>.Instance.GetMaxStageCode(false);
			monsterCard = SingletonGameObjectBase<StageManager>.Instance.GetMaxStageCode(true);
		}
		this._C2SProxy.RequestRegisterInfo(HostID.HostID_Server, this._rmiReliable,
			SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value,
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel,
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode,
			stage,
			stageMaxCode,
			monsterCard,
			this.MatchingTargetCharSeq,
			NetworkManager.instance._mac_address);
	}

	/// <summary>
	/// Cancels the random-wait countdown if it is open and tells an open wait room that matching
	/// was cancelled. It is safe to call when neither UI exists.
	/// </summary>
	public void OnMatchingFail()
	{
		UIPartyRandomWaitCountdown uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPartyRandomWaitCountdown>(UIPartyRandomWaitCountdown.GetDefaultName());
		if (uiContainer)
		{
			uiContainer.Cancel();
		}
		UIStagePrepare uistagePrepare = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStagePrepare.GetDefaultName()) as UIStagePrepare;
		if (uistagePrepare != null)
		{
			uistagePrepare.OnMatchingCancel();
		}
	}

	/// <summary>
	/// In the wait room, the UI is reset, and the method stops if the UI is not open. During
	/// loading, a member whose character was already spawned is replaced by AI, and one not yet
	/// spawned is only marked as leaving. In the field, the member is always replaced by AI.
	/// </summary>
	protected override void OnP2PMemberLeave(P2PUserInfo info)
	{
		if (this._sceneStatus == PartyNetManager.SceneStatus.WaitRoom)
		{
			if (!this.OpenedWaitRoomUI())
			{
				Debug.LogError("not opened ui");
				return;
			}
			int sequence = info._CharInfo._Sequence;
			UIStagePrepare waitRoomUI = this.GetWaitRoomUI();
			waitRoomUI.Reset();
		}
		else if (this._sceneStatus == PartyNetManager.SceneStatus.Loading)
		{
			if (info._Spawned)
			{
				this.ChangeAI(info);
			}
			else
			{
				info.Leave();
			}
		}
		else
		{
			this.ChangeAI(info);
		}
	}

	protected override void OnLeaveServer()
	{
		UISystemFadeOutPopUp.Confirm(920101011, null, new string[0]);
		// Iterates a copy, so the loop is not affected if the member list changes while ChangeAI
		// runs.
		List<P2PUserInfo> userInfos = new List<P2PUserInfo>(base._UserInfos);
		for (int i = 0; i < userInfos.Count; i++)
		{
			this.ChangeAI(userInfos[i]);
		}
	}

	protected override void SendSystemInfo(HostID target, P2PUserInfo info, bool response)
	{
		this._C2CProxy.SystemInfo(target, this._rmiReliable, info, response);
	}

	protected override bool RecvSystemInfo(HostID remote, RmiContext rmi, P2PUserInfo info, bool response)
	{
		// The message is ignored when it is this client's own loopback.
		if (remote == this._netClient.LocalHostID)
		{
			return false;
		}
		bool isDone = base.RecvSystemInfo(remote, rmi, info, response);
		if (!isDone)
		{
			return false;
		}
		int charSeq = info._CharInfo._Sequence;
		// The UI update waits for RequestInformPVPUser to succeed. _Leave is checked inside the
		// callback because the member may leave while the request is pending. The method returns
		// isDone without waiting for the callback.
		ProtocolManager.Instance.modeProtocol.RequestInformPVPUser(charSeq, delegate(bool success)
		{
			if (!success)
			{
				Debug.LogError("protocol error");
				return;
			}
			if (info._Leave)
			{
				Debug.LogError("user leave");
				return;
			}
			this.SetOtherCharacterToStageUI(info);
		});
		return isDone;
	}

	/// <summary>
	/// A guest has no wait room yet, so it closes the countdown and builds the room from
	/// _matchedStageCode. A host already has the room open. Both then fill the other player's slot.
	/// </summary>
	private void SetOtherCharacterToStageUI(P2PUserInfo p2pUserInfo)
	{
		if (this.IsGuest())
		{
			UIPartyRandomWaitCountdown uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPartyRandomWaitCountdown>(UIPartyRandomWaitCountdown.GetDefaultName());
			if (uiContainer)
			{
				uiContainer.Close();
			}
			UIStagePrepare.Create(UIStagePrepare.StageType.Multi, Constants.StageTable.GetAreaCode(this._matchedStageCode), this._matchedStageCode, Constants.StageTable.IsHardModeCode(this._matchedStageCode), false, 0, 0, 0);
		}
		UIStagePrepare waitRoomUI = this.GetWaitRoomUI();
		if (waitRoomUI == null)
		{
			Debug.LogError("not opened ui");
			return;
		}
		waitRoomUI.SetOtherSeq(p2pUserInfo._CharInfo._Sequence);
		waitRoomUI.SetWaitCountdown(null);
		Dictionary<Constants.EquipmentParts, EquipmentItem> characterEquipItems = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(p2pUserInfo._CharInfo._Sequence);
		List<int> itemCodes = new List<int>();
		Dictionary<int, int> enchantLevels = new Dictionary<int, int>();
		// Only item codes and enchant levels are taken from the equipment. Two parts holding the
		// same item code share one enchant entry.
		for (int i = 0; i < characterEquipItems.Count; i++)
		{
			itemCodes.Add(characterEquipItems.ElementAt(i).Value._ItemCode);
			enchantLevels[characterEquipItems.ElementAt(i).Value._ItemCode] = characterEquipItems.ElementAt(i).Value._EnchantLevel;
		}
		// Order matters: Normal level first, Paragon second.
		int[] levels = new int[]
		{
			p2pUserInfo._CharInfo.GetLevel(LevelType.Normal),
			p2pUserInfo._CharInfo.GetLevel(LevelType.Paragon)
		};
		Constants.LobbyCharacterInfo owner = new Constants.LobbyCharacterInfo(p2pUserInfo._CharInfo._Sequence, p2pUserInfo._CharInfo._CharacterClassCode, p2pUserInfo._CharInfo._Name, levels, itemCodes);
		waitRoomUI.SetOther(p2pUserInfo._CharInfo._Sequence, p2pUserInfo._VipLevel, p2pUserInfo._CharInfo._Gs._Value, owner);
	}

	/// <summary>
	/// Picks the new net master as the smallest sequence among remaining, non-leaving puppets and
	/// the local hero. Starting from int.MaxValue lets any sequence win. For example, with puppets
	/// 7 (the leaver) and 12 and a local hero of 9, _uid becomes min(12, 9) = 9. A puppet with no
	/// user-info entry is logged and skipped.
	/// </summary>
	private void ChangeNetMaster(P2PUserInfo leaveUserInfo)
	{
		this._uid = int.MaxValue;
		Dictionary<int, P2PPuppet>.Enumerator puppetEnumerator = this._Puppets.GetEnumerator();
		while (puppetEnumerator.MoveNext())
		{
			int sequence = puppetEnumerator.Current.Value._Info._Sequence;
			if (sequence != leaveUserInfo._CharInfo._Sequence)
			{
				int userInfoIndex = this.FindUserInfoIndex(sequence);
				if (userInfoIndex < 0)
				{
					Debug.LogError("FindUserInfoIndex fail");
				}
				else
				{
					P2PUserInfo userInfo = this._UserInfos[userInfoIndex];
					if (!userInfo._Leave)
					{
						this._uid = Math.Min(this._uid, sequence);
					}
				}
			}
		}
		this._uid = Math.Min(this._uid, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
	}

	private void ChangeAI(P2PUserInfo info)
	{
		// Reassigns the master first if the leaver held that role.
		if (info._CharInfo._Sequence == this._uid)
		{
			this.ChangeNetMaster(info);
		}
		// After the stage is cleared, the leaver's puppet is left untouched.
		if (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsStageClear)
		{
			return;
		}
		P2PPuppet puppet = this.GetPuppet(info._CharInfo._Sequence);
		if (puppet == null)
		{
			Debug.LogError("puppet is null");
			return;
		}
		// Snapshots everything the fake hero needs (equipment, runes, pets, skills, HP/MP, pose
		// and state) before DestroyActor. The snapshot is registered again under the same charSeq
		// before CreateFakePartyHero runs.
		int charSeq = info._CharInfo._Sequence;
		RuneInventory runeList = SingletonBase<RuneManager>.Instance.GetRuneList(charSeq);
		List<ItemBase> itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.CharacterEquip, charSeq);
		List<PetInfo> petList = SingletonGameObjectBase<PetManager>.Instance.GetPetList(charSeq);
		List<int> equipedPetSeqs = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPetSeqs(charSeq);
		List<CharacterSkill> skillList = SingletonBase<CharacterSkillManager>.Instance.GetSkillList(charSeq);
		int userSeq = puppet._UserSeq;
		float hp = puppet._ActorRoot._CurrentHp;
		float mp = puppet._ActorRoot._CurrentMp;
		int vipLevel = puppet._VipLevel;
		int weaponeForgeLevel = puppet._WeaponeForgeLevel;
		Vector3 position = puppet._ActorRoot.transform.position;
		Vector3 forward = puppet._ActorRoot.transform.forward;
		Constants.ObjectState state = puppet._ActorRoot._StateMachine._CurrentKey;
		puppet.DestroyActor();
		this._puppets.Remove(charSeq);
		// With no puppets left, the state bar's network display is switched off.
		if (this._puppets.Count == 0)
		{
			this._uiPlayerStateBar.SetEnableNetwork(false);
		}
		SingletonBase<ItemManager>.Instance.AddItems(charSeq, itemList, InventoryCategory.CharacterEquip);
		SingletonBase<RuneManager>.Instance.OtherEquip(charSeq, runeList);
		SingletonGameObjectBase<PetManager>.Instance.SetPetList(charSeq, equipedPetSeqs, petList);
		for (int i = 0; i < skillList.Count; i++)
		{
			SingletonBase<CharacterSkillManager>.Instance.AddSkill(charSeq, skillList[i]);
		}

		SingletonGameObjectBase<CharacterManager>.Instance.CreateFakePartyHero(info._CharInfo, charSeq, position, forward, vipLevel, weaponeForgeLevel, delegate(FakePartyHero spawnHero)
		{
			if (spawnHero != null && spawnHero._ActorRoot != null)
			{
				SingletonGameObjectBase<StageManager>.Instance.SetPartyPlayState(false);
				// HP and MP are truncated toward zero by the int cast; for example, 152.9 becomes
				// 152.
				spawnHero._ActorRoot.SetHp((int)hp);
				spawnHero._ActorRoot.SetMp((int)mp);
				base.StartCoroutine(this.ToggleAutoPlay(spawnHero, state));
				// If the local hero is dead, the camera follows the fake hero. Otherwise the fake
				// hero is aligned with the hero's progress through zone block triggers.
				if (this._heroRoot._StateMachine._CurrentKey == Constants.ObjectState.ActorDie)
				{
					SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(spawnHero._ActorRoot.gameObject, false);
				}
				else
				{
					// For each awake, unfinished zone, the fake hero enters every trigger the hero
					// has passed and it has not. Any trigger the fake hero passed but the hero did
					// not clears the flag. The flag carries across zones, so a later zone can
					// override an earlier one. When set, the fake hero is moved to the hero's
					// position and keeps its own facing.
					bool pushedThrough = false;
					for (int i = 0; i < SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._ZoneControllers.Count; i++)
					{
						ZoneController zoneController = SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._ZoneControllers[i];
						if (!(zoneController == null) && !zoneController.IsComplete() && zoneController._IsWakeUp)
						{
							ZoneBlockTrigger[] blockTriggers = zoneController.GetComponentsInChildren<ZoneBlockTrigger>(true);
							for (int j = 0; j < blockTriggers.Length; j++)
							{
								if (blockTriggers[j].IsPassedPlayer(this._heroRoot._UniqueCode) && !blockTriggers[j].IsPassedPlayer(spawnHero._ActorRoot._UniqueCode))
								{
									blockTriggers[j].EnterTrigger(spawnHero._ActorRoot);
									pushedThrough = true;
								}
							}
							for (int k = 0; k < blockTriggers.Length; k++)
							{
								if (!blockTriggers[k].IsPassedPlayer(this._heroRoot._UniqueCode) && blockTriggers[k].IsPassedPlayer(spawnHero._ActorRoot._UniqueCode))
								{
									pushedThrough = false;
								}
							}
						}
					}
					if (pushedThrough)
					{
						spawnHero._ActorRoot.SetTransform(this._heroRoot.transform.position, spawnHero._ActorRoot.transform.forward);
					}
					spawnHero._ActorRoot._NavAgentController.walkableMask = GameUtil.SetMarked(spawnHero._ActorRoot._NavAgentController.walkableMask, this._heroRoot._NavAgentController.walkableMask, true);
				}
			}
		});
	}

	/// <summary>
	/// Yields once per frame until the fake hero's actor exists and is fully created and the field
	/// has finished loading. It then enables auto play. A dead snapshot state becomes
	/// AutoPlayerDie, and otherwise, during a boss direction, the field manager is told to wait for
	/// the fake hero.
	/// </summary>
	private IEnumerator ToggleAutoPlay(FakePartyHero fakeHero, Constants.ObjectState state)
	{
		for (;;)
		{
			if (fakeHero != null && fakeHero._ActorRoot != null && fakeHero._ActorRoot._IsCompleteCreate && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete)
			{
				break;
			}
			yield return null;
		}
		SingletonBase<GameInfo>.Instance.ToggleAutoPlay(fakeHero._ActorRoot, true);
		if (state == Constants.ObjectState.ActorDie)
		{
			fakeHero._ActorRoot.ChangeState(Constants.ObjectState.AutoPlayerDie, true, new object[0]);
		}
		else if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsBossDirection)
		{
			SingletonGameObjectBase<FieldPlayManager>.Instance.WaitFakeHero(true);
		}
		yield break;
	}

	/// <summary>
	/// Puppets are mirrors of remote players, so their state changes are not echoed back to the
	/// group.
	/// </summary>
	private void ObjectStateCallback(ObjectBase obj)
	{
		if (obj.IsPuppet())
		{
			return;
		}
		if (obj.IsPlayer())
		{
			this.PlayerState(obj as Player);
		}
		else if (obj.IsMonster())
		{
			this.MonsterState(obj as NpcRootBase);
		}
		else
		{
			this.SendObjectState(obj);
		}
	}

	/// <summary>
	/// Attack states send an attack message, and attack-delay states send nothing. Skill states
	/// send a skill message whose extra value is 1 only for the roll skill facing forward. Every
	/// other state goes out as a plain object state.
	/// </summary>
	private void PlayerState(Player player)
	{
		if (player == null)
		{
			return;
		}
		Constants.ObjectState objectState = player._StateMachine._CurrentKey;
		switch (objectState)
		{
		case Constants.ObjectState.ActorAttack:
		case Constants.ObjectState.AutoPlayerAttack:
			this.SendHeroAttack(player);
			break;
		case Constants.ObjectState.ActorSkillAction:
		case Constants.ObjectState.AutoPlayerSkillAction:
			if (player._CurUsingSkill._MyCode == player._RollSkillCode)
			{
				IRollSkill rollSkill = player._CurUsingSkill as IRollSkill;
				if (rollSkill == null)
				{
					Debug.LogError("roll is null");
					return;
				}
				this.SendHeroSkill(player, rollSkill.IsForwardDirection() ? 1 : 0);
			}
			else
			{
				this.SendHeroSkill(player, 0);
			}
			break;
		case Constants.ObjectState.ActorAttackDelay:
		case Constants.ObjectState.AutoPlayerAttackDelay:
			break;
		default:
			this.SendObjectState(player);
			break;
		}
	}

	private void MonsterState(NpcRootBase mon)
	{
		this.SendObjectState(mon);
	}

	private bool OpenedWaitRoomUI()
	{
		return SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(PartyNetManager.WaitRoomUIName);
	}

	private UIStagePrepare GetWaitRoomUI()
	{
		return SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(PartyNetManager.WaitRoomUIName) as UIStagePrepare;
	}

	/// <summary>
	/// Marks the Loading scene; Field is set once loading completes.
	/// </summary>
	public void StartLoading()
	{
		this._sceneStatus = PartyNetManager.SceneStatus.Loading;
	}

	/// <summary>
	/// Uses the net master's seed, so clients that share that master pass the same value to
	/// SetSpawnSeed. It does nothing while no master is known.
	/// </summary>
	public void SetSeed()
	{
		P2PUserInfo netMasterInfo = this._NetMasterInfo;
		if (netMasterInfo == null)
		{
			return;
		}
		int seed = netMasterInfo._Seed;
		SingletonGameObjectBase<FieldPlayManager>.Instance.SetSpawnSeed(seed);
	}

	/// <summary>
	/// Order of work: set the hero root, LoadAssets, then CreateP2PPuppet with the combined
	/// callback. Delegate.Combine appends, so the caller's callback runs before the state-bar
	/// setup, the switch to Field, and the AI replacement of members who left during loading. If
	/// the caller passes null, only the appended part runs.
	/// </summary>
	public void Load(Player hero, List<Vector3> positions, List<Vector3> directions, Action completeCallback)
	{
		this.SetHeroRoot(hero);
		SingletonGameObjectBase<FieldPlayManager>.Instance.SetPartyFieldHeroInfo(hero);
		completeCallback = (Action)Delegate.Combine(completeCallback, new Action(delegate()
		{
			string defaultName = UIPlayerStateBar.GetDefaultName();
			if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(defaultName))
			{
				Debug.LogError("UIPlayerStateBar is null");
			}
			this._uiPlayerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName) as UIPlayerStateBar;
			this._uiPlayerStateBar.SetEnableNetwork(true);
			ObdeniaMonsterRootBase.SetNotSendStates();
			this.SetP2PPuppetSkills();
			this._sceneStatus = PartyNetManager.SceneStatus.Field;
			List<P2PUserInfo> userInfos = new List<P2PUserInfo>(this._UserInfos);
			for (int i = 0; i < userInfos.Count; i++)
			{
				if (userInfos[i]._Leave)
				{
					this.ChangeAI(userInfos[i]);
				}
			}
		}));
		Action<List<P2PUserInfo>> action = delegate(List<P2PUserInfo> a)
		{
			this.CreateP2PPuppet(positions, directions, completeCallback);
		};
		this.LoadAssets(action);
	}

	/// <summary>
	/// Stores the group, master uid and matched stage from the server. A nonzero errType sets both
	/// NetworkManager flags, and zero clears them. A stage code of 0 means the match failed: after
	/// the popup is confirmed, the UIs are cancelled and the instance is released.
	/// </summary>
	private bool ReceiveRegisterInfoComplete(HostID remote, RmiContext rmi, HostID p2pGroupID, int uid, string serverVersion, int stageCode, int errType)
	{
		if (remote == this._netClient.LocalHostID)
		{
			return false;
		}
		this._p2pGroupID = p2pGroupID;
		this._uid = uid;
		this._matchedStageCode = stageCode;
		if (errType != 0)
		{
			NetworkManager.instance._is_mac_address_err = true;
			NetworkManager.instance._disconnectNetClient = true;
		}
		else
		{
			NetworkManager.instance._is_mac_address_err = false;
			NetworkManager.instance._disconnectNetClient = false;
		}
		if (this._matchedStageCode == 0)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920101003, delegate()
			{
				this.OnMatchingFail();
				SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
			}, UISystemPopUp.ButtonTextCode.OK), false);
		}
		else
		{
			this._CompleteHeroRegisterInfo = true;
			// Peers are told that registration is complete. If the peer's notice already arrived,
			// the info transfer starts now.
			this._C2CProxy.HeroCompleteRegisterInfo(this._p2pGroupID, this._rmiReliable);
			if (this._CompleteRemoteRegisterInfo)
			{
				this.CreateInfoTransfer();
				this.OpenInfoTransfer(1);
			}
		}
		return true;
	}

	/// <summary>
	/// Loopback copies of this client's own notice are dropped. If this client's registration was
	/// already accepted, the transfer starts here, and only this path updates the quick-match
	/// achievement.
	/// </summary>
	private bool ReceiveRemoteRegisterInfo(HostID remote, RmiContext rmi)
	{
		if (remote == this._netClient.LocalHostID)
		{
			return false;
		}
		this._CompleteRemoteRegisterInfo = true;
		if (this._CompleteHeroRegisterInfo)
		{
			this.CreateInfoTransfer();
			this.OpenInfoTransfer(1);
			SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_QuickMatchStage, 1, false);
		}
		return true;
	}

	public void SendSystemReady(int charSeq, bool ready)
	{
		this._C2CProxy.SystemReady(this._p2pGroupID, this._rmiReliable, charSeq, ready);
	}

	/// <summary>
	/// Only filters out loopback; a ready message changes no state here.
	/// </summary>
	private bool RecvSystemReady(HostID remote, RmiContext rmi, int charSeq, bool ready)
	{
		return remote != this._netClient.LocalHostID;
	}

	public void SendSystemLoadComplete(int charSeq)
	{
		// Sent with _rmiReliableLoopback, unlike the other group messages, which use _rmiReliable.
		this._C2CProxy.SystemLoadComplete(this._p2pGroupID, this._rmiReliableLoopback, charSeq);
	}

	private void SendObjectState(ObjectBase obj)
	{
		this._C2CProxy.ObjectState(this._p2pGroupID, this._rmiReliable, obj._UniqueCode, (int)obj._StateMachine._CurrentKey, obj.transform.position, obj.transform.forward);
	}

	/// <summary>
	/// Only monster deltas are added to the total, while every delta is still sent. For example,
	/// monster deltas of 30 and 20 add 50, and a player delta adds nothing.
	/// </summary>
	private void SendObjectAddHp(ObjectBase obj, int delta)
	{
		if (obj.IsMonster())
		{
			this._sendTotalDamage += delta;
		}
		this._C2CProxy.ObjectAddHp(this._p2pGroupID, this._rmiReliable, obj._UniqueCode, delta);
	}

	private void SendObjectPosition(ObjectBase obj)
	{
		this._C2CProxy.ObjectPosition(this._p2pGroupID, this._rmiReliable, obj._UniqueCode, obj.transform.position);
	}

	private void SendObjectDirection(ObjectBase obj)
	{
		this._C2CProxy.ObjectDirection(this._p2pGroupID, this._rmiReliable, obj._UniqueCode, obj.transform.forward);
	}

	private void SendObjectTakeDamage(float damage, bool critical, NetDamageEvent netevt)
	{
		this._C2CProxy.ObjectTakeDamage(this._p2pGroupID, this._rmiReliable, damage, critical, netevt);
	}

	private void SendHeroAttack(Player player)
	{
		this._C2CProxy.PlayerAttack(this._p2pGroupID, this._rmiReliable, player._UniqueCode, player._CurAttackCount, player.transform.position, player.transform.forward);
	}

	private void SendHeroSkill(Player player, int etc = 0)
	{
		this._C2CProxy.PlayerSkill(this._p2pGroupID, this._rmiReliable, player._UniqueCode, player._CurUsingSkill._MyCode, player.transform.position, player.transform.forward, etc);
	}

	private void SendHeroLinkedSkill(Player player, int skillCode)
	{
		this._C2CProxy.PlayerLinkedSkill(this._p2pGroupID, this._rmiReliable, player._UniqueCode, skillCode);
	}

	private void SendHeroAddMp(Player player, int delta)
	{
		this._C2CProxy.PlayerAddMp(this._p2pGroupID, this._rmiReliable, player._UniqueCode, delta);
	}

	private void SendHeroLevelUp(Player player, LevelType type)
	{
		this._C2CProxy.PlayerLevelUp(this._p2pGroupID, this._rmiReliable, player._UniqueCode, (int)type, player._Level);
	}

	private void SendHeroBless(Player player, int code, float value, int id)
	{
		this._C2CProxy.PlayerBless(this._p2pGroupID, this._rmiReliable, player._UniqueCode, code, value, id);
	}

	private void SendHeroSmoothMove(Player player)
	{
		this._C2CProxy.PlayerSmoothMove(this._p2pGroupID, this._rmiReliable, player._UniqueCode, player.transform.position, player.transform.forward);
	}

	private void SendHeroRunDash(Player player)
	{
		this._C2CProxy.PlayerRunDash(this._p2pGroupID, this._rmiReliable, player._UniqueCode);
	}

	private void SendHeroFever(Player player)
	{
		this._C2CProxy.PlayerFever(this._p2pGroupID, this._rmiReliable, player._UniqueCode);
	}

	public void SendHeroInvokePassive(Player player, P2PAutoInvoke.Key key, int code, List<int> uniqCodes)
	{
		this._C2CProxy.PlayerInvokePassive(this._p2pGroupID, this._rmiReliable, player._UniqueCode, (int)key, code, uniqCodes);
	}

	private void SendHeroSpawnPet(Player player, int petSeq, int uniqCode)
	{
		this._C2CProxy.PlayerSpawnPet(this._p2pGroupID, this._rmiReliable, player._UniqueCode, player.transform.position, petSeq, uniqCode);
	}

	private void SendMonsterSpawn(NpcRootBase mon)
	{
		this._C2CProxy.MonsterSpawn(this._p2pGroupID, this._rmiReliable, mon._ObjectCode, mon._UniqueCode, mon.transform.position, mon.transform.forward, mon._IsMinion, mon._DefaultBuffCode);
	}

	private void SendMonsterTarget(NpcRootBase mon)
	{
		this._C2CProxy.MonsterTarget(this._p2pGroupID, this._rmiReliable, mon._UniqueCode, mon._TargetObject._UniqueCode);
	}

	private void SendMonsterTakeBuff(NetBuffEvent netevt)
	{
		this._C2CProxy.MonsterTakeBuff(this._p2pGroupID, this._rmiReliable, netevt);
	}

	private void SendMonsterSuperArmor(int targetUniqCode, float downVal, float superArmor)
	{
		this._C2CProxy.MonsterSuperArmor(this._p2pGroupID, this._rmiReliable, targetUniqCode, downVal, superArmor);
	}

	/// <summary>
	/// Projectiles owned by puppets are not sent, nor are those whose owner registration index is
	/// negative. Only the first enabled projectile's unique code is sent.
	/// </summary>
	private void SendProjectileCreate(ProjectileController projCtl)
	{
		if (projCtl._Owner.IsPuppet())
		{
			return;
		}
		int ownerRegistIndex = projCtl.GetOwnerRegistIndex();
		if (ownerRegistIndex < 0)
		{
			return;
		}
		this._C2CProxy.ProjectileCreate(this._p2pGroupID, this._rmiReliable, projCtl._Owner._UniqueCode, ownerRegistIndex, projCtl._EnableProjectiles[0]._UniqueCode);
	}

	/// <summary>
	/// A hero's projectile targets are always sent. Those of other non-puppet owners are sent only
	/// when this client is the net master. Puppet-owned projectiles are never sent.
	/// </summary>
	private void SendProjectileTarget(Projectile proj)
	{
		if (proj._ShootingOwner == null)
		{
			Debug.LogError("shooting owner is null");
			return;
		}
		if (proj._ShootingOwner.IsHero() || (!proj._ShootingOwner.IsPuppet() && this._NetMaster))
		{
			this._C2CProxy.ProjectileTarget(this._p2pGroupID, this._rmiReliable, proj._UniqueCode, proj._Target._UniqueCode);
		}
	}

	private void SendStageCommand(int command, int type)
	{
		this._C2CProxy.StageCommand(this._p2pGroupID, this._rmiReliable, command, type);
	}

	private void SendStageReadyWakeUp()
	{
		this._C2CProxy.StageReadyWakeUp(this._p2pGroupID, this._rmiReliable);
	}

	/// <summary>
	/// The command is not run immediately but queued in _stageWaitCallbacks, where Update retries
	/// it each frame until ReceiveStageCommand returns true.
	/// </summary>
	protected bool RecvStageCommand(HostID remote, RmiContext rmi, int command, int type)
	{
		if (remote == this._netClient.LocalHostID)
		{
			return false;
		}
		this._stageWaitCallbacks.Add(() => SingletonGameObjectBase<StageCommandController>.Instance.ReceiveStageCommand(command, (StageCommandType)type));
		return true;
	}

	/// <summary>
	/// Counts wake-ups from peers only, since loopback is dropped; _ReadyWakeUp compares the count
	/// with the member count.
	/// </summary>
	protected bool RecvStageReadyWakeUp(HostID remote, RmiContext rmi)
	{
		if (remote == this._netClient.LocalHostID)
		{
			return false;
		}
		this._readyWakeUpCount++;
		return true;
	}
}
