/*
 * Drives the monster gate's cycle. OpenWait counts up to the table's gate_delay, shows a notice
 * once when five seconds remain, then switches to Open. Open picks a summon count and spawns one
 * monster per delay with a spawn particle. When all monsters are out and their particles are gone,
 * it switches to Close, which returns straight to OpenWait. Random draws are seeded from
 * FieldPlayManager's synced seed, and the previous seed is restored afterwards. Destroy plays the
 * door and gate death animations and removes the object when the gate animation ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterGateBaseState : StageObjectStateBase
{
	protected MonsterGate _monsterGate;

	public MonsterGateBaseState(StageObjectBase owner)
		: base(owner)
	{
		_monsterGate = owner as MonsterGate;
	}
}

public class MonsterGateOpenState : MonsterGateBaseState
{
	protected const float _spawnEffectDestorytime = 1.0f;

	protected int _summonCount;

	protected int _currentSummonCount;

	protected float _currentSummonTime;

	private bool _readyOrder;

	protected List<int> _summonCode = new List<int>();

	protected float _summonDelayTime = .5f;

	protected List<SimpleParticle> _spawnEffectList = new List<SimpleParticle>();

	public MonsterGateOpenState(StageObjectBase owner)
		: base(owner)
	{
		// Reads up to three monster codes from summon_monster1_code to summon_monster3_code. Codes
		// of zero or below are skipped, so the list holds between zero and three entries.
		for (int i = 0; i < 3; ++i)
		{
			string fieldName = "summon_monster" + (i + 1) + "_code";
			int code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(owner.GetStatDataTableCode(), fieldName);

			if (code > 0)
			{
				_summonCode.Add(code);
			}
		}
	}
	
	public override void Enter()
	{
		_currentSummonTime = 0.0f;
		_currentSummonCount = 0;

		// In a party, a client that is not master sets _readyOrder and returns. Its Update then
		// does nothing, so it never summons or closes the gate.
		int minCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner.GetStatDataTableCode(), "summon_count_min");
		int maxCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner.GetStatDataTableCode(), "summon_count_max");

		if (GameInfo.Instance._FieldPlayType == FieldPlayType.Party)
		{
			if (!PartyNetManager.Instance._NetMaster)
			{
				_readyOrder = true;
				return;
			}
		}

		// 몬스터 소환 명령은 방장만 내도록 합니다.

		int origSeed = Random.seed;

		int seed = FieldPlayManager.Instance.GetSyncedSeed();
		Random.seed = seed;

		// Random.Range with int arguments excludes the upper bound, hence maxCount + 1. For
		// example, min 2 and max 4 give 2, 3 or 4.
		_summonCount = Random.Range(minCount, maxCount + 1);

		// The previous seed is restored so other users of UnityEngine.Random are not left on the
		// synced sequence.
		Random.seed = origSeed;
	}
	
	public override void Update()
	{
		if (_readyOrder)
		{
			return;
		}

		// Null entries are pruned from the list. A destroyed Unity object compares equal to null,
		// so the gate closes once every spawn particle has been deleted.
		if (_currentSummonCount >= _summonCount)
		{
			for (int i = _spawnEffectList.Count - 1; i >= 0; --i)
			{
				if (_spawnEffectList[i] == null)
				{
					_spawnEffectList.RemoveAt(i);
				}
			}

			if (_spawnEffectList.Count <= 0)
			{
				_monsterGate.ChangeState(Constants.ObjectState.StageObjectClose);
			}
		}
		else if (_currentSummonTime >= _summonDelayTime )
		{
			// The timer is reset before each summon, so monsters appear every _summonDelayTime
			// seconds, the first one after one full delay.
			_currentSummonTime = 0.0f;
			SummonMonster();
		}
		else
		{
			_currentSummonTime += Time.deltaTime;
		}
	}

	protected void SummonMonster()
	{
		// Reseeds with the synced seed for each pick and restores the old seed afterwards.
		int origSeed = Random.seed;

		int seed = FieldPlayManager.Instance.GetSyncedSeed();
		Random.seed = seed;
		int index = Random.Range(0, _summonCode.Count);
		Random.seed = origSeed;

		// This needs at least one summon code, because index is used directly on _summonCode.
		MonsterRootBase monster = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _summonCode[index], _owner.transform.position, _owner.transform.rotation, false);
		monster._IsMinion = true;
		monster.AddStatusBuffValue(ObjectStatusType.Buff_Vision, 100.0f);

		int spawnEffectCode = 567502;

		SimpleParticle spawnEffectParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
			spawnEffectCode,
			"AssetBundleCacheAutoDelete",
			_owner.transform);

		_spawnEffectList.Add(spawnEffectParticle);
		// Deletion is scheduled right away with a 1 second delay. After that the list entry reads
		// null, which Update uses to tell when every effect is gone.
		SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(spawnEffectParticle.GetHashCode(), _spawnEffectDestorytime);

		if (GameInfo.Instance._FieldPlayType == FieldPlayType.Party)
		{
			// The spawn is broadcast only by the client that gave the order. _readyOrder is true
			// on party clients that are not master.
			if (_readyOrder == false)
			{
				NetProxy.MonsterProxy.Spawn(monster);
			}
		}

		++_currentSummonCount;
	}
}

public class MonsterGateIdleState : MonsterGateBaseState
{
	public MonsterGateIdleState(StageObjectBase owner)
		: base(owner)
	{
	}
	
	public override void Enter()
	{
		_monsterGate._AnimationController.Play(Constants.StageObjectCommonAniName.idle_001.ToString(), WrapMode.Loop, false);
	}
}

public class MonsterGateOpenWaitState : MonsterGateBaseState
{
	protected float _openGateDelayTime;

	protected float _currentOpenDelayTime;

	public MonsterGateOpenWaitState(StageObjectBase owner) : base(owner)
	{
		// The delay in seconds is read from the stat table once, at construction.
		_openGateDelayTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(owner.GetStatDataTableCode(), "gate_delay");
	}
	
	public override void Enter()
	{
		_currentOpenDelayTime = 0.0f;
		_monsterGate._AnimationController.Play(Constants.StageObjectCommonAniName.idle_001.ToString(), WrapMode.Loop, false);
	}

	public override void Update()
	{
		// While every player is dead, the countdown pauses rather than resets.
		if (SingletonGameObjectBase<ObjectManager>.Instance._IsAllDiePlayer == true)
		{
			return;
		}

		if (_currentOpenDelayTime >= _openGateDelayTime)
		{
			_monsterGate.ChangeState(Constants.ObjectState.StageObjectOpen);
		}
		else
		{
			float remainTime = _openGateDelayTime - _currentOpenDelayTime;

			_currentOpenDelayTime += Time.deltaTime;

			// Fires once, on the frame the remaining time crosses five seconds. For example, with
			// a 10 s delay, elapsed 4.98 s before and 5.01 s after give 5.02 and then 4.99
			// remaining.
			if (remainTime > 5.0f && 
				_openGateDelayTime - _currentOpenDelayTime <= 5.0f)
			{
				UINotice thisNotice = UINotice.Create();
				thisNotice.ShowNotice(UINotice.NoticeMent.ImminentSpawnTime);
			}
		}
	}
	
	public override void Leave()
	{
	}
}

public class MonsterGateCloseState : MonsterGateBaseState
{
	public MonsterGateCloseState(StageObjectBase owner)
		: base(owner)
	{
	}
	
	public override void Enter()
	{
		// Close has no behaviour of its own. Entering it hands straight back to OpenWait, which
		// restarts the countdown.
		_monsterGate.ChangeState(Constants.ObjectState.StageObjectOpenWait);
	}
}

public class MonsterGateDestroyState : MonsterGateBaseState
{
	private GameObject _gateDoor;
	private string _gateDoorDestroyAnim;

	public MonsterGateDestroyState(StageObjectBase owner) 
		: base(owner)
	{
	}

	public void SetDoor(GameObject obj, string destroyAnim)
	{
		// A null object or an empty clip name is rejected, and any door set earlier is kept.
		if (obj == null || destroyAnim == string.Empty)
		{
			Debug.LogError(obj);
			return;
		}

		_gateDoor = obj;
		_gateDoorDestroyAnim = destroyAnim;
		// ClampForever holds the door on the last frame of its die clip.
		_gateDoor.animation.GetClip(_gateDoorDestroyAnim).wrapMode = WrapMode.ClampForever;
	}

	public override void Enter()
	{
		// This relies on SetDoor having supplied a door first.
		_gateDoor.animation.Play(_gateDoorDestroyAnim);

		// effect
		int effectId = 567501;

		SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
			effectId,
			"AssetBundleCacheAutoDelete",
			_owner.transform);

		// sound
		PlayObjectSound(454202);

		_monsterGate._AnimationController.Play(Constants.StageObjectCommonAniName.destory_001.ToString(), WrapMode.ClampForever, false);
	}

	public override void Update()
	{
		// When the gate's destroy animation ends, the object is marked dead, removed from the dead
		// list and destroyed in the same frame, and both references are cleared.
		if (_monsterGate._AnimationController._IsPlaying == false)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);

			_owner = null;
			_monsterGate = null;
		}
	}

	public override void Leave()
	{
	}
}
