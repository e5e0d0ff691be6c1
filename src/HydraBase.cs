/*
 * Shared behaviour for hydra raid bosses. It flags the actor as both boss and monster, gives the
 * nav agent a small radius and keeps it disabled, maps skill numbers to clip names, and tracks
 * health in tenths to raise a roar flag. Update skips the roar check once the actor is dead. A
 * separate set of helpers spawns a stone hydra at the boss position, starts it with a smoke
 * effect, and destroys both. The spawned object and effect are kept in fields so they can be
 * removed later.
 */
using Constants;
using UnityEngine;

public class HydraBaseSound
{
}

public class HydraBaseEffect
{
}

public class HydraBase: RaidMonsterBase
{
	public bool	_useRoar;
	protected int	_prevHydraRoar;
	protected int	_hydraRoar;

	protected ObjectBase _stoneHydra;
	protected SimpleEffect _stoneEffect;
	protected SimpleEffect _ballEffect;

	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Boss;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		_NavAgentController.radius = 0.09f;
		_NavAgentController.enabled = false;
	}

	public void SetHitArea(float hitArea = 0.09f)
	{
		// Callers can change the radius later; the agent stays disabled either way.
		_NavAgentController.radius = hitArea;
		_NavAgentController.enabled = false;
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();

		// For example, a scale of 2 gives a height of 0.12.
		_Height = 0.06f * _Scale;
		AddStatusBuffValue(ObjectStatusType.Buff_Vision, 10f);

		_useRoar		= false;
		// Health percent is bucketed in tenths rounded up: (p + 9) / 10 maps 100 and 91 to 10, 90
		// to 9, 1 to 1 and 0 to 0. Both fields start equal, so no roar is raised at spawn.
		_prevHydraRoar	= (GetPercent() + 9) / 10;
		_hydraRoar		= (GetPercent() + 9) / 10;
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		var skillAniName = string.Empty;
		switch(skillNum)
		{
			// Skill 0 is the roar; numbers outside 0 to 3 return an empty string.
			case 0:
				skillAniName = "roar_001";
				break;
			case 1:
				skillAniName = MonsterRootBase._atk01;
				break;
			case 2:
				skillAniName = MonsterRootBase._atk02;
				break;
			case 3:
				skillAniName = MonsterRootBase._atk03;
				break;
		}

		return skillAniName;
	}

	public static int GetDamageSoundPathKey()
	{
		return 457520;
	}

	protected override void Update()
	{
		base.Update();
		if(_IsDie == true)
			return;

		CheckRoar();
	}

	protected void CheckRoar()
	{
		// While _useRoar is set, the buckets are not recomputed.
		if(_useRoar == true)
			return;

		_hydraRoar = (GetPercent()+ 9) / 10;
		// The roar fires when the bucket drops below the last one that fired and lies in 1..9. For
		// example, prev 10 at 87% gives 9, so prev becomes 9 and _useRoar is set. A later drop to
		// 82% is still 9 and does nothing. Skipping several buckets still raises only one roar.
		if(_hydraRoar < 10 && _hydraRoar > 0 && _prevHydraRoar > _hydraRoar)
		{
			_prevHydraRoar = _hydraRoar;
			_useRoar = true;
		}
	}

	public void SpawnStoneHydra()
	{
		DestroyStoneHydra();
		// DestroyStoneHydra clears _stoneHydra, so a new one is spawned here after any
		// previous one was destroyed.
		if(_stoneHydra == null)
		{
			_stoneHydra = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, 403030205
																					   , transform.position, Quaternion.identity);
		}
	}

	public void StartStoneHydra()
	{
		if(_stoneHydra != null)
		{
			_stoneHydra.ChangeState(ObjectState.ActorStart);
			// The smoke is attached to the stone hydra's transform and lowered by 0.045 units.
			// Nothing happens when no stone hydra exists.
			_stoneEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("startsmoke"), "AssetBundleCacheAutoDelete"
																						, _stoneHydra.transform);
			Vector3 startConfusionSmokePos = _stoneEffect.transform.position;
			startConfusionSmokePos.y -= 0.045f;
			_stoneEffect.transform.position = startConfusionSmokePos;
		}
	}

	public void DestroyStoneHydra()
	{
		if(_stoneEffect != null)
		{
			// Both fields are nulled after deletion, so repeated calls do nothing.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_stoneEffect.GetHashCode(), 0f);
			_stoneEffect = null;
		}

		if(_stoneHydra != null)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_stoneHydra._UniqueCode);
			_stoneHydra = null;
		}
	}
}
