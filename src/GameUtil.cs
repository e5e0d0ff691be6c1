using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Constants;

/// <summary>
/// Static helpers shared by the game: buff lists read from the data table, projectile defaults,
/// target search, bit flags, plane and circle geometry, player preferences, time and score texts.
/// Lengths in the data table are stored in hundredths of a world unit.
/// </summary>
public static class GameUtil
{
	/// <summary>
	/// World length of one grid step: the table's hundredths turned into world units.
	/// </summary>
	public const float _100GridTo1PointPositionRatio = 0.01f;

	private const int MaxBuffSlot = 10;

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
	/// Character level codes (rows with a "cha_level" column) turned into levels.
	/// </summary>
	public static class Level
	{
		public static int GetLevel(int levelCode)
		{
			return GetTableDataToInt(levelCode, "cha_level");
		}

		/// <summary>
		/// Index 0 is the normal level and index 1 the paragon level.
		/// </summary>
		public static int[] GetLevels(int levelCode, int paragonLevelCode)
		{
			return new int[] { GetLevel(levelCode), GetLevel(paragonLevelCode) };
		}

		public static int[] GetLevels(Dictionary<string, object> characterData)
		{
			int levelCode = 0;
			int paragonCode = 0;

			if (characterData != null)
			{
				if (characterData.ContainsKey("character_level_code"))
					levelCode = Convert.ToInt32(characterData["character_level_code"]);
				if (characterData.ContainsKey("character_paragon_code"))
					paragonCode = Convert.ToInt32(characterData["character_paragon_code"]);
			}

			return GetLevels(levelCode, paragonCode);
		}
	}

