/*
 * Mirrors a shared world's remote players as local puppets and applies their networked gameplay
 * events to local objects. CreateP2PPuppet spawns one puppet per user through CharacterManager,
 * re-keys it to the owner's character sequence and stores it in _puppets. Then SetP2PPuppetSkills
 * fills in the skills, and the Recv* handlers can find it through GetPuppet. Every handler ignores
 * messages from the local host and returns false when its puppet or object can't be resolved. Load
 * completions and incoming monster HP deltas are counted in fields that AllLoadComplete and
 * _RecvTotalDamage read.
 */
using UnityEngine;
using System.Collections.Generic;
using Nettention.Proud;

public abstract class RealtimeGroupWorldNetManager<T> : RealtimeGroupNetManager<T> where T : Component, ISingletonBase
{	
	/*!
	 * P2P cached dict 
	 */
	protected Dictionary<int,P2PPuppet> _puppets;
	/// <summary>
	/// Local player set by SetHeroRoot; a non-null value is what triggers the subclass's SetProxy.
	/// </summary>
	protected Player _heroRoot;
	
	/*!
	 * rpc cache
	 */
	private int _loadCompleteUserCount;
	
	/// <summary>
	/// Running sum of every HP delta received for monsters, added as sent with no sign change;
	/// never reset here.
	/// </summary>
	private int _recvTotalDamage;
	
	public abstract void SetProxy();
	
	/// <summary>
	/// True when the base class's _uid matches the local hero's sequence from CharacterManager.
	/// </summary>
	public bool _NetMaster
	{
		get
		{
			return _uid == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
		}
	}
	
	public Dictionary<int, P2PPuppet> _Puppets
	{
		get
		{
			return _puppets;
		}
	}
	
	/// <summary>
	/// Returns _MyInfo when the local player matches _uid. Otherwise it scans _UserInfos for the
	/// entry whose character sequence equals _uid, and logs and returns null if none matches.
	/// </summary>
	public P2PUserInfo _NetMasterInfo
	{
		get
		{
			if( _NetMaster ) return _MyInfo;
			
			for(int i = 0; i < _UserInfos.Count; ++i)
			{
				if( _UserInfos[i]._CharInfo._Sequence == _uid )
				{
					return _UserInfos[i];
				}
			}
			
			Debug.LogError("find net master failed.");
			return null;
		}
	}
	
	/// <summary>
	/// _UserInfos holds only the other users, so the local player's own completion makes the +1.
	/// With 3 remote users this is true once the counter reaches exactly 4; any count above that
	/// reads as false again.
	/// </summary>
	public bool AllLoadComplete
	{
		get
		{
			return ( _loadCompleteUserCount == _UserInfos.Count + 1 );
		}
	}
	
	public float _RecvTotalDamage
	{
		get
		{
			return _recvTotalDamage;
		}
	}
	
	/*!
	 * P2P Action processor
	 */
	private bool ReadyPuppet (int charSeq)
	{
		// A puppet counts as usable only once it has an actor root and a state handle, so a
		// half-built entry is treated as absent.
		if( _puppets == null || !_puppets.ContainsKey(charSeq) ) return false;
		
		P2PPuppet p = _puppets[charSeq];
		return ( p != null && p._ActorRoot != null && p.StateHandle != null );
	}
	
	protected P2PPuppet GetPuppet(int charSeq)
	{
		// Callers use the null result to drop the message, so events for an unspawned or partly
		// built puppet are ignored rather than queued.
		return ReadyPuppet(charSeq)? _puppets[charSeq] : null;
	}
	
	protected override void OnP2PMemberLeave (HostID remote, HostID group, int memberCount)
	{
		// The local host's own leave notice is skipped; only remote members are marked as left.
		if( remote == _netClient.LocalHostID ) return;
		
		int idx = FindUserInfoIndex(remote);
		if( idx < 0 )
		{
			Debug.LogError("leave user find fail");
			return ;
		}
		
		P2PUserInfo info = _UserInfos[idx];
		info.Leave();
		
		// Marks the user as left, then hands it to the overload that takes P2PUserInfo so
		// subclasses can react.
		OnP2PMemberLeave(info);
	}
	
	protected void SetHeroRoot(Player hero)
	{
		_heroRoot = hero;
		if( _heroRoot == null )
		{
			Debug.LogError("_heroRoot is null");
			return ;
		}
		
		SetProxy();
	}
	
