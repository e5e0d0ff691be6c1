using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Constants;

/// <summary>
/// Static helpers shared by the game: bit flags, plane and circle geometry, transform search,
/// texts, time, player preferences. The other parts of GameUtil sit beside this file by area
/// (GameUtil.DataTable.cs, GameUtil.Combat.cs, GameUtil.Hero.cs, GameUtil.Items.cs, GameUtil.Pvp.cs,
/// GameUtil.Protocol.cs). Lengths in the data table are stored in hundredths of a world unit.
/// </summary>
public static partial class GameUtil
{
	/// <summary>
	/// World length of one grid step: the table's hundredths turned into world units.
	/// </summary>
	public const float _100GridTo1PointPositionRatio = 0.01f;

	private const int MaxBuffSlot = 10;

	/// <summary>
	/// The leading part of a code, cut off by ratio: with the default the table a nine-digit code
	/// lives in (its first two digits), with 0.001 the code without its last three digits.
	/// </summary>
	public static int GetCategory(int code, float ratio = 0.0000001f)
	{
		return (int)(code * (double)ratio);
	}

	public static int GetCategoryCode(CodeTableCategory category)
	{
		return (int)category;
	}

	/// <summary>
	/// True when any bit of flag is set in value.
	/// </summary>
	public static bool IsMarked(int value, int flag)
	{
		return (value & flag) != 0;
	}

	/// <summary>
	/// The GameObject of the collider's attached Rigidbody, or of the collider itself when it has none.
	/// </summary>
	public static GameObject GetBodyObject(Collider col)
	{
		return col.attachedRigidbody != null ? col.attachedRigidbody.gameObject : col.gameObject;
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

	/// <summary>
	/// Depth-first search below parent (parent included) for a transform of that name.
	/// </summary>
	public static Transform FindTransformByName(this Transform parent, string name)
	{
		if (parent == null)
			return null;

		if (parent.name == name)
			return parent;

		// A direct child first, by Transform.Find (which a blank stand-in prefab answers with the child
		// its art would hold), then the children's children.
		Transform child = parent.Find(name);
		if (child != null)
			return child;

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
		return parent != null ? parent.Find(path) : null;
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

	public static string MakeString(params object[] parts)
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
	/// The path key of the forge glow of a weapon: the common effect of the weapon's kind (the sword
	/// of the knight, the bow of the archer, the staff of the wizard) at the forge effect's step
	/// (CommonActorEffectPrefab ForgeEffect_SWORD_LV1...); 0 when the weapon's kind has none.
	/// </summary>
	public static int GetStrengthenEffectPathKey(int itemCode, int effectCode, bool isPreview)
	{
		if (itemCode <= 0 || effectCode <= 0)
			return 0;

		string weapon;
		switch (ItemTableInfo.GetItemInfo(itemCode).NeedClass)
		{
			case Constants.HeroClassCode.Knight: weapon = "SWORD"; break;
			case Constants.HeroClassCode.Archer: weapon = "BOW"; break;
			case Constants.HeroClassCode.Wizard: weapon = "STAFF"; break;
			default: return 0;
		}
		Constants.CommonActorEffectPrefab prefab;
		if (!Enum.TryParse("ForgeEffect_" + weapon + "_LV" + effectCode, out prefab))
			return 0;
		return Constants.CommonActorEffectPath.EffectPath(prefab);
	}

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
}