	#region Data table
	public static int GetTableDataToInt(int code, string columnName)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, columnName) == false)
			return 0;

		object value = OBTARIX.DataTable.Instance.GetData(code, columnName);
		if (value == null || value is DBNull)
			return 0;

		return Convert.ToInt32(value);
	}

	private static float GetTableDataToFloat(int code, string columnName)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, columnName) == false)
			return 0f;

		object value = OBTARIX.DataTable.Instance.GetData(code, columnName);
		if (value == null || value is DBNull)
			return 0f;

		return Convert.ToSingle(value);
	}

	/// <summary>
	/// Codes held in the numbered columns [colName][n][postFix] of a row, from n = skipNum upwards
	/// until a column is missing; zero codes are left out.
	/// </summary>
	public static List<int> GetColumnCodeListToInt(int code, string colName, int skipNum, string postFix)
	{
		List<int> result = new List<int>();
		StringBuilder sb = new StringBuilder();

		for (int i = skipNum; ; ++i)
		{
			sb.Length = 0;
			sb.Append(colName).Append(i).Append(postFix);
			string column = sb.ToString();

			if (OBTARIX.DataTable.Instance.HasData(code, column) == false)
				break;

			int value = GetTableDataToInt(code, column);
			if (value != 0)
				result.Add(value);
		}

		return result;
	}

	/// <summary>
	/// The table a code lives in: its first two digits (a nine-digit code).
	/// </summary>
	public static int GetCategory(int code)
	{
		return code / 10000000;
	}

	public static int GetCategoryCode(CodeTableCategory category)
	{
		return (int)category;
	}

	public static int GetItemPartsCode(int itemCode)
	{
		return GetTableDataToInt(itemCode, "item_parts_code");
	}

	/// <summary>
	/// The sort_type of a row, or -1 when it has none.
	/// </summary>
	public static int GetSortType(int code)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, "sort_type") == false)
			return -1;

		return GetTableDataToInt(code, "sort_type");
	}

	public static int VipCode2Level(int vipCode)
	{
		if (vipCode <= 0)
			return 0;

		if (OBTARIX.DataTable.Instance.HasData(vipCode, "vip_level"))
			return GetTableDataToInt(vipCode, "vip_level");

		// A vip code is the table base plus the level.
		return vipCode % 1000;
	}
	#endregion

	#region Buffs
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
	#endregion

	#region Projectiles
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
	#endregion

	#region Objects and targets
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
	#endregion

	#region Bit flags
	/// <summary>
	/// True when any bit of flag is set in value.
	/// </summary>
	public static bool IsMarked(int value, int flag)
	{
		return (value & flag) != 0;
	}

	public static int SetMarked(int value, int flag, bool set)
	{
		return set ? (value | flag) : (value & ~flag);
	}

	/// <summary>
	/// Sets or clears bit number bitIndex.
	/// </summary>
	public static int SetMarkedShift(int value, int bitIndex, bool set)
	{
		return SetMarked(value, 1 << bitIndex, set);
	}
	#endregion

	#region Math and geometry
	public static float CustomAbs(float value)
	{
		return value < 0f ? -value : value;
	}

	public static int GetRandomRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// Clockwise angle on the ground plane from one direction to another, from 0 to 360.
	/// </summary>
	public static float ContAngle(Vector3 from, Vector3 to)
	{
		Vector3 flatFrom = new Vector3(from.x, 0f, from.z);
		Vector3 flatTo = new Vector3(to.x, 0f, to.z);

		if (flatFrom.sqrMagnitude < 1e-12f || flatTo.sqrMagnitude < 1e-12f)
			return 0f;

		float angle = Vector3.Angle(flatFrom, flatTo);
		if (Vector3.Cross(flatFrom, flatTo).y < 0f)
			angle = 360f - angle;

		return angle;
	}

	public static float FlatDistace(Vector3 a, Vector3 b)
	{
		float x = a.x - b.x;
		float z = a.z - b.z;
		return Mathf.Sqrt(x * x + z * z);
	}

	public static Vector3 FlatVector(Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}

	public static Vector3 GetDirection(Vector3 from, Vector3 to)
	{
		return (to - from).normalized;
	}

	/// <summary>
	/// Limits a move step to maxLength so that one frame cannot carry an object through walls.
	/// </summary>
	public static Vector3 CorrectMoveDelta(Vector3 delta, float maxLength)
	{
		if (delta.magnitude > maxLength)
			return delta.normalized * maxLength;

		return delta;
	}

	public static void NormalizeQuaternion(ref Quaternion q)
	{
		float length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		if (length <= 0f)
		{
			q = Quaternion.identity;
			return;
		}

		q = new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
	}

	public static float EaseOutQuart(float start, float end, float value)
	{
		value--;
		end -= start;
		return -end * (value * value * value * value - 1f) + start;
	}

	/// <summary>
	/// Whether a point lies in the box that starts at start and reaches length along dir, widened
	/// by radius plus the target's own radius and height-limited by height.
	/// </summary>
	public static bool IsInthePlaneStart(Vector3 point, Vector3 start, Vector3 dir, float length, float radius, float targetRadius = 0f, float height = 0.05f)
	{
		Vector3 flatDir = FlatVector(dir);
		if (flatDir.sqrMagnitude < 1e-12f)
			return false;
		flatDir.Normalize();

		if (CustomAbs(point.y - start.y) > height)
			return false;

		Vector3 toPoint = FlatVector(point - start);
		float along = Vector3.Dot(toPoint, flatDir);
		if (along < -targetRadius || along > length + targetRadius)
			return false;

		Vector3 side = toPoint - flatDir * along;
		return side.magnitude <= radius + targetRadius;
	}

	/// <summary>
	/// Like IsInthePlaneStart, for a box centred on center (half the length each way).
	/// </summary>
	public static bool IsInthePlaneCenter(Vector3 point, Vector3 center, Vector3 dir, float length, float radius, float targetRadius = 0f, float height = 0.05f)
	{
		Vector3 flatDir = FlatVector(dir);
		if (flatDir.sqrMagnitude < 1e-12f)
			return false;
		flatDir.Normalize();

		return IsInthePlaneStart(point, center - flatDir * (length * 0.5f), flatDir, length, radius, targetRadius, height);
	}

	/// <summary>
	/// Intersections of the circle (cx, cy, r) with the segment (x1, y1)-(x2, y2); the points go
	/// into result and their count is returned.
	/// </summary>
	public static int GetIntersectionCircleToLine(float cx, float cy, float r, float x1, float y1, float x2, float y2, ref Vector2[] result)
	{
		float dx = x2 - x1;
		float dy = y2 - y1;
		float a = dx * dx + dy * dy;
		float b = 2f * (dx * (x1 - cx) + dy * (y1 - cy));
		float c = (x1 - cx) * (x1 - cx) + (y1 - cy) * (y1 - cy) - r * r;

		if (a <= 1e-12f)
			return 0;

		float det = b * b - 4f * a * c;
		if (det < 0f)
			return 0;

		if (result == null || result.Length < 2)
			result = new Vector2[2];

		int count = 0;
		float sqrtDet = Mathf.Sqrt(det);
		float t1 = (-b - sqrtDet) / (2f * a);
		float t2 = (-b + sqrtDet) / (2f * a);

		if (t1 >= 0f && t1 <= 1f)
			result[count++] = new Vector2(x1 + t1 * dx, y1 + t1 * dy);
		if (det > 0f && t2 >= 0f && t2 <= 1f)
			result[count++] = new Vector2(x1 + t2 * dx, y1 + t2 * dy);

		return count;
	}
	#endregion

	#region Transforms
	/// <summary>
	/// Depth-first search below parent (parent included) for a transform of that name.
	/// </summary>
	public static Transform FindTransformByName(Transform parent, string name)
	{
		if (parent == null)
			return null;

		if (parent.name == name)
			return parent;

		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform found = FindTransformByName(parent.GetChild(i), name);
			if (found != null)
				return found;
		}

		return null;
	}

	/// <summary>
	/// Adds every transform of that name below parent to result.
	/// </summary>
	public static void FindTransformsByName(Transform parent, string name, List<Transform> result)
	{
		if (parent == null || result == null)
			return;

		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
				result.Add(child);

			FindTransformsByName(child, name, result);
		}
	}

	/// <summary>
	/// Follows a '/'-separated path of child names from parent.
	/// </summary>
	public static Transform FindChildByPath(Transform parent, string path)
	{
		if (parent == null)
			return null;

		if (string.IsNullOrEmpty(path))
			return parent;

		Transform current = parent;
		string[] names = path.Split('/');

		for (int i = 0; i < names.Length && current != null; ++i)
		{
			if (names[i].Length == 0)
				continue;

			current = current.FindChild(names[i]);
		}

		return current;
	}

	public static T GetComponentByPath<T>(Transform parent, string path) where T : Component
	{
		Transform target = FindChildByPath(parent, path);
		return target != null ? target.GetComponent<T>() : null;
	}

	public static void SetTransformChildrenLayer(Transform parent, int layer)
	{
		if (parent == null)
			return;

		parent.gameObject.layer = layer;

		for (int i = 0; i < parent.childCount; ++i)
			SetTransformChildrenLayer(parent.GetChild(i), layer);
	}

	/// <summary>
	/// Sets shadow casting and receiving on every renderer below parent.
	/// </summary>
	public static void SetAllChildShadowSetting(Transform parent, bool castShadows, bool receiveShadows)
	{
		if (parent == null)
			return;

		Renderer[] renderers = parent.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; ++i)
		{
			renderers[i].castShadows = castShadows;
			renderers[i].receiveShadows = receiveShadows;
		}
	}

	/// <summary>
	/// Parents child under parent keeping its local pose; nothing happens when either is gone.
	/// </summary>
	public static void SafeTransformAttachParent(Transform parent, Transform child)
	{
		if (parent == null || child == null)
			return;

		Vector3 localPosition = child.localPosition;
		Quaternion localRotation = child.localRotation;
		Vector3 localScale = child.localScale;

		child.parent = parent;

		child.localPosition = localPosition;
		child.localRotation = localRotation;
		child.localScale = localScale;
	}

	public static void LocalTranslate(Transform target, float x, float y, float z)
	{
		if (target == null)
			return;

		target.localPosition = target.localPosition + new Vector3(x, y, z);
	}

	/// <summary>
	/// Shrinks a text's character size from maxSize towards minSize until it fits width.
	/// </summary>
	public static void AutoChangeSpriteText(SpriteText text, float width, float maxSize, float minSize = 1f)
	{
		if (text == null)
			return;

		float size = maxSize;
		text.SetCharacterSize(size);

		while (size > minSize && text.GetWidth(text.Text) > width)
		{
			size -= 1f;
			text.SetCharacterSize(size);
		}
	}
	#endregion

	#region Strings
	public static string MakeString(params string[] parts)
	{
		return string.Concat(parts);
	}

	/// <summary>
	/// Puts the values into the [NAME] marks of a text, one per mark in order.
	/// </summary>
	public static string InsertName(string text, params string[] names)
	{
		if (string.IsNullOrEmpty(text) || names == null)
			return text;

		const string mark = "[NAME]";
		StringBuilder sb = new StringBuilder(text);

		for (int i = 0; i < names.Length; ++i)
		{
			int index = sb.ToString().IndexOf(mark, StringComparison.Ordinal);
			if (index < 0)
				break;

			sb.Remove(index, mark.Length);
			sb.Insert(index, names[i] == null ? string.Empty : names[i]);
		}

		return sb.ToString();
	}

	public static string GetRewardString(int amount)
	{
		return amount.ToString("N0");
	}

	/// <summary>
	/// Colour tag of an option grade; isBright gives the lighter tone used on dark popups.
	/// </summary>
	public static string OptionGradeColor(int grade, bool isBright = false)
	{
		switch (grade)
		{
			case 1: return "[#ffffff]";
			case 2: return isBright ? "[#8cff7a]" : "[#5fd34a]";
			case 3: return isBright ? "[#7cc0ff]" : "[#3e9cff]";
			case 4: return isBright ? "[#dba3ff]" : "[#c164ff]";
			case 5: return isBright ? "[#ffc266]" : "[#ff9c1a]";
			default: return "[#959595]";
		}
	}

	private static readonly string[] _damageUnits = new string[] { "K", "M", "B", "T" };

	/// <summary>
	/// Splits a damage text such as "1500K" into its number and its unit.
	/// </summary>
	public static void GetClassifyDamageString(string text, out int value, out string unit)
	{
		SplitScore(text, out value, out unit);
	}

	/// <summary>
	/// How much current lacks to reach target, given in the target's unit (0 when reached).
	/// </summary>
	public static void CompareDamageString(string current, string target, out int value, out string unit)
	{
		int currentValue;
		string currentUnit;
		SplitScore(current, out currentValue, out currentUnit);
		SplitScore(target, out value, out unit);

		double lack = DamageToNumber(value, unit) - DamageToNumber(currentValue, currentUnit);
		if (lack < 0)
			lack = 0;

		double scale = DamageToNumber(1, unit);
		value = (int)Math.Ceiling(lack / scale);
	}

	private static double DamageToNumber(int value, string unit)
	{
		double result = value;
		for (int i = 0; i < _damageUnits.Length; ++i)
		{
			result *= 1000.0;
			if (string.Equals(unit, _damageUnits[i], StringComparison.OrdinalIgnoreCase))
				return result;
		}

		return value;
	}

	/// <summary>
	/// Splits a score text into its leading digits and the rest.
	/// </summary>
	public static void SplitScore(string text, out int number, out string rest)
	{
		number = 0;
		rest = string.Empty;

		if (string.IsNullOrEmpty(text))
			return;

		text = text.Trim();
		int length = 0;
		while (length < text.Length && (char.IsDigit(text[length]) || text[length] == ','))
			++length;

		string digits = text.Substring(0, length).Replace(",", string.Empty);
		if (digits.Length > 0)
		{
			long parsed;
			if (long.TryParse(digits, out parsed))
				number = (int)Math.Min(parsed, int.MaxValue);
		}

		rest = text.Substring(length).Trim();
	}

	/// <summary>
	/// The recommend-reward state is one character per reward ('1' taken); marks the reward at
	/// index as taken and tells whether it changed.
	/// </summary>
	public static string ChangeIndemnity(string state, int index, out bool changed)
	{
		changed = false;
		if (index < 0)
			return state;

		StringBuilder sb = new StringBuilder(state == null ? string.Empty : state);
		while (sb.Length <= index)
			sb.Append('0');

		if (sb[index] != '1')
		{
			sb[index] = '1';
			changed = true;
		}

		return sb.ToString();
	}
	#endregion

	#region Time
	private static readonly DateTime _unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static DateTime ServerTimeStamp2UTCDateTime(long timeStamp)
	{
		return _unixEpoch.AddSeconds(timeStamp);
	}

	public static DateTime ServerTimeStamp2LocalDateTime(long timeStamp)
	{
		return ServerTimeStamp2UTCDateTime(timeStamp).ToLocalTime();
	}

	public static void Second2HourMinSec(int totalSeconds, out int hour, out int min, out int sec)
	{
		if (totalSeconds < 0)
			totalSeconds = 0;

		hour = totalSeconds / 3600;
		min = (totalSeconds % 3600) / 60;
		sec = totalSeconds % 60;
	}

	/// <summary>
	/// Remaining time as h:mm:ss (or mm:ss under an hour).
	/// </summary>
	public static string GetTimeText(int totalSeconds)
	{
		int hour, min, sec;
		Second2HourMinSec(totalSeconds, out hour, out min, out sec);

		if (hour > 0)
			return string.Format("{0}:{1:00}:{2:00}", hour, min, sec);

		return string.Format("{0:00}:{1:00}", min, sec);
	}

	public static string GetTimeText(float totalSeconds)
	{
		return GetTimeText((int)totalSeconds);
	}

	/// <summary>
	/// Remaining time as h:mm, dropping the seconds.
	/// </summary>
	public static string GetTimeTextTilMinute(int totalSeconds)
	{
		int hour, min, sec;
		Second2HourMinSec(totalSeconds, out hour, out min, out sec);

		return string.Format("{0}:{1:00}", hour, min);
	}

	/// <summary>
	/// Opening hours as "HH:mm ~ HH:mm".
	/// </summary>
	public static string OpenClose24Hour(DateTime open, DateTime close)
	{
		return string.Format("{0:HH:mm} ~ {1:HH:mm}", open, close);
	}
	#endregion

	#region Player preferences
	public static void SetBoolPlayerPrefs(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool GetBoolPlayerPrefs(string key)
	{
		return PlayerPrefs.GetInt(key, 0) != 0;
	}

	/// <summary>
	/// Like GetBoolPlayerPrefs, but a key never saved reads as on.
	/// </summary>
	public static bool GetBoolPlayerPrefsDefaultOn(string key)
	{
		return PlayerPrefs.GetInt(key, 1) != 0;
	}

	public static void SetPlayerPrefsFromString(string key, string value)
	{
		PlayerPrefs.SetString(key, value == null ? string.Empty : value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Saves a list as its comma-separated values.
	/// </summary>
	public static void SetPlayerPrefsFromString(string key, List<int> values)
	{
		StringBuilder sb = new StringBuilder();
		if (values != null)
		{
			for (int i = 0; i < values.Count; ++i)
			{
				if (i > 0)
					sb.Append(',');
				sb.Append(values[i]);
			}
		}

		SetPlayerPrefsFromString(key, sb.ToString());
	}

	public static string GetPlayerPrefsFromString(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	private const string EnvironmentSettingKey = "EnvironmentSetting";

	/// <summary>
	/// Bgm, Effect, GameAlarm, PushAlarm, MidnightPush, language, PvpEnable, PartyEnable; all on
	/// until the player changes them.
	/// </summary>
	private const string DefaultEnvironmentSetting = "1,1,1,1,1,0,1,1";

	public static string GetEnvironmentSetting()
	{
		string setting = PlayerPrefs.GetString(EnvironmentSettingKey, string.Empty);
		return string.IsNullOrEmpty(setting) ? DefaultEnvironmentSetting : setting;
	}

	public static void SetEnvironmentSetting(string setting)
	{
		PlayerPrefs.SetString(EnvironmentSettingKey, setting);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Keeps where the hero stands in its own village, read back by the village on its next load.
	/// </summary>
	public static void SaveMyPosition()
	{
		if (SingletonGameObjectBase<SceneManager>.IsRelease()
			|| SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage)
			return;

		if (SingletonGameObjectBase<CharacterManager>.IsRelease())
			return;

		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero == null || hero._ActorRoot == null)
			return;

		Vector3 position = hero._ActorRoot.transform.position;
		PlayerPrefs.SetFloat("MyPosX", position.x);
		PlayerPrefs.SetFloat("MyPosY", position.y);
		PlayerPrefs.SetFloat("MyPosZ", position.z);
		PlayerPrefs.Save();
	}
	#endregion

	#region Skills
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
	/// The code of the skill in list that stands in the evolution line starting at skillCode
	/// (skillCode itself or one reached through next_skill_code); 0 when none is learned.
	/// </summary>
	public static int GetPlayerAlreadyLearnedSkillCode(List<CharacterSkill> skills, int skillCode)
	{
		if (skills == null)
			return 0;

		HashSet<int> visited = new HashSet<int>();
		int code = skillCode;

		while (code > 0 && visited.Add(code))
		{
			for (int i = 0; i < skills.Count; ++i)
			{
				if (skills[i] != null && skills[i]._Code == code)
					return code;
			}

			code = GetTableDataToInt(code, "next_skill_code");
		}

		return 0;
	}

	/// <summary>
	/// The first skill of every evolution line of a class: skill rows (table 32) whose class digit
	/// matches the class code and that no other skill evolves into.
	/// </summary>
	public static List<int> GetClassBasicSkills(int classCode)
	{
		List<int> result = new List<int>();
		int classDigit = classCode % 10;

		List<int> codes = OBTARIX.DataTable.Instance.GetCodes((int)CodeTableCategory.CharacterSkill);
		HashSet<int> evolved = new HashSet<int>();

		for (int i = 0; i < codes.Count; ++i)
		{
			int next = GetTableDataToInt(codes[i], "next_skill_code");
			if (next > 0)
				evolved.Add(next);
		}

		for (int i = 0; i < codes.Count; ++i)
		{
			if ((codes[i] / 1000000) % 10 != classDigit)
				continue;

			if (evolved.Contains(codes[i]))
				continue;

			result.Add(codes[i]);
		}

		return result;
	}

	/// <summary>
	/// The skill whose damage the skill window shows for a class: the hero's learned form of the
	/// skill's line, or the skill itself.
	/// </summary>
	public static int CalSkillCode(HeroClassCode classCode, int skillCode)
	{
		if (SingletonGameObjectBase<CharacterManager>.IsRelease())
			return skillCode;

		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero == null || hero._Info._CharacterClassCode != (int)classCode)
			return skillCode;

		int learned = GetPlayerAlreadyLearnedSkillCode(hero._SkillController.GetActiveSkillList(), skillCode);
		return learned > 0 ? learned : skillCode;
	}

	/// <summary>
	/// Whether the hero holds every evolve material (evolve_material_item[n]_code/_count) of a skill.
	/// </summary>
	public static bool IsEvolveSkillMaterialItem(int skillCode)
	{
		bool hasMaterial = false;
		int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;

		for (int i = 1; i <= MaxBuffSlot; ++i)
		{
			string column = "evolve_material_item" + i;
			if (OBTARIX.DataTable.Instance.HasData(skillCode, column + "_code") == false)
				break;

			int itemCode = GetTableDataToInt(skillCode, column + "_code");
			if (itemCode <= 0)
				continue;

			int needCount = GetTableDataToInt(skillCode, column + "_count");
			ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(heroSeq, itemCode);
			if (item == null || item._Amount < needCount)
				return false;

			hasMaterial = true;
		}

		return hasMaterial;
	}

	/// <summary>
	/// Whether a learned skill can be trained one level further: its level is below the hero's
	/// level and the hero has the gold for it (price_gold per level).
	/// </summary>
	public static bool IsPracticeSkill(int skillCode)
	{
		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero == null)
			return false;

		List<CharacterSkill> skills = hero._SkillController.GetActiveSkillList();
		for (int i = 0; i < skills.Count; ++i)
		{
			if (skills[i] == null || skills[i]._Code != skillCode)
				continue;

			int heroLevel = hero._LevelDatas[LevelType.Normal]._CurrentLevel;
			if (skills[i]._Level >= heroLevel)
				return false;

			int price = GetTableDataToInt(skillCode, "price_gold") * skills[i]._Level;
			return hero._Info._Gold._Value >= price;
		}

		return false;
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
	#endregion

	#region Equipment
	/// <summary>
	/// Enchant level of the weapon a character has equipped; 0 without one.
	/// </summary>
	public static int GetWeaponForgeLevel(int characterSeq)
	{
		Dictionary<EquipmentParts, EquipmentItem> items = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(characterSeq);
		if (items == null || items.ContainsKey(EquipmentParts.Weapon) == false || items[EquipmentParts.Weapon] == null)
			return 0;

		return items[EquipmentParts.Weapon]._EnchantLevel;
	}

	/// <summary>
	/// The weapon effect for a forge effect code; 0 when there is none.
	/// </summary>
	public static int GetStrengthenEffectPathKey(int itemCode, int effectCode, bool isPreview)
	{
		if (itemCode <= 0 || effectCode <= 0)
			return 0;

		return effectCode;
	}

	/// <summary>
	/// The full-enchant effect of a set of equipment: the "full_effect" of the forge row for the
	/// lowest enchant level among the equipped parts; 0 when nothing is equipped or the row has none.
	/// </summary>
	public static int GetFullEnchantEffectPathKey(Dictionary<EquipmentParts, EquipmentItem> equipItems)
	{
		if (equipItems == null || equipItems.Count == 0)
			return 0;

		int minLevel = int.MaxValue;
		foreach (EquipmentItem item in equipItems.Values)
		{
			if (item == null)
				return 0;

			minLevel = Mathf.Min(minLevel, item._EnchantLevel);
		}

		if (minLevel <= 0 || minLevel == int.MaxValue)
			return 0;

		return GetTableDataToInt(810110001 + minLevel, "full_effect");
	}
	#endregion

	#region Power and ranking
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

	/// <summary>
	/// Attack of the hero for a PvP match: the middle of its attack range.
	/// </summary>
	public static int GetOffense()
	{
		Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
		return player == null ? 0 : (int)((player._MinNormalAtk + player._MaxNormalAtk) * 0.5f);
	}

	public static int GetDefense()
	{
		Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
		return player == null ? 0 : (int)player.GetStatusValue(ObjectStatusType.Total_Def);
	}

	/// <summary>
	/// The hero's PvP score.
	/// </summary>
	public static int GetELO()
	{
		PvpRewardInfo info = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(ModeInfoManager.ModeType.Pvp) as PvpRewardInfo;
		return info == null ? SingletonBase<GameDefines>.Instance.eloBaseValue : info._Score;
	}

	/// <summary>
	/// 1-based index of the highest PvP grade (ModePVPGrade rows of that sort_type, in code order)
	/// whose need_score the score passes; 1 when none is passed.
	/// </summary>
	public static int ELOIndex(int score, int sortType = 1)
	{
		List<int> codes = OBTARIX.DataTable.Instance.GetCodes(GetCategoryCode(CodeTableCategory.ModePVPGrade));

		int index = 0;
		int grade = 0;
		for (int i = 0; i < codes.Count; ++i)
		{
			if (GetTableDataToInt(codes[i], "sort_type") != sortType)
				continue;

			++index;
			if (score > GetTableDataToInt(codes[i], "need_score"))
				grade = index;
			else
				break;
		}

		return Mathf.Max(grade, 1);
	}

	/// <summary>
	/// Score of lhs after a match against rhs (resultType: 0 win, 1 lose, 2 draw), by the Elo
	/// formula with eloBaseValue as its factor.
	/// </summary>
	public static int ELOValue(PvpRewardInfo lhs, PvpRewardInfo rhs, int resultType = 0)
	{
		if (lhs == null || rhs == null)
			return lhs == null ? 0 : lhs._Score;

		double expected = 1.0 / (1.0 + Math.Pow(10.0, (rhs._Score - lhs._Score) / 400.0));
		double result = resultType == 0 ? 1.0 : (resultType == 1 ? 0.0 : 0.5);

		int factor = SingletonBase<GameDefines>.Instance.eloBaseValue;
		if (factor <= 0)
			factor = 32;

		return Mathf.Max(0, (int)Math.Round(lhs._Score + factor * (result - expected)));
	}
	#endregion

	#region Actions
	/// <summary>
	/// Runs the action once and clears it, so a second call does nothing.
	/// </summary>
	public static void SafeCallAction(ref System.Action action)
	{
		System.Action call = action;
		action = null;

		if (call != null)
			call();
	}

	public static ProtocolData AllocSendProtocolData()
	{
		return new ProtocolData(true);
	}
	#endregion
}