	public void CreateP2PPuppet(List<Vector3> positions, List<Vector3> forwards, System.Action completeCallback)
	{
		// One position and one forward are expected per entry in _UserInfos, matched by index; a
		// mismatch aborts before any puppet is created.
		int totalCount = _UserInfos.Count;
		if( positions.Count != totalCount )
		{
			Debug.LogError("positions.Count != count");
			return ;
		}
		
		if( forwards.Count != totalCount )
		{
			Debug.LogError("forwards.Count != count");
			return ;
		}
		
		// Declared outside the loop, so every per-user callback shares this one counter. The third
		// of three callbacks brings it to 3 and fires completeCallback once. With no users the
		// loop never runs, so completeCallback is never called.
		int completeCount = 0;
		
		for(int i = 0; i < totalCount; ++i)
		{
			System.Action<P2PPuppet> callback = delegate(P2PPuppet puppet) {
				++completeCount;
				if( completeCount == totalCount )
				{
					completeCallback();
				}
			};
			
			// Each puppet is keyed by that user's character sequence, so GetPuppet later finds it
			// by the same number.
			CreateP2PPuppet(_UserInfos[i]._CharInfo._Sequence, positions[i], forwards[i], callback);
		}
	}
	
	public void CreateP2PPuppet(int charSeq, Vector3 position, Vector3 forward, System.Action<P2PPuppet> completeCallback)
	{
		int idx = FindUserInfoIndex(charSeq);
		if( idx < 0 )
		{
			Debug.LogError("FindUserInfoIndex fail");
			return ;
		}
		
		P2PUserInfo info = _UserInfos[idx];
		
		// The forge level is read before spawning because CharacterManager takes it as an argument
		// to build the puppet's weapon.
		int forgeLev = GameUtil.GetWeaponForgeLevel(info._CharInfo._Sequence);
		
		System.Action<P2PPuppet> callback = delegate(P2PPuppet puppet) {
			
			// 유니크 코드 재설정
			SingletonGameObjectBase<ObjectManager>.Instance.ChangeUniqueCode(puppet._ActorRoot._UniqueCode, info._CharInfo._Sequence);
			
			if( _puppets == null )
			{
				// Created lazily on the first completed spawn, so _puppets stays null until then;
				// ReadyPuppet checks for that.
				_puppets = new Dictionary<int, P2PPuppet>();
			}
			
			// Dictionary.Add throws on an existing key, so spawning the same character sequence
			// twice fails here after the object has already been re-coded.
			_puppets.Add(charSeq, puppet);
			
			// Marks the user as spawned only after the puppet is registered, so anything that
			// reads the spawned flag can already find the puppet.
			info.SetSpawned(true);
			
			if( completeCallback != null )
				completeCallback( puppet );
			
		};
		
		// Spawning runs through CharacterManager and may finish later; all registration happens in
		// the callback, not after this call.
		SingletonGameObjectBase<CharacterManager>.Instance.CreateP2PPuppet(info._CharInfo, info._UserSeq, position, forward, info._VipLevel, forgeLev, callback);
		
	}
	
	/// <summary>
	/// Must run after the puppets are ready, since users whose puppet GetPuppet can't resolve are
	/// logged and skipped.
	/// </summary>
	protected void SetP2PPuppetSkills()
	{
		for(int i = 0; i < _UserInfos.Count; ++i )
		{
			int charSeq = _UserInfos[i]._CharInfo._Sequence;
			
			P2PPuppet puppet = GetPuppet(charSeq);
			if( puppet == null )
			{
				Debug.LogError("puppet is null");
				continue ;
			}
			
			Player pl = puppet._ActorRoot;
			
			List<int> skillCodes = _UserInfos[i]._SkillCodes;
			for(int j = 0; j < skillCodes.Count; ++j)
			{
				// Skills the actor already has are left alone, which also makes repeated calls
				// harmless.
				if( pl.IsExistSkill(skillCodes[j]) ) continue ;
				
				Skill skill = P2PPuppetSkillMaker.MakeSkillByScript(skillCodes[j]);
				skill.Init(pl.gameObject, skillCodes[j]);
				
				pl._MySkills.Add(skillCodes[j], skill);
			}
		}
	}
	
