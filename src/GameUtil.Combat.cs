using System;
using System.Collections.Generic;
using UnityEngine;
using Constants;

/// <summary>
/// GameUtil: buff lists read from the data table, projectile defaults, target search, skill
/// criticals and the power score of a player.
/// </summary>
public static partial class GameUtil
{
	/// <summary>
	/// Result of an aim correction: whether a target was found, where, and which one.
	/// </summary>
	public class PositionInfo
	{
		public bool _Hit = false;
		public Vector3 _Position = Vector3.zero;
		public ObjectBase _selectObj = null;
	}

	/// <summary>
	/// The buffs of a skill (or trap, pet or monster skill) row: one event per buff[n]_code column.
	/// Damage buffs become DamageEvent, or ProjDamageEvent when the row describes a projectile.
	/// </summary>
	public static List<BuffEvent> GetBuffs(object skillCode, ObjectBase owner, ObjectBase target = null)
	{
		List<BuffEvent> result = new List<BuffEvent>();

		if (skillCode == null || skillCode is DBNull)
			return result;

		int code = Convert.ToInt32(skillCode);
		if (code <= 0)
			return result;

		for (int i = 1; i <= MaxBuffSlot; ++i)
		{
			if (OBTARIX.DataTable.Instance.HasData(code, "buff" + i + "_code") == false)
				break;

			BuffEvent buff = CreateBuffEvent(code, i, owner, target);
			if (buff != null)
				result.Add(buff);
		}

		return result;
	}

	/// <summary>
	/// The buff of one slot (buff[slot]_code) of a skill row, as a list of at most one event.
	/// </summary>
	public static List<BuffEvent> GetBuff(int skillCode, int slot, ObjectBase owner)
	{
		List<BuffEvent> result = new List<BuffEvent>();

		BuffEvent buff = CreateBuffEvent(skillCode, slot, owner, null);
		if (buff != null)
			result.Add(buff);

		return result;
	}

	/// <summary>
	/// The first buff of a passive's row.
	/// </summary>
	public static BuffEvent GetPassiveBuff(int passiveCode, ObjectBase owner)
	{
		List<BuffEvent> buffs = GetBuffs(passiveCode, owner);
		if (buffs.Count > 0)
			return buffs[0];

		BuffEvent buff = new BuffEvent();
		buff._MakeBaseCode = passiveCode;
		buff._Owner = owner;
		return buff;
	}

	public static List<BuffEvent> CloneBuffList(List<BuffEvent> buffs)
	{
		List<BuffEvent> result = new List<BuffEvent>();
		if (buffs == null)
			return result;

		for (int i = 0; i < buffs.Count; ++i)
		{
			if (buffs[i] != null)
				result.Add(buffs[i].Clone());
		}

		return result;
	}

	private static BuffEvent CreateBuffEvent(int code, int slot, ObjectBase owner, ObjectBase target)
	{
		string prefix = "buff" + slot;

		int buffCode = GetTableDataToInt(code, prefix + "_code");
		if (buffCode == 0)
			return null;

		BuffEventInfo info;
		bool isDamage = Buff.IsDamageBuff(buffCode);
		bool isProjectile = isDamage && OBTARIX.DataTable.Instance.HasData(code, "proj_spd");

		if (isProjectile)
		{
			ProjDamageEventInfo projInfo = new ProjDamageEventInfo(code);
			projInfo._ProjLifeValue = GetTableDataToFloat(code, "proj_lifevalue") * _100GridTo1PointPositionRatio;
			projInfo._ProjSpeed = GetTableDataToFloat(code, "proj_spd") * _100GridTo1PointPositionRatio;
			projInfo._ProjAtkTick = GetTableDataToFloat(code, "proj_tic");
			projInfo._ProjLifeCount = GetTableDataToInt(code, "proj_lifecount");
			info = projInfo;
		}
		else if (isDamage)
		{
			info = new DamageEventInfo(code);
		}
		else
		{
			info = new BuffEventInfo(code);
		}

		info._Owner = owner;
		info._Target = target;
		info._BuffCode = buffCode;
		info._StatusCode = GetTableDataToInt(code, "status" + slot + "_code");
		info._BuffTotalTime = GetTableDataToFloat(code, prefix + "_time");
		if (OBTARIX.DataTable.Instance.HasData(code, prefix + "_tictime"))
			info._BuffTickTime = GetTableDataToFloat(code, prefix + "_tictime");
		info._BuffValueType = (BuffValueType)GetTableDataToInt(code, prefix + "_type");
		info._BuffAreaType = (BuffAreaType)GetTableDataToInt(code, prefix + "_area_type");
		info._BuffValue = GetTableDataToFloat(code, prefix + "_value");
		info._BuffValue2 = GetTableDataToFloat(code, prefix + "_value2");
		info._BuffValue3 = GetTableDataToFloat(code, prefix + "_value3");
		info._BuffReach = GetTableDataToFloat(code, prefix + "_reach") * _100GridTo1PointPositionRatio;
		info._BuffAngle = GetTableDataToFloat(code, prefix + "_angle");
		info._BuffScope = GetTableDataToFloat(code, prefix + "_scope") * _100GridTo1PointPositionRatio;
		info._TargetType = (BuffTargrtType)GetTableDataToInt(code, prefix + "_target");

		if (isProjectile)
			return new ProjDamageEvent((ProjDamageEventInfo)info);
		if (isDamage)
			return new DamageEvent((DamageEventInfo)info);

		return new BuffEvent(info);
	}

