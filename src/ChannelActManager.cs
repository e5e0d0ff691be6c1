/*
 * Keeps the local hero and other players in step within a channel. Update sends the hero's
 * position, facing and state to the channel server whenever the state changes, and every 0.1 s
 * while running or auto-moving. The Recv methods apply server updates to the matching Puppet,
 * found by character sequence. Players are created in two steps: CreateUser records a pending
 * entry, and CharacterManager's callback moves the puppet into _puppets through CreateUserSub.
 * Name tags are destroyed by character name and recreated whenever level, name or guild changes.
 * Enter must run before Update does any sending.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChannelActManager : SingletonGameObjectBase<ChannelActManager>
{
	/// <summary>
	/// Per-player payload for CreateUser. equipedItems and equipedItemsEnchant are read by the same
	/// index, as are equipedCostumes and visibleCostumes, so each pair must be the same length.
	/// </summary>
	public class UserData
	{
		public int userSeq;
		public int characterSeq;
		public int level;
		public int paragonLevel;
		public int classCode;
		public string name;
		public Vector3 position;
		public Vector3 direction;
		public List<int> equipedItems;
		public List<int> equipedItemsEnchant;
		public List<int> equipedCostumes;
		public List<int> visibleCostumes;
		public int vipLevel;
		public int weaponeForgeLevel;
		public string guildName;
		public int emblemCode;
	}
	public static readonly Vector3[] StatuePosition = new Vector3[]
	{
		new Vector3(0.1007847f, 0.04415123f, 0.1117163f),
		new Vector3(-0.1010186f, 0.04415123f, 0.1117163f),
		new Vector3(0.0004407563f, 0.04650634f, -0.01459251f)
	};

	/// <summary>
	/// Minimum seconds between repeated sends while the hero keeps running or auto-moving.
	/// </summary>
	private const float RunWaitTime = 0.1f;
	/// <summary>
	/// Also serves as the starting squared-distance limit in SetDummyToPuppet.
	/// </summary>
	private const float HeartbeatTime = 10f;
	private const float DotAngleSendCut = 0.75f;
	/// <summary>
	/// Value _frameTime is reset to in Enter; Update counts it down each frame.
	/// </summary>
	private const float FrameCheckTime = 2f;

	private float _curWaitTime;
	private int _frame;
	private float _frameTime;
	private Player _myActor;
	private int _mySeq;
	/// <summary>
	/// Puppets that finished creation, keyed by character sequence.
	/// </summary>
	private Dictionary<int, Puppet> _puppets = new Dictionary<int, Puppet>();
	private List<Statue> _statues = new List<Statue>();
	/// <summary>
	/// Players whose puppet creation is still in progress. This list is checked alongside _puppets
	/// so a player is never created twice.
	/// </summary>
	private List<UserData> _waitCreateUserData = new List<UserData>();
	private Vector3 _lastSendLook;
	private Constants.ObjectState _lastSendState;
	private float _curHeartbeatTime;
	private bool _isSimpleRender;
	private int _renderQualityLevel;
	private int _frameCut;
	public UISquarePlayerName _myPlayerNameUi;

	#region 캐릭터 생성, 삭제
	/// <summary>
	/// Counts both pending and finished creations, so a duplicate CreateUser is rejected even
	/// before the puppet exists.
	/// </summary>
	public bool IsExistPuppet(int charSeq)
	{
		for(int i = 0; i < _waitCreateUserData.Count; ++i)
		{
			if(_waitCreateUserData[i] != null && _waitCreateUserData[i].characterSeq == charSeq)
			{
				return true; //리턴전에 true이니까 카운트 체크 필요없음
			}
		}

		return _puppets.ContainsKey(charSeq);
	}
	#endregion

	protected override void _Awake()
	{

	}

	/// <summary>
	/// Statue actors are destroyed before the base release runs.
	/// </summary>
	public override void Release()
	{
		for (int i = 0; i < _statues.Count; ++i)
		{
			if (_statues[i] != null)
			{
				_statues[i].DestroyActor();
			}
		}

		base.Release();
	}

	/// <summary>
	/// Seeding the last-sent look and state from the current hero keeps the first Update from
	/// sending unless the state has actually changed. The hero must already exist in
	/// CharacterManager.
	/// </summary>
	public void Enter()
	{
		_myActor = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
		_mySeq = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence;
		_lastSendLook = _myActor.transform.forward;
		_lastSendState = _myActor._StateMachine._CurrentKey;

		int[] heroLevels = new int[SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels.Length];
		for (int i = 0; i < heroLevels.Length; ++i)
		{
			heroLevels[i] = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[i]._Value;
		}

		CreateUINick(SingletonBase<GameInfo>.Instance._userInfo._Sequence, _mySeq);
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage)
		{
			_myActor._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}
		else
		{
			_myActor._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		}

		// int.MaxValue sets every area bit except the sign bit, so the agent can walk navmesh
		// areas 0 to 30.
		_myActor._NavAgentController.walkableMask = int.MaxValue;
		((CapsuleCollider)_myActor.GetComponent<CapsuleCollider>()).enabled = true;

		_frameTime = FrameCheckTime;
	}

	/// <summary>
	/// The frame counters advance even while not joined, but nothing is sent until both the hero
	/// and the channel are ready. A state change sends at once without resetting _curWaitTime.
	/// Example: running steadily at 60 fps, a send happens about every 6 frames.
	/// </summary>
	void Update()
	{
		if (SingletonGameObjectBase<OBTARIX.Assets>.Instance.IsLocked())
		{
			return;
		}

		_frame++;

		_frameTime -= Time.deltaTime;

		if (_myActor == null || !SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel)
		{
			return;
		}

		_curWaitTime -= Time.deltaTime;
		_curHeartbeatTime -= Time.deltaTime;

		if (_lastSendState != _myActor._StateMachine._CurrentKey) //상태가 바뀔때 or
		{
			SendWriteAct();
		}
		else if (_lastSendState == Constants.ObjectState.ActorRun
			|| _lastSendState == Constants.ObjectState.ActorAutoMoveToObject) //달리는 중이거나, 대화중 멈춘 상태 or
		{
			if (_curWaitTime >= 0f)
				return;

			SendWriteAct();
			_curWaitTime = RunWaitTime;
		}
	}

	#region 좋아요! 렌더 관련 코드

	/// <summary>
	/// Returns a separate key list, so callers can look puppets up and change them without
	/// enumerating the dictionary.
	/// </summary>
	private List<int> GetPuppetKeys(DummyPlayer.RenderType renderType)
	{
		List<int> keys = new List<int>();
		Dictionary<int, Puppet>.Enumerator enumerator = _puppets.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value._DummyPlayer._CurrentRenderType == renderType)
			{
				keys.Add(enumerator.Current.Key);
			}
		}

		return keys;
	}

	/// <summary>
	/// Promotes the single nearest dummy-rendered puppet to full player rendering. Only puppets
	/// within a squared distance of 10 (about 3.16 units) qualify, and only-dummy puppets are
	/// skipped. A target of 0 means none was found, so a puppet keyed 0 can't be chosen.
	/// </summary>
	private void SetDummyToPuppet()
	{
		List<int> keys = GetPuppetKeys(DummyPlayer.RenderType.Dummy);
		if (keys.Count == 0)
		{
			return;
		}

		float minDist = HeartbeatTime;
		int target = 0;
		for (int i = 0; i < keys.Count; i++)
		{
			if (_myActor == null || _puppets[keys[i]] == null || _puppets[keys[i]]._ActorRoot == null || _puppets[keys[i]]._DummyPlayer == null)
				continue;
			if (_puppets[keys[i]]._DummyPlayer._IsOnlyDummy)
				continue;

			float dist = (_myActor.transform.position - _puppets[keys[i]]._ActorRoot.transform.position).sqrMagnitude;
			if (dist < minDist)
			{
				target = keys[i];
				minDist = dist;
			}
		}

		if (target != 0)
		{
			_puppets[target].SetRenderType(DummyPlayer.RenderType.Player);
		}
	}

	/// <summary>
	/// Demotes the single farthest full-rendered puppet to a dummy. Unlike the promotion path, it
	/// does no null checks on _myActor or the puppet's actor.
	/// </summary>
	private void SetPuppetToDummy()
	{
		List<int> keys = GetPuppetKeys(DummyPlayer.RenderType.Player);
		if (keys.Count == 0)
		{
			return;
		}

		float maxDist = 0f;
		int target = 0;
		for (int i = 0; i < keys.Count; i++)
		{
			float dist = (_myActor.transform.position - _puppets[keys[i]]._ActorRoot.transform.position).sqrMagnitude;
			if (maxDist < dist)
			{
				target = keys[i];
				maxDist = dist;
			}
		}

		if (0 < target)
		{
			_puppets[target].SetRenderType(DummyPlayer.RenderType.Dummy);
		}
	}

	/// <summary>
	/// Enabling demotes every full-rendered puppet at once. Disabling only clears the flag and
	/// promotes nothing.
	/// </summary>
	public void SetSimpleRender(bool isEnable)
	{
		if (isEnable)
		{
			List<int> keys = GetPuppetKeys(DummyPlayer.RenderType.Player);
			for (int i = 0; i < keys.Count; i++)
			{
				_puppets[keys[i]].SetRenderType(DummyPlayer.RenderType.Dummy);
			}
		}

		_isSimpleRender = isEnable;
	}

	/// <summary>
	/// Levels 1, 2 and 3 map to 20, 30 and 40. Any other value leaves _frameCut at its previous
	/// setting.
	/// </summary>
	public void SetRenderQualityLevel(int level)
	{
		_renderQualityLevel = level;

		switch (_renderQualityLevel)
		{
			case 1: _frameCut = 20; break;
			case 2: _frameCut = 30; break;
			case 3: _frameCut = 40; break;
		}
	}

	#endregion

	/// <summary>
	/// The last-sent values are updated before the request, so Update's next comparison is against
	/// what was just sent.
	/// </summary>
	private void SendWriteAct()
	{
		_lastSendLook = _myActor.transform.forward;
		_lastSendState = _myActor._StateMachine._CurrentKey;

		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroChangeState(_myActor.transform.position, _lastSendLook, _lastSendState);
	}

	/// <summary>
	/// Updates for unknown puppets, or puppets whose dummy or state handler isn't ready, are
	/// dropped.
	/// </summary>
	public void RecvState(int characterSeq, Vector3 position, Vector3 direction, Constants.ObjectState state)
	{
		if (!_puppets.ContainsKey(characterSeq) || _puppets[characterSeq]._DummyPlayer == null || _puppets[characterSeq]._DummyPlayer._StateHandler == null)
		{
			return;
		}

		PuppetStateHandler.PuppetAct puppetData = new PuppetStateHandler.PuppetAct();
		puppetData._position = position;
		puppetData._direction = direction;
		puppetData._state = state;

		_puppets[characterSeq]._DummyPlayer._StateHandler.Play(puppetData);
	}

	/// <summary>
	/// Replaces the first item in that character's inventory that occupies the same equip slot. The
	/// new EquipmentItem keeps the old index, sequence and serial code with the new item code and
	/// amount 1. If nothing occupies that slot, the change is ignored.
	/// </summary>
	public void RecvChangeEquipedItem(int characterSeq, int itemCode)
	{
		if(_puppets.ContainsKey(characterSeq) == false)
		{
			return;
		}

		ItemTableInfo info = new ItemTableInfo(itemCode);
		if(info == null)
		{
			return;
		}

		var inv = SingletonBase<ItemManager>.Instance.GetInventory(characterSeq);
		if(inv == null)
		{
			return;
		}

		var items = inv.GetItemList();
		if(items == null)
		{
			return;
		}

		ItemBase oldItem = null;
		for(int i=0; i<items.Count; ++i)
		{
			if(info.EquipParts == items[i]._ItemTableInfo.EquipParts)
			{
				oldItem = items[i];
				break;
			}
		}

		if (oldItem == null)
		{
			return;
		}

		//내꺼는 2차장비 세팅에서 하기때문에 ItemManager에서 하지 않는다.
		SingletonBase<ItemManager>.Instance.DelItem(characterSeq, oldItem._ItemSerialCode);
		SingletonBase<ItemManager>.Instance.AddItem(characterSeq, new EquipmentItem(oldItem._ItemIdx, oldItem._ItemSequence, oldItem._ItemSerialCode, itemCode, 1,0,0,0), InventoryCategory.CharacterEquip);
		SingletonBase<ItemManager>.Instance.GetInventory(characterSeq).RefreshHeroEquipment(); //이건 여기서만 불러준다.
	}

	/// <summary>
	/// Rebuilds the costume inventory from scratch. visibleCostumes is read at each index of
	/// equipedCostumes, so it must be at least as long.
	/// </summary>
	public void RecvChangeEquipedCostume(int charSeq, List<int> equipedCostumes, List<int> visibleCostumes)
	{
		if (_puppets.ContainsKey(charSeq) == false)
		{
			return;
		}

		int[] eqCos = equipedCostumes.ToArray();
		int[] viCos = visibleCostumes.ToArray();

		//코스튬 갱신이되야함
		SingletonBase<CostumeManager>.Instance.RemoveInventory(charSeq);
		for (int i = 0; i < equipedCostumes.Count; ++i)
		{
			SingletonBase<CostumeManager>.Instance.AddUserItem(charSeq, equipedCostumes[i], visibleCostumes[i]);
		}
		SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(charSeq); //액터의 코스튬 장착
	}

	/// <summary>
	/// _levels needs at least two entries: normal level, then paragon level. The tag is destroyed
	/// under the current name, then rebuilt from the updated info so it shows the new levels.
	/// </summary>
	public void RecvLevelUp(int charSeq, int[] _levels)
	{
		if (_puppets.ContainsKey(charSeq) == false)
		{
			return;
		}

		Puppet p = _puppets[charSeq];
		if(p == null)
		{
			return;
		}

		Constants.ProtectedIntVal[] levels = new Constants.ProtectedIntVal[2];
		levels[0]._Value = _levels[0];
		levels[1]._Value = _levels[1];
		string nick = p._Info._Name;
		DestroyUINick(nick);
		CharacterInfo newInfo = p._Info;
		newInfo._Levels = levels;
		p.SetInfo(newInfo);

		//닉변경
		CreateUINick(p._UserSeq, p._Info._Sequence); //서열 그대로
	}

	/// <summary>
	/// The old tag must be destroyed under the old name before SetInfo changes it. Tags are removed
	/// by name, so destroying afterward would miss the old tag.
	/// </summary>
	public void RecvChangeName(int charSeq, string cur)
	{
		if (_puppets.ContainsKey(charSeq) == false)
		{
			return;
		}

		Puppet p = _puppets[charSeq];
		if (p == null)
		{
			return;
		}

		string nick = p._Info._Name;
		DestroyUINick(nick);
		CharacterInfo newInfo = p._Info;
		newInfo._Name = cur;
		p.SetInfo(newInfo);

		//닉변경
		CreateUINick(p._UserSeq, newInfo._Sequence); //서열 기존거 유지
	}

	/// <summary>
	/// The tag is rebuilt so CreateUINick can switch between the normal and guild tag types.
	/// </summary>
	public void RecvChangeGuild(int charSeq, string name, int emblemCode)
	{
		if (_puppets.ContainsKey(charSeq) == false)
		{
			return;
		}

		Puppet p = _puppets[charSeq];
		if (p == null)
		{
			return;
		}
		string nick = p._Info._Name;
		DestroyUINick(nick);
		p.SetGuildInfo(name, emblemCode);
		CreateUINick(p._UserSeq, p._Info._Sequence); //서열 그대로
	}

	/// <summary>
	/// Applies only while the puppet is currently in its run state; otherwise it does nothing.
	/// </summary>
	public void RecvHeroDash(int characterSeq)
	{
		if (_puppets.ContainsKey(characterSeq) == false)
		{
			return;
		}
		PuppetPlayerRunState state = _puppets[characterSeq]._ActorRoot._StateMachine._CurrentState as PuppetPlayerRunState;
		if (state != null)
		{
			state.SetDash();
		}
	}

	/// <summary>
	/// Matches on the actor GameObject's name. It scans linearly and logs an error before returning
	/// null when nothing matches.
	/// </summary>
	public Puppet GetPuppet(string nickName)
	{
		Dictionary<int, Puppet>.Enumerator iter = _puppets.GetEnumerator();
		while(iter.MoveNext())
		{
			if(nickName == iter.Current.Value._ActorRoot.name)
			{
				return iter.Current.Value;
			}
		}

		Debug.LogError("failed get puppet");
		return null;
	}

	/// <summary>
	/// Matches by reference to the actor root, with the same null-and-log behaviour on no match.
	/// </summary>
	public Puppet GetPuppet(Player player)
	{
		Dictionary<int, Puppet>.Enumerator iter = _puppets.GetEnumerator();
		while(iter.MoveNext())
		{
			if(player == iter.Current.Value._ActorRoot)
			{
				return iter.Current.Value;
			}
		}

		Debug.LogError("failed get puppet");
		return null;
	}

	/// <summary>
	/// Keys are copied first because DestroyPuppet removes entries from _puppets during the loop.
	/// Pending creations in _waitCreateUserData are not touched here.
	/// </summary>
	public void Clear()
	{
		List<int> puppetKeys = new List<int>();
		puppetKeys.AddRange(_puppets.Keys);

		for (int i = 0; i < puppetKeys.Count; ++i)
		{
			DestroyPuppet(puppetKeys[i]);
			_puppets.Remove(puppetKeys[i]);
		}

		_puppets.Clear();
		puppetKeys.Clear();
	}

	/// <summary>
	/// A pending entry is removed and the method returns without touching any created puppet or
	/// tag. For a created puppet, the user menu is closed if it shows this name, then the actor,
	/// dictionary entry and CharacterManager record are removed.
	/// </summary>
	public void DestroyPuppet(int characterSeq)
	{
		for(int i = 0; i < _waitCreateUserData.Count; ++i)
		{
			if(_waitCreateUserData[i] != null && _waitCreateUserData[i].characterSeq == characterSeq)
			{
				_waitCreateUserData.RemoveAt(i);
				return;
			}
		}

		if (_puppets.ContainsKey(characterSeq) == false)
		{
			return;
		}

		DestroyUINick(_puppets[characterSeq]._Info._Name);

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
		{
			UISquareSelectUserMenu selector = (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISquareSelectUserMenu.GetDefaultName()) as UISquareSelectUserMenu);
			if (selector._Info._Name.Equals(_puppets[characterSeq]._Info._Name))
			{
				selector.Close();
			}
		}


		_puppets[characterSeq].DestroyActor();
		_puppets.Remove(characterSeq);
		SingletonGameObjectBase<CharacterManager>.Instance.RemoveCharacter(characterSeq);
	}

	#region 유저 생성
	/// <summary>
	/// Rejects payloads with fewer than 4 equipment entries and players already pending or created.
	/// Equipment is added in order until the first code that is 0 or below, or missing from the
	/// table. That stops the loop and sets isNoneItem, but the items already added are kept. Stats
	/// start at zero.
	/// </summary>
	public void CreateUser(UserData userData)
	{
		if (userData == null)
		{
			Debug.LogError("userData is null");
			return;
		}

		if (userData.equipedItems == null)
		{
			Debug.LogError("equipCodes is null");
			return;
		}

		if (userData.equipedItems.Count < 4 /*WeaponeForgeItemCode는 미착용유저라면 없음. 최대체크인 4로 체크한다.*/)
		{
			return;
		}

		if (IsExistPuppet(userData.characterSeq))
		{
			Debug.LogError("IsExistPuppet");
			return;
		}

		bool isNoneItem = false;
		SingletonBase<ItemManager>.Instance.RemoveInven(userData.characterSeq);

		for (int i = 0; i < userData.equipedItems.Count; ++i)
		{
			if (0 < userData.equipedItems[i] && OBTARIX.DataTable.Instance.HasCode(userData.equipedItems[i]))
			{
				SingletonBase<ItemManager>.Instance.CreateAndAddTempItem(userData.characterSeq, InventoryCategory.CharacterEquip, userData.equipedItems[i], 1, 0, 0, userData.equipedItemsEnchant[i], 0, 0);
			}
			else
			{
				isNoneItem = true;
				break;
			}
		}

		SingletonBase<CostumeManager>.Instance.RemoveInventory(userData.characterSeq);
		if (userData.equipedCostumes != null)
		{
			for (int i = userData.equipedCostumes.Count, j = 0; j < i; ++j)
			{
				SingletonBase<CostumeManager>.Instance.AddUserItem(userData.characterSeq, userData.equipedCostumes[j], userData.visibleCostumes[j]);
			}
		}

		int[] levels = new int[2];
		levels[0] = userData.level;
		levels[1] = userData.paragonLevel;
		int[] stats = new int[2];
		for (int i=0; i<stats.Length; ++i)
		{
			stats[i] = 0;
		}
		CharacterInfo info = new CharacterInfo(userData.characterSeq, userData.classCode, userData.name, levels, stats, 0, 0, 0);

		// The entry is added before CreatePuppet so IsExistPuppet sees it during creation. The
		// callback removes it, registers the puppet, then refreshes equipment.
		_waitCreateUserData.Add(userData);
		SingletonGameObjectBase<CharacterManager>.Instance.CreatePuppet(info, isNoneItem, userData.userSeq, userData.position, userData.direction, userData.vipLevel, 0, userData.guildName, userData.emblemCode, (Puppet puppet)=> {
			_waitCreateUserData.Remove(userData);
			CreateUserSub(puppet, userData.characterSeq);
			SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(userData.characterSeq);
		});
	}

	/// <summary>
	/// Adds the puppet only if the key is absent; it then registers the puppet as spawnable and
	/// creates its name tag.
	/// </summary>
	public void CreateUserSub(Puppet puppet, int characterSeq)
	{
		if(_puppets.ContainsKey(characterSeq) == false)
		{
			_puppets.Add(characterSeq, puppet);
		}

		SingletonGameObjectBase<ObjectManager>.Instance.AddSpawnAblePuppet(puppet);
		CreateUINick(puppet._UserSeq, characterSeq);
	}
	

	public void CreateStatue(int userSeq, int characterSeq, int[] levels, int classCode, string name, System.Collections.ArrayList equipedItemCodes, int vip, int forge, int index)
	{
		if (userSeq == 0 || characterSeq == 0 || levels == null || classCode == 0 || string.IsNullOrEmpty(name))
		{
			return;
		}
	}
	#endregion

	#region 더미 오버(시뮬레이션)

	/// <summary>
	/// Works only in MyVillage. It toggles activity on every DummyPlayer among ObjectManager's
	/// actors.
	/// </summary>
	public void SetActiveDummyPlayers(bool isActive)
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage)
		{
			return;
		}
		List<Actor> dummys = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
		if(dummys == null || dummys.Count <= 0)
		{
			return;
		}

		List<Actor> dummyPlayers = dummys.FindAll(x => x is DummyPlayer);
		if (dummyPlayers == null || dummyPlayers.Count <= 0)
		{
			return;
		}

		for(int i = 0; i < dummyPlayers.Count; ++i)
		{
			if(dummyPlayers[i] == null)
			{
				continue;
			}
			dummyPlayers[i].SetActivity(isActive);
		}
	}
	#endregion

	#region 아! ')' 자 몇개야?

	/// <summary>
	/// Does nothing unless the current village controller is a MyVillageController.
	/// </summary>
	public void DestroyUINick(string nick)
	{
		VillageManager.MyVillageController vil = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
		if (vil != null)
		{
			vil.DestroyNick(nick);
		}
	}

	/// <summary>
	/// The character must already be registered in CharacterManager with an actor root. Friend
	/// colour overrides the own-hero colour. A guild tag is used for the hero when it has joined a
	/// guild, and for a puppet when it has both a guild name and a nonzero emblem. Only the hero's
	/// normal tag is kept in _myPlayerNameUi; a guild tag is not stored.
	/// </summary>
	public void CreateUINick(int userSeq, int characterSeq)
	{
		if(SingletonGameObjectBase<CharacterManager>.Instance.IsExistCharacter(characterSeq) == false)
		{
			Debug.LogError("not exist character");
			return;
		}

		CharacterBase target = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(characterSeq);
		if(target == null || target._ActorRoot == null)
		{
			Debug.LogError("not exist target or ActorRoot");
			return;
		}

		bool isMyInfo = false;
		if (SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == characterSeq)
		{
			isMyInfo = true;
		}

		Color nameColor = Color.white;
		if (SingletonGameObjectBase<FriendManager>.Instance.GetFriendshipState(userSeq) == FriendshipState.MyFriend)
		{
			nameColor = UISquarePlayerNameBase.FriendColor;
		}
		else if (isMyInfo)
		{
			nameColor = UISquarePlayerNameBase.MyColor;
		}

		int[] levels = new int[target._Info._Levels.Length];
		for (int i = 0; i < levels.Length; ++i)
		{
			levels[i] = target._Info._Levels[i]._Value;
		}

		UISquarePlayerNameBase.UISquarePlayerNameType type = UISquarePlayerNameBase.UISquarePlayerNameType.Normal;
		if(isMyInfo)
		{
			if(SingletonBase<GuildManager>.Instance._guildManagement.IsJoinGuild())
			{
				type = UISquarePlayerNameBase.UISquarePlayerNameType.Guild;
			}
		}
		else
		{
			Puppet puppet = target as Puppet;
			if(puppet != null && !string.IsNullOrEmpty(puppet._GuildName) && puppet._GuildEmblemCode != 0)
			{
				type = UISquarePlayerNameBase.UISquarePlayerNameType.Guild;
			}
		}

		switch(type)
		{
			case UISquarePlayerNameBase.UISquarePlayerNameType.Normal:
			{
				UISquarePlayerName playerNameUi = UISquarePlayerName.Create(target._Info._Name, levels, nameColor, target._ActorRoot.transform);
				if(playerNameUi != null && isMyInfo)
				{
					_myPlayerNameUi = playerNameUi;
				}
			}
			break;
			case UISquarePlayerNameBase.UISquarePlayerNameType.Guild:
			{
				if(isMyInfo)
				{
					UISquareGuildPlayerName.Create(target._Info._Name, levels, nameColor, target._ActorRoot.transform, SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo()._name, SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo()._emblemCode);
				}
				else
				{
					Puppet puppet = target as Puppet;
					if(puppet != null)
					{
						UISquareGuildPlayerName.Create(target._Info._Name, levels, nameColor, target._ActorRoot.transform, puppet._GuildName, puppet._GuildEmblemCode);
					}
				}
			}
			break;
			default:
			{
				Debug.LogError("unknown type");
			}
			break;
		}
	}
	#endregion
}