	// RPC call from remote
	protected bool RecvSystemLoadComplete(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq)
	{
		// The local player's own completion is counted without looking it up in _UserInfos, which
		// holds only other users.
		if( charSeq == _MyInfo._CharInfo._Sequence )
		{
			++_loadCompleteUserCount;
			return true;
		}
		
		int idx = FindUserInfoIndex(charSeq);
		// A sequence that belongs to no known user is not counted, so it can't push
		// AllLoadComplete over its target.
		if( idx < 0 ) return false;
			
		// for counting all complete
		++_loadCompleteUserCount;
		
		// for synchro stage
		SingletonGameObjectBase<StageManager>.Instance.SetGuestPlayer(charSeq);
		
		return true;
	}
	
	protected virtual bool RecvObjectState(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int uniqCode, int stateKey, Vector3 pos, Vector3 dir)
	{
		// Local echoes are dropped here, as in every handler below, so the local player's own
		// events are not applied twice.
		if( remote == _netClient.LocalHostID ) return false;
		
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
		if( obj == null ) return false;
		
		// The object kind picks how a state is replayed: puppets queue an act with its position
		// and direction, monsters and escort NPCs turn and sync-change state, and other objects
		// just change state.
		if( obj.IsPuppet() )
		{
			// Works because the puppet's unique code was set to its character sequence when it was
			// created.
			P2PPuppet puppet = GetPuppet(uniqCode);
			if( puppet == null ) return false;
			
			P2PPuppetAct act = new P2PPuppetAct(pos, dir, (Constants.ObjectState)stateKey);
			return puppet.Play(act);
		}
		else if( obj.IsMonster() )
		{
			ObdeniaMonsterRootBase mon = obj as ObdeniaMonsterRootBase;
			if( mon == null )
			{
				Debug.LogError("RecvObjectState : monster is null");
				return false;
			}
			
			mon.transform.forward = dir;
			mon.SyncChangeState((Constants.ObjectState)stateKey);
			return true;
		}
		else if( obj.IsNpc() )
		{
			ObdeniaEscortNpcRootBase mon = obj as ObdeniaEscortNpcRootBase;
			if( mon == null )
			{
				Debug.LogError("RecvObjectState : EscortNpc is null");
				return false;
			}
			
			mon.transform.forward = dir;
			mon.SyncChangeState((Constants.ObjectState)stateKey);
			return true;
		}
		else
		{
			obj.ChangeState((Constants.ObjectState)stateKey);
			return true;
		}
	}
	
	protected virtual bool RecvObjectAddHp(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int uniqCode, int delta)
	{
		if( remote == _netClient.LocalHostID ) return false;
		
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
		if( obj == null ) return false;
		
		// Only monster HP deltas add to the total; every resolved object still gets its HP changed
		// below.
		if( obj.IsMonster() )	// calc total damage
			_recvTotalDamage += delta;	
		
		obj.AddHp(delta, true);
		return true;
	}
	
	protected bool RecvObjectPosition( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int uniqCode, Vector3 pos)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
		if( obj == null) return false;
		
		if ( obj.IsPuppet() )
		{
			P2PPuppet puppet = GetPuppet(uniqCode);
			if (puppet == null)
			{
				Debug.LogError("puppet is null");
				return false;
			}

			// A puppet is snapped to the new position with its facing kept. The current act's
			// position is overwritten so it agrees with the snap, and the puppet is then forced
			// into idle.
			puppet._ActorRoot.SetTransform(pos, puppet._ActorRoot.transform.forward);
			puppet.StateHandle._CurAct._position = pos;
			puppet._ActorRoot.ChangeState(Constants.ObjectState.ActorIdle, true);
		}
		else
		{
			obj.transform.position = pos;
		}
		