	/// <summary>
	/// The force groups a buff of the given target type reaches, seen from its owner.
	/// </summary>
	public static ForceGroupType GetForceGroupType(BuffTargrtType targetType, ObjectBase owner)
	{
		if (owner == null)
			return ForceGroupType.All;

		switch (targetType)
		{
			case BuffTargrtType.Friend:
			case BuffTargrtType.MySelf:
			case BuffTargrtType.MySelf_Friend:
				return owner._ForceGroup;

			case BuffTargrtType.Enemy:
			case BuffTargrtType.Target:
			case BuffTargrtType.MySelf_Enemy:
				return owner._HostileForceGroup;

			default:
				return owner._ForceGroup | owner._HostileForceGroup;
		}
	}

	/// <summary>
	/// A projectile flying forward from its owner at the enemies, carrying the buffs. Speed, life
	/// and tick come from the first projectile damage among the buffs.
	/// </summary>
	public static Proj.ProjectileInfo GetDefaultProjectileInfo(ObjectBase owner, List<BuffEvent> buffs)
	{
		Proj.ProjectileInfo info = new Proj.ProjectileInfo();
		SetDefaultProjectileInfo(info, owner, buffs);
		return info;
	}

	public static Proj.EffectProjectileInfo GetDefaultEffectProjectileInfo(ObjectBase owner, List<BuffEvent> buffs)
	{
		Proj.EffectProjectileInfo info = new Proj.EffectProjectileInfo();
		SetDefaultProjectileInfo(info, owner, buffs);
		return info;
	}

	private static void SetDefaultProjectileInfo(Proj.ProjectileInfo info, ObjectBase owner, List<BuffEvent> buffs)
	{
		info._Owner = owner;
		info._Buffs = buffs != null ? buffs : new List<BuffEvent>();
		info._TargetGroup = GetForceGroupType(BuffTargrtType.Enemy, owner);

		if (owner != null)
		{
			Vector3 forward = owner.transform.forward;
			info._MoveDirection = new Vector3(forward.x, 0f, forward.z).normalized;
		}

		for (int i = 0; i < info._Buffs.Count; ++i)
		{
			ProjDamageEvent projDamage = info._Buffs[i] as ProjDamageEvent;
			if (projDamage == null)
				continue;

			info._LifeType = projDamage._ProjLifeType;
			info._LifeCount = projDamage._ProjLifeCount;
			info._LifeValue = projDamage._ProjLifeValue;
			info._Velocity = projDamage._ProjSpeed;
			info._AttackTickTime = projDamage._ProjAtkTick;
			info._HitType = projDamage._ProjHitType;
			break;
		}
	}

	/// <summary>
	/// The nearest living enemy within distance (the owner's sight when none is given) and angle
	/// of the owner; null when there is none. With isFindObject false only actors count.
	/// </summary>
	public static ObjectBase SearchEnemy(ObjectBase owner, float distance = -1f, float angle = 360f, bool isFindObject = true)
	{
		if (owner == null)
			return null;

		if (distance < 0f)
			distance = owner._NotifySight;

		ObjectType findType = isFindObject ? ObjectType.All : ObjectType.Actor;
		List<ObjectBase> objects = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(owner, distance, owner._HostileForceGroup, angle, 0.1f, findType);

		ObjectBase nearest = null;
		float nearestDistance = float.MaxValue;

		for (int i = 0; i < objects.Count; ++i)
		{
			ObjectBase obj = objects[i];
			if (obj == null || obj == owner || obj._IsDie)
				continue;

			float d = FlatDistace(owner.transform.position, obj.transform.position);
			if (d < nearestDistance)
			{
				nearestDistance = d;
				nearest = obj;
			}
		}

		return nearest;
	}

	public static ObjectBase GetNearObject(List<ObjectBase> objects, Vector3 position)
	{
		if (objects == null)
			return null;

		ObjectBase nearest = null;
		float nearestDistance = float.MaxValue;

		for (int i = 0; i < objects.Count; ++i)
		{
			if (objects[i] == null)
				continue;

			float d = (objects[i].transform.position - position).sqrMagnitude;
			if (d < nearestDistance)
			{
				nearestDistance = d;
				nearest = objects[i];
			}
		}

		return nearest;
	}