		return true;
	}
	
	protected bool RecvObjectDirection( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int uniqCode, Vector3 dir)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
		if( obj == null) return false;
		
		// Only the facing changes; position and state are left as they are.
		obj.transform.forward = dir;
		return true;
	}
	
	protected virtual bool RecvObjectTakeDamage(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, float damage, bool critical, NetDamageEvent netevt)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		// Both the target and the owner must resolve, or the hit is dropped with an error.
		ObjectBase target = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(netevt._TargetUniqueCode);
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(netevt._OwnerUniqueCode);
		
		if( target == null )
		{
			Debug.LogError("RecvObjectTakeDamage : target is null");
			return false;
		}
		
		if( obj == null )
		{
			Debug.LogError("RecvObjectTakeDamage : obj is null");
			return false;
		}
		
		if( target is Actor )
		{
			Actor act = target as Actor;
			// Actors run the full damage process and then also get the sound and hit effect below.
			act.TakeDamageProcess(damage, critical, netevt, null);
		}
		else if( target is StageObjectBase)
		{
			StageObjectBase stgObj = target as StageObjectBase;
			stgObj.TakeDamage(netevt, true);
			
			// Stage objects return here, so they skip the damage sound and hit effect that actors
			// and other objects get.
			return true;
		}
		
		// 사운드 내고
		if( 0 < target._damageSoundPathKey )
			target.PlayDamageSound(target._damageSoundPathKey, 1.0f);
		
		// 타격 이펙트도 내고
		target.BeatenEffect(netevt, critical);
		
		return true;
	}
	
	protected virtual bool RecvPuppetAddMp( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq, int delta)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if( puppet == null ) return false;
		
		puppet._ActorRoot.AddMp(delta, false);
		return true;
	}
	
	protected virtual bool RecvPuppetAttack(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq
		, int atkCount, Vector3 pos, Vector3 dir)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if( puppet == null ) return false;
		
		// hit count update
		puppet._ActorRoot._CurAttackCount = atkCount;
		
		P2PPuppetAct act = new P2PPuppetAct(pos, dir, Constants.ObjectState.ActorAttack);
		return puppet.Play(act);
	}
	
	// RPC call from remote
	protected bool RecvPuppetSkill(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq
		, int skillCode, Vector3 pos, Vector3 dir, int etc)
	{
		if( remote == _netClient.LocalHostID )
			return false;
				
		P2PPuppet puppet = GetPuppet(charSeq);
		if( puppet == null ) return false;
		
		Player pl = puppet._ActorRoot;
		
		if( ! pl.IsExistSkill(skillCode) ) return false;
		// The skill is made current before the roll check so that _CurUsingSkill refers to it
		// there.
		pl.SetUsingSkill(skillCode);
		
		if( pl._RollSkillCode == skillCode )
		{
			IRollSkill roll = pl._CurUsingSkill as IRollSkill;
			if( roll != null)
			{
				// Only for the roll skill, etc carries the direction flag: 1 passes true, any
				// other value false.
				roll.SetDirection(etc == 1);
			}
		}
		
		P2PPuppetAct act = new P2PPuppetAct(pos, dir, Constants.ObjectState.ActorSkillAction);
		return puppet.Play(act);
	}
	
	protected bool RecvPuppetLinkedSkill(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq, int skillCode)
	{
		if (remote == _netClient.LocalHostID)
			return false;

		P2PPuppet puppet = GetPuppet(charSeq);
		if (puppet == null) return false;

		Player pl = puppet._ActorRoot;

		if (!pl.IsExistSkill(skillCode))
		{
			Debug.LogError("not exist skill");
			return false;
		}

		Skill act = pl.GetSkill(skillCode);
		if (act == null)
		{
			Debug.LogError("skill is null");
			return false;
		}

		// Only skills that implement IHasLinkedSkill can fire a follow-up; any other skill returns
		// false.
		IHasLinkedSkill linked = act as IHasLinkedSkill;
		if (linked == null)
		{
			Debug.LogError("linked skill is null");
			return false;
		}

		linked.ActiveLinkedSkill();
		return true;
	}
	
	protected bool RecvPuppetLevelUp(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq, int levelType, int level)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if( puppet == null ) return false;
		
		// auto skill invoke
		puppet.Levelup((LevelType)levelType, level);
		return true;
	}
	
	protected bool RecvPuppetBless(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq
		, int code, float value, int id)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if( puppet == null ) return false;
		
		puppet._ActorRoot.SetBless(code, value, id);
		return true;
	}
	
	protected bool RecvPuppetSmoothMove( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi
		, int charSeq, Vector3 pos, Vector3 dir )
	{
		if (remote == _netClient.LocalHostID)
			return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if (puppet == null)
			return false;
		
		return puppet.SetSmoothMove( pos, dir );
	}
	
	protected bool RecvPuppetRunDash(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if( puppet == null ) return false;
		
		StateMachine<Constants.ObjectState, object> sm = puppet._ActorRoot._StateMachine;
		// A dash is applied only while the puppet is in its run state. A dash that arrives in any
		// other state is dropped.
		if( sm._CurrentKey != Constants.ObjectState.ActorRun )
			return false;
		
		P2PPuppetPlayerRunState runEvt = sm._CurrentState as P2PPuppetPlayerRunState;
		if( runEvt == null ) return false;
		
		runEvt.SetDash();
		return true;
	}
	
	protected bool RecvPuppetFever(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if( puppet == null ) return false;
		
		puppet._ActorRoot.StartFever();
		return true;
	}
	
	protected virtual bool RecvPuppetFury(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq, float furyVal)
	{
		if( remote == _netClient.LocalHostID )
			return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if( puppet == null ) return false;
		
		return true;
	}
	
	/*!
	 * key = P2PAutoInvoke.Key
	 */
	protected bool RecvPuppetInvokePassive(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi 
		, int charSeq, int key, int code, List<int> args)
	{
		if( remote == _netClient.LocalHostID ) return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if( puppet == null ) 
		{
			Debug.LogError("puppet is null");
			return false;
		}
		
		Passive pass = puppet._ActorRoot.GetPassive(code);
		if( pass == null ) return false;
		
		// The key decides how args is read. For the area and buff group it is a list of target
		// unique codes; for the mana shield only its first entry is used, passed straight to
		// Active.
		switch( (P2PAutoInvoke.Key)key )
		{
			case P2PAutoInvoke.Key.AreaSmash:
			case P2PAutoInvoke.Key.AreaSuperSmash:
			case P2PAutoInvoke.Key.Shield:
			case P2PAutoInvoke.Key.Drain:
			case P2PAutoInvoke.Key.ShockWave:
			case P2PAutoInvoke.Key.Tornade:
			case P2PAutoInvoke.Key.AttackSpeedUp:
			case P2PAutoInvoke.Key.PurpleWorm:
			case P2PAutoInvoke.Key.Knight_Shield:
			case P2PAutoInvoke.Key.Archer_FreezeArrow:
			case P2PAutoInvoke.Key.Hammerlin_CentrifugalForce:
			case P2PAutoInvoke.Key.FuryExplosion:
			{
				if( args == null ) return false;
				
				List<ObjectBase> tgtList = null;
				// Codes that don't resolve are skipped. If none resolve, tgtList stays null and
				// Active receives null.
				for(int i = 0; i < args.Count; ++i)
				{
					ObjectBase tgt = SingletonGameObjectBase<ObjectManager>.Instance.GetObject( args[i] );
					if( tgt != null ) 
					{
						if( tgtList == null )
							tgtList = new List<ObjectBase>();
						
						tgtList.Add(tgt);
					}
				}
				
				pass.Active(tgtList);
			}
			break;

		case P2PAutoInvoke.Key.Wizard_Manashield:
			if (args == null || args.Count <= 0) return false;

			pass.Active(args[0]);
			break;

		default:
			Debug.LogError("unknown key : " + (P2PAutoInvoke.Key)key);
			return false;
		}
		return true;
	}

	protected bool RecvPuppetSpawnPet(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int charSeq
		, Vector3 charPos, int petSeq, int uniqCode)
	{
		if (remote == _netClient.LocalHostID) return false;
		
		P2PPuppet puppet = GetPuppet(charSeq);
		if (puppet == null) return false;

		// Success depends only on PetManager returning an object; charPos is not used.
		ObjectBase pet = SingletonGameObjectBase<PetManager>.Instance.SpawnPet(charSeq, petSeq, uniqCode, puppet._ActorRoot);
		return pet != null;
	}
	
	protected bool RecvMonsterSpawn(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int monCode, int uniqCode
		, Vector3 pos, Vector3 dir, bool minion, int buffCode)
	{
		if( remote == _netClient.LocalHostID ) return false;
		
		// The monster is spawned facing the sent direction, converted to a rotation.
		Quaternion quat = Quaternion.LookRotation(dir);
		
		NpcRootBase monBase = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(uniqCode, monCode, pos, quat, buffCode, false, true) as NpcRootBase;
		
		if( monBase == null )
		{
			Debug.LogError("monBase is null");
			return false;
		}
		
		// The minion flag is set after spawning because SpawnObject takes no such argument.
		monBase._IsMinion = minion;
		
		return true;
	}
	
	protected bool RecvMonsterTarget(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int uniqCode, int targetUniqCode)
	{
		if( remote == _netClient.LocalHostID ) return false;
		
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
		if( obj == null ) 
		{
			Debug.LogError("obj is null");
			return false;
		}
		
		ObjectBase target = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(targetUniqCode);
		if( target == null ) 
		{
			Debug.LogError("target is null");
			return false;
		}
		
		// Monsters get a synced target, threat and combat start; escort NPCs get only target and
		// threat; traps only change target; any other type returns false.
		if( obj.IsMonster() )
		{
			ObdeniaMonsterRootBase mon = obj as ObdeniaMonsterRootBase;
			mon.SyncChangeTarget(target);
			mon.SetThreat(target, 0, true);
			mon.StartCombat(true);	// p2p 몬스터는 별도의 컨트롤러에서 처리한다.
		}
		else if( obj.IsNpc() )
		{
			ObdeniaEscortNpcRootBase mon = obj as ObdeniaEscortNpcRootBase;
			mon.SyncChangeTarget(target);
			mon.SetThreat(target, 0, true);
		}
		else if( obj.IsTrap() )
		{
			TrapBase trap = obj as TrapBase;
			trap.ChangeTarget(target);
		}
		else
		{
			Debug.LogError("unknown type.");
			return false;
		}
		return true;
	}

	protected bool RecvMonsterTakeBuff(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, NetBuffEvent netevt)
	{
		if( remote == _netClient.LocalHostID ) return false;
		
		ObjectBase target = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(netevt._TargetUniqueCode);
		
		if( target == null )
		{
			Debug.LogError("RecvObjectTakeBuff : target is null");
			return false;
		}
		
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(netevt._OwnerUniqueCode);
		
		// net to local
		BuffEvent localEvt = netevt.ConvertToBuffEvent();

		target.TakeBuff(localEvt);
		
		return true;
	}
	
	protected bool RecvMonsterSuperArmor( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmicontext
		, int targetUniqCode, float downval, float armorbreak)
	{
		if( remote == _netClient.LocalHostID ) return false;
		
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(targetUniqCode);
		
		if( obj == null )
		{
			Debug.LogError("RecvMonsterSuperArmor : target is null");
			return false;
		}
		
		// Only monsters of the ObdeniaMonsterRootBase type handle super armor; other objects are
		// logged and rejected.
		ObdeniaMonsterRootBase mon = obj as ObdeniaMonsterRootBase;
		if( mon == null )
		{
			Debug.LogError("RecvMonsterSuperArmor : obdeniaMonster is null");
			return false;
		}
		
		mon.SuperArmorProcess(downval, armorbreak);
		
		return true;
	}
	
	protected bool RecvProjectileCreate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi
		, int ownerUniqCode, int ctlIndex, int uniqCode)
	{
		if( remote == _netClient.LocalHostID ) return false;
		
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(ownerUniqCode);
		if( obj == null ) 
		{
			Debug.LogError("RecvProjectileCreate : obj is null");
			return false;
		}
		
		// ctlIndex selects which of the owner's projectile controllers spawns the projectile,
		// under the unique code the sender chose.
		ProjectileController ctl = obj.GetProjectileController(ctlIndex);
		if( ctl == null ) 
		{
			Debug.LogError("ctl is null");
			return false;
		}	
		
		ctl.CreateProjectile(uniqCode);
		return true;
	}
	
	protected bool RecvProjectileSetTarget(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmi, int uniqCode, int targetUniqCode)
	{
		if( remote == _netClient.LocalHostID ) return false;
		
		ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
		if( obj == null )
		{
			Debug.LogError("RecvProjectileSetTarget : obj is null");
			return false;
		}
		
		Projectile proj = obj as Projectile;
		if( proj == null )
		{
			Debug.LogError("RecvProjectileSetTarget : proj is null");
			return false;			
		}
				
		ObjectBase target = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(targetUniqCode);
		if( target == null )
		{
			Debug.LogError("RecvProjectileSetTarget : target is null");
			return false;
		}
		
		// The result of SetTarget is returned as the handler's result.
		return proj.SetTarget(target);
	}	
}