	public static List<int> GetUniqueCodeList(List<ObjectBase> objects)
	{
		List<int> result = new List<int>();
		if (objects == null)
			return result;

		for (int i = 0; i < objects.Count; ++i)
		{
			if (objects[i] != null)
				result.Add(objects[i]._UniqueCode);
		}

		return result;
	}

	/// <summary>
	/// A radius that grows with the object's scale.
	/// </summary>
	public static float GetRadius(float radius, ObjectBase obj)
	{
		if (obj == null || obj._Scale <= 0f)
			return radius;

		return radius * obj._Scale;
	}

	/// <summary>
	/// Turns the player to the target its aim correction picks before an action is sent.
	/// </summary>
	public static void RedirectionTarget(Player player, int actionCode)
	{
		if (player == null)
			return;

		PositionInfo info = player.CorrectPlayerAngle();
		if (info != null && info._Hit && info._selectObj != null)
			player.RotateTarget(info._selectObj);
	}

	/// <summary>
	/// Rolls the player's skill critical chance (out of 10000) once for a skill use. On a hit the
	/// skill's codes (skillCode, then every further code 100 apart, codeCount in all) are reserved,
	/// so their damage counts as critical until ResetPlayerSkillCritical.
	/// </summary>
	public static void CheckUserSKillCritical(Player player, int skillCode, int codeCount = 1)
	{
		if (player == null)
			return;

		ResetPlayerSkillCritical(player);

		float rand = UnityEngine.Random.Range(100f, 10001f);
		if (rand >= player._SkillCriProbability)
			return;

		for (int i = 0; i < Mathf.Max(codeCount, 1); ++i)
			player._reserveCriticalSkillList.Add(skillCode + i * 100);
	}

	public static void ResetPlayerSkillCritical(Player player)
	{
		if (player == null)
			return;

		player._reserveCriticalSkillList.Clear();
	}

	/// <summary>
	/// Status values of a character's learned passive skills (passive_code rows with status and
	/// value columns), added up per status.
	/// </summary>
	public static Dictionary<ObjectStatusType, double> GetSkillPassives(int characterSeq)
	{
		Dictionary<ObjectStatusType, double> result = new Dictionary<ObjectStatusType, double>();

		if (SingletonBase<CharacterSkillManager>.Instance.IsExistSkillController(characterSeq) == false)
			return result;

		List<CharacterSkill> skills = SingletonBase<CharacterSkillManager>.Instance.GetSkillList(characterSeq);
		for (int i = 0; i < skills.Count; ++i)
		{
			if (skills[i] == null)
				continue;

			int passiveCode = GetTableDataToInt(skills[i]._Code, "passive_code");
			if (passiveCode <= 0)
				continue;

			for (int slot = 1; slot <= MaxBuffSlot; ++slot)
			{
				if (OBTARIX.DataTable.Instance.HasData(passiveCode, "status" + slot + "_code") == false)
					break;

				int statusCode = GetTableDataToInt(passiveCode, "status" + slot + "_code");
				if (statusCode <= 0)
					continue;

				ObjectStatusType status = (ObjectStatusType)statusCode;
				double value = GetTableDataToFloat(passiveCode, "status" + slot + "_value");

				double sum;
				result.TryGetValue(status, out sum);
				result[status] = sum + value;
			}
		}

		return result;
	}

	/// <summary>
	/// The power score (HS) of a player from its statuses: each stat divided by its HS value from
	/// GameDefines and raised to its curve correction, added up.
	/// </summary>
	public static int PlayerHS(Player player)
	{
		if (player == null)
			return 0;

		GameDefines defines = SingletonBase<GameDefines>.Instance;

		float atk = (player._MinNormalAtk + player._MaxNormalAtk) * 0.5f;
		float def = player.GetStatusValue(ObjectStatusType.Total_Def);

		double hs = HSPart(player._MaxHp, defines.hpValueHS, defines.hpCurveCorrectionHS)
			+ HSPart(player._MaxMp, defines.mpValueHS, defines.mpCurveCorrectionHS)
			+ HSPart(atk, defines.atkValueHS, defines.atkCurveCorrectionHS)
			+ HSPart(def, defines.defValueHS, defines.defCurveCorrectionHS);

		return (int)hs;
	}

	private static double HSPart(float stat, float value, float curve)
	{
		if (stat <= 0f)
			return 0.0;

		double scaled = value > 0f ? stat / value : stat;
		return curve > 0f ? Math.Pow(scaled, curve) : scaled;
	}
}
