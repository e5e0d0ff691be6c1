/*
 * Adds static Write/Read pairs to the Nettention.Proud marshaler so that Unity vectors, lists,
 * arrays and several game structures can be put into a Message and taken back out. The stream
 * carries no field names or tags, so each Read must take values in exactly the order its Write put
 * them. Lists and arrays go out as a WriteScalar count followed by each element through that
 * element's own overload. Composite types nest: a PVP user record writes a P2P user record, which
 * writes a character record. Enum fields travel as int and are cast back only after all reads, and
 * an unset target position travels as Vector3.zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Nettention.Proud;

namespace Proud
{
	// This class contains marshaler to convert Unity3D's vector to bytestream.
	//<!-- Need_Marshal Type=Vector3  -->
	public class Marshaler : Nettention.Proud.Marshaler
	{
		/// <summary>
		/// A vector occupies three consecutive float values, x then y then z; the Read below
		/// consumes them in the same order, so the two must change together.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, Vector3 b)
		{
			msg.Write(b.x);
			msg.Write(b.y);
			msg.Write(b.z);
		}
		
		public static void Read(Nettention.Proud.Message msg, out Vector3 b)
		{
			// The struct is created first so that its fields can be passed as out arguments; each
			// read then overwrites one component.
			b = new Vector3();
			msg.Read(out b.x);
			msg.Read(out b.y);
			msg.Read(out b.z);
		}
		
		//속성 리스트도 처리할 수 있도록 한다.
		public static void Write(Nettention.Proud.Message msg, List<int> value)
		{
			// Layout is a scalar count followed by that many ints; a null list throws at Count
			// before anything is written.
			int listcount = value.Count;
			msg.WriteScalar(listcount);

			for (int i = 0; i < value.Count; i++)
			{
				// No int overload is declared in this class, so this resolves to the one inherited
				// from the Nettention.Proud base marshaler.
				Write(msg, value[i]);
			}
		}
		

		public static void Read(Nettention.Proud.Message msg, out List<int> value)
		{
			// The list is always created new, so any list the caller held is replaced rather than
			// appended to.
			value = new List<int>();

			int listcount = 0;
			// If the count read is zero or negative the loop body never runs and an empty list is
			// returned.
			msg.ReadScalar(ref listcount);

			for (int i = 0; i < listcount; i++)
			{
				int tmpValue = 0;
				Marshaler.Read(msg, out tmpValue);

				value.Add(tmpValue);
			}
		}

		/// <summary>
		/// Same count-then-elements layout as the int list, with each string going through the
		/// inherited string overload.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, List<string> value)
		{
			int listcount = value.Count;
			msg.WriteScalar(listcount);

			for (int i = 0; i < value.Count; i++)
			{
				Write(msg, value[i]);
			}
		}


		/// <summary>
		/// A zero count yields an empty, non-null list.
		/// </summary>
		public static void Read(Nettention.Proud.Message msg, out List<string> value)
		{
			value = new List<string>();

			int listcount = 0;
			msg.ReadScalar(ref listcount);

			for (int i = 0; i < listcount; i++)
			{
				string tmpValue;
				Marshaler.Read(msg, out tmpValue);

				value.Add(tmpValue);
			}
		}

		/// <summary>
		/// Same count-then-elements layout, one inherited bool write per element.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, List<bool> value)
		{
			int listcount = value.Count;
			msg.WriteScalar(listcount);

			for (int i = 0; i < value.Count; i++)
			{
				Write(msg, value[i]);
			}
		}
		/// <summary>
		/// Mirrors the bool Write: count first, then exactly that many bools appended in stream
		/// order.
		/// </summary>
		public static void Read(Nettention.Proud.Message msg, out List<bool> value)
		{
			value = new List<bool>();

			int listcount = 0;
			msg.ReadScalar(ref listcount);

			for (int i = 0; i < listcount; i++)
			{
				bool tmpValue;
				Marshaler.Read(msg, out tmpValue);

				value.Add(tmpValue);
			}
		}

		/// <summary>
		/// A buff occupies seventeen values in this fixed order; enums go out as int so the
		/// receiver can cast them back without a matching enum overload. The Net and Damage
		/// variants below repeat this prefix, though not all in identical order.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, BuffEvent buff)
		{
			Marshaler.Write(msg, buff._BuffAngle);
			Marshaler.Write(msg, (int)buff._BuffAreaType);
			Marshaler.Write(msg, buff._BuffCode);
			Marshaler.Write(msg, buff._StatusCode);
			Marshaler.Write(msg, (int)buff._BuffEventType);
			Marshaler.Write(msg, buff._BuffReach);
			Marshaler.Write(msg, buff._BuffScope);
			Marshaler.Write(msg, buff._BuffStartAngle);
			Marshaler.Write(msg, buff._BuffTickTime);
			Marshaler.Write(msg, buff._BuffTotalTime);
			Marshaler.Write(msg, buff._BuffValue);
			Marshaler.Write(msg, buff._FomulaValue);
			Marshaler.Write(msg, (int)buff._BuffValueType);
			Marshaler.Write(msg, (int)buff._commonEventType);
			Marshaler.Write(msg, (int)buff._SourceType);
			// An unset nullable position is sent as Vector3.zero, so on the receiving side a
			// position of exactly (0,0,0) cannot be told apart from no position at all.
			Marshaler.Write(msg, buff._TargetPos.HasValue ? buff._TargetPos.Value : Vector3.zero);
			Marshaler.Write(msg, (int)buff._TargetType);
		}

		public static void Read(Nettention.Proud.Message msg, out BuffEvent buff)
		{
			buff = new BuffEvent();
			// Enum-typed fields cannot be filled through an out int, so their values are read into
			// int locals in stream position and applied after the last read.
			Marshaler.Read(msg, out buff._BuffAngle);
			int buffAreaType;
			Marshaler.Read(msg, out buffAreaType);
			Marshaler.Read(msg, out buff._BuffCode);
			Marshaler.Read(msg, out buff._StatusCode);
			int buffEventType;
			Marshaler.Read(msg, out buffEventType);
			Marshaler.Read(msg, out buff._BuffReach);
			Marshaler.Read(msg, out buff._BuffScope);
			Marshaler.Read(msg, out buff._BuffStartAngle);
			Marshaler.Read(msg, out buff._BuffTickTime);
			Marshaler.Read(msg, out buff._BuffTotalTime);
			Marshaler.Read(msg, out buff._BuffValue);
			Marshaler.Read(msg, out buff._FomulaValue);
			int buffValueType;
			Marshaler.Read(msg, out buffValueType);
			int eventType;
			Marshaler.Read(msg, out eventType);
			int sourceType;
			Marshaler.Read(msg, out sourceType);
			int targetType;
			Vector3 targetPos;
			// The position sits before the target type in the stream, matching the Write order,
			// even though both are applied later.
			Read(msg, out targetPos);
			Marshaler.Read(msg, out targetType);

			buff._BuffAreaType = (BuffAreaType)buffAreaType;
			buff._BuffEventType = (BuffEventType)buffEventType;
			buff._BuffValueType = (BuffValueType)buffValueType;
			// The common event type is written from the _commonEventType field but restored
			// through SetCommonEventType rather than by assigning the field.
			buff.SetCommonEventType((CommonEventType)eventType);
			buff._SourceType = (BuffSourceType)sourceType;
			buff._TargetType = (BuffTargrtType)targetType;
			// Only a non-zero position is stored; for zero, _TargetPos keeps whatever the
			// BuffEvent constructor gave it.
			if (targetPos != Vector3.zero)
				buff._TargetPos = targetPos;
		}

		/// <summary>
		/// The first sixteen values match the buff layout except that _FomulaValue is absent here
		/// and appears later, after _HitTypeName, so a damage stream cannot be read as a buff
		/// stream. The damage-specific values follow the target type.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, DamageEvent damageEvt)
		{
			Marshaler.Write(msg, damageEvt._BuffAngle);
			Marshaler.Write(msg, (int)damageEvt._BuffAreaType);
			Marshaler.Write(msg, damageEvt._BuffCode);
			Marshaler.Write(msg, damageEvt._StatusCode);
			Marshaler.Write(msg, (int)damageEvt._BuffEventType);
			Marshaler.Write(msg, damageEvt._BuffReach);
			Marshaler.Write(msg, damageEvt._BuffScope);
			Marshaler.Write(msg, damageEvt._BuffStartAngle);
			Marshaler.Write(msg, damageEvt._BuffTickTime);
			Marshaler.Write(msg, damageEvt._BuffTotalTime);
			Marshaler.Write(msg, damageEvt._BuffValue);
			Marshaler.Write(msg, (int)damageEvt._BuffValueType);
			Marshaler.Write(msg, (int)damageEvt._commonEventType);
			Marshaler.Write(msg, (int)damageEvt._SourceType);
			Marshaler.Write(msg, damageEvt._TargetPos.HasValue ? damageEvt._TargetPos.Value : Vector3.zero);
			Marshaler.Write(msg, (int)damageEvt._TargetType);

			// The direction enum travels as int, like the other enums, and is the first
			// damage-specific value.
			Marshaler.Write(msg, (int)damageEvt._Direction);
			Marshaler.Write(msg, damageEvt._DownValue);
			Marshaler.Write(msg, damageEvt._ArmorBreakPower);
			Marshaler.Write(msg, damageEvt._HitSoundPathKey);
			Marshaler.Write(msg, damageEvt._HitTypeName);
			Marshaler.Write(msg, damageEvt._FomulaValue);
			Marshaler.Write(msg, damageEvt._NormalAtkMin);
			Marshaler.Write(msg, damageEvt._NormalAtkMax);
			Marshaler.Write(msg, damageEvt._SkillAtkAddRatio);
			Marshaler.Write(msg, damageEvt._CriProbability);
			Marshaler.Write(msg, damageEvt._CriAtkAddRatio);
			Marshaler.Write(msg, damageEvt._ObjectBreakPower);
			Marshaler.Write(msg, damageEvt._IgnoreDefenseValue);
		}

		public static void Read(Nettention.Proud.Message msg, out DamageEvent damageEvt)
		{
			// Reads the shared prefix in Write order, applies the enum and position fields, then
			// continues with the damage tail.
			damageEvt = new DamageEvent();
			Marshaler.Read(msg, out damageEvt._BuffAngle);
			int buffAreaType;
			Marshaler.Read(msg, out buffAreaType);
			Marshaler.Read(msg, out damageEvt._BuffCode);
			Marshaler.Read(msg, out damageEvt._StatusCode);
			int buffEventType;
			Marshaler.Read(msg, out buffEventType);
			Marshaler.Read(msg, out damageEvt._BuffReach);
			Marshaler.Read(msg, out damageEvt._BuffScope);
			Marshaler.Read(msg, out damageEvt._BuffStartAngle);
			Marshaler.Read(msg, out damageEvt._BuffTickTime);
			Marshaler.Read(msg, out damageEvt._BuffTotalTime);
			Marshaler.Read(msg, out damageEvt._BuffValue);
			int buffValueType;
			Marshaler.Read(msg, out buffValueType);
			int eventType;
			Marshaler.Read(msg, out eventType);
			int sourceType;
			Marshaler.Read(msg, out sourceType);
			int targetType;
			Vector3 targetPoint;
			Read(msg, out targetPoint);
			Marshaler.Read(msg, out targetType);

			damageEvt._BuffAreaType = (BuffAreaType)buffAreaType;
			damageEvt._BuffEventType = (BuffEventType)buffEventType;
			damageEvt._BuffValueType = (BuffValueType)buffValueType;
			damageEvt.SetCommonEventType((CommonEventType)eventType);
			damageEvt._SourceType = (BuffSourceType)sourceType;
			damageEvt._TargetType = (BuffTargrtType)targetType;
			// As with buffs, a zero point leaves _TargetPos unset.
			if (targetPoint != Vector3.zero)
				damageEvt._TargetPos = targetPoint;

			// Direction is held in a local and cast only at the end, once the whole record has
			// been consumed.
			int direction;
			Marshaler.Read(msg, out direction);
			Marshaler.Read(msg, out damageEvt._DownValue);
			Marshaler.Read(msg, out damageEvt._ArmorBreakPower);
			Marshaler.Read(msg, out damageEvt._HitSoundPathKey);
			Marshaler.Read(msg, out damageEvt._HitTypeName);
			// Here _FomulaValue comes after the hit name, matching its place in the damage Write
			// rather than in the buff layout.
			Marshaler.Read(msg, out damageEvt._FomulaValue);
			Marshaler.Read(msg, out damageEvt._NormalAtkMin);
			Marshaler.Read(msg, out damageEvt._NormalAtkMax);
			Marshaler.Read(msg, out damageEvt._SkillAtkAddRatio);
			Marshaler.Read(msg, out damageEvt._CriProbability);
			Marshaler.Read(msg, out damageEvt._CriAtkAddRatio);
			Marshaler.Read(msg, out damageEvt._ObjectBreakPower);
			Marshaler.Read(msg, out damageEvt._IgnoreDefenseValue);

			damageEvt._Direction = (ProgressDirection)direction;
		}

		/// <summary>
		/// Exactly the BuffEvent layout, including _FomulaValue in its buff position, followed by
		/// the owner and target unique codes.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, NetBuffEvent buff)
		{
			Marshaler.Write(msg, buff._BuffAngle);
			Marshaler.Write(msg, (int)buff._BuffAreaType);
			Marshaler.Write(msg, buff._BuffCode);
			Marshaler.Write(msg, buff._StatusCode);
			Marshaler.Write(msg, (int)buff._BuffEventType);
			Marshaler.Write(msg, buff._BuffReach);
			Marshaler.Write(msg, buff._BuffScope);
			Marshaler.Write(msg, buff._BuffStartAngle);
			Marshaler.Write(msg, buff._BuffTickTime);
			Marshaler.Write(msg, buff._BuffTotalTime);
			Marshaler.Write(msg, buff._BuffValue);
			Marshaler.Write(msg, buff._FomulaValue);
			Marshaler.Write(msg, (int)buff._BuffValueType);
			Marshaler.Write(msg, (int)buff._commonEventType);
			Marshaler.Write(msg, (int)buff._SourceType);
			Marshaler.Write(msg, buff._TargetPos.HasValue ? buff._TargetPos.Value : Vector3.zero);
			Marshaler.Write(msg, (int)buff._TargetType);

			Marshaler.Write(msg, buff._OwnerUniqueCode);
			Marshaler.Write(msg, buff._TargetUniqueCode);
		}

		/// <summary>
		/// The two unique codes are read straight after the target type, before any enum is
		/// applied, because they follow it in the stream.
		/// </summary>
		public static void Read(Nettention.Proud.Message msg, out NetBuffEvent buff)
		{
			buff = new NetBuffEvent();
			Marshaler.Read(msg, out buff._BuffAngle);
			int buffAreaType;
			Marshaler.Read(msg, out buffAreaType);
			Marshaler.Read(msg, out buff._BuffCode);
			Marshaler.Read(msg, out buff._StatusCode);
			int buffEventType;
			Marshaler.Read(msg, out buffEventType);
			Marshaler.Read(msg, out buff._BuffReach);
			Marshaler.Read(msg, out buff._BuffScope);
			Marshaler.Read(msg, out buff._BuffStartAngle);
			Marshaler.Read(msg, out buff._BuffTickTime);
			Marshaler.Read(msg, out buff._BuffTotalTime);
			Marshaler.Read(msg, out buff._BuffValue);
			Marshaler.Read(msg, out buff._FomulaValue);
			int buffValueType;
			Marshaler.Read(msg, out buffValueType);
			int eventType;
			Marshaler.Read(msg, out eventType);
			int sourceType;
			Marshaler.Read(msg, out sourceType);
			int targetType;
			Vector3 targetPos;
			Read(msg, out targetPos);
			Marshaler.Read(msg, out targetType);

			Marshaler.Read(msg, out buff._OwnerUniqueCode);
			Marshaler.Read(msg, out buff._TargetUniqueCode);

			buff._BuffAreaType = (BuffAreaType)buffAreaType;
			buff._BuffEventType = (BuffEventType)buffEventType;
			buff._BuffValueType = (BuffValueType)buffValueType;
			buff.SetCommonEventType((CommonEventType)eventType);
			buff._SourceType = (BuffSourceType)sourceType;
			buff._TargetType = (BuffTargrtType)targetType;
			if (targetPos != Vector3.zero)
				buff._TargetPos = targetPos;
		}

		/// <summary>
		/// The DamageEvent layout, with _FomulaValue in its damage position, followed by owner
		/// code, target code and _ApplyDamage, making three values more than a plain damage event.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, NetDamageEvent damageEvt)
		{
			Marshaler.Write(msg, damageEvt._BuffAngle);
			Marshaler.Write(msg, (int)damageEvt._BuffAreaType);
			Marshaler.Write(msg, damageEvt._BuffCode);
			Marshaler.Write(msg, damageEvt._StatusCode);
			Marshaler.Write(msg, (int)damageEvt._BuffEventType);
			Marshaler.Write(msg, damageEvt._BuffReach);
			Marshaler.Write(msg, damageEvt._BuffScope);
			Marshaler.Write(msg, damageEvt._BuffStartAngle);
			Marshaler.Write(msg, damageEvt._BuffTickTime);
			Marshaler.Write(msg, damageEvt._BuffTotalTime);
			Marshaler.Write(msg, damageEvt._BuffValue);
			Marshaler.Write(msg, (int)damageEvt._BuffValueType);
			Marshaler.Write(msg, (int)damageEvt._commonEventType);
			Marshaler.Write(msg, (int)damageEvt._SourceType);
			Marshaler.Write(msg, damageEvt._TargetPos.HasValue ? damageEvt._TargetPos.Value : Vector3.zero);
			Marshaler.Write(msg, (int)damageEvt._TargetType);

			Marshaler.Write(msg, (int)damageEvt._Direction);
			Marshaler.Write(msg, damageEvt._DownValue);
			Marshaler.Write(msg, damageEvt._ArmorBreakPower);
			Marshaler.Write(msg, damageEvt._HitSoundPathKey);
			Marshaler.Write(msg, damageEvt._HitTypeName);
			Marshaler.Write(msg, damageEvt._FomulaValue);
			Marshaler.Write(msg, damageEvt._NormalAtkMin);
			Marshaler.Write(msg, damageEvt._NormalAtkMax);
			Marshaler.Write(msg, damageEvt._SkillAtkAddRatio);
			Marshaler.Write(msg, damageEvt._CriProbability);
			Marshaler.Write(msg, damageEvt._CriAtkAddRatio);
			Marshaler.Write(msg, damageEvt._ObjectBreakPower);
			Marshaler.Write(msg, damageEvt._IgnoreDefenseValue);
			Marshaler.Write(msg, damageEvt._OwnerUniqueCode);
			Marshaler.Write(msg, damageEvt._TargetUniqueCode);
			Marshaler.Write(msg, damageEvt._ApplyDamage);
		}

		/// <summary>
		/// Identical to the DamageEvent Read up to _IgnoreDefenseValue, then takes the three
		/// Net-only values in Write order.
		/// </summary>
		public static void Read(Nettention.Proud.Message msg, out NetDamageEvent damageEvt)
		{
			damageEvt = new NetDamageEvent();
			Marshaler.Read(msg, out damageEvt._BuffAngle);
			int buffAreaType;
			Marshaler.Read(msg, out buffAreaType);
			Marshaler.Read(msg, out damageEvt._BuffCode);
			Marshaler.Read(msg, out damageEvt._StatusCode);
			int buffEventType;
			Marshaler.Read(msg, out buffEventType);
			Marshaler.Read(msg, out damageEvt._BuffReach);
			Marshaler.Read(msg, out damageEvt._BuffScope);
			Marshaler.Read(msg, out damageEvt._BuffStartAngle);
			Marshaler.Read(msg, out damageEvt._BuffTickTime);
			Marshaler.Read(msg, out damageEvt._BuffTotalTime);
			Marshaler.Read(msg, out damageEvt._BuffValue);
			int buffValueType;
			Marshaler.Read(msg, out buffValueType);
			int eventType;
			Marshaler.Read(msg, out eventType);
			int sourceType;
			Marshaler.Read(msg, out sourceType);
			int targetType;
			Vector3 targetPoint;
			Read(msg, out targetPoint);
			Marshaler.Read(msg, out targetType);

			damageEvt._BuffAreaType = (BuffAreaType)buffAreaType;
			damageEvt._BuffEventType = (BuffEventType)buffEventType;
			damageEvt._BuffValueType = (BuffValueType)buffValueType;
			damageEvt.SetCommonEventType((CommonEventType)eventType);
			damageEvt._SourceType = (BuffSourceType)sourceType;
			damageEvt._TargetType = (BuffTargrtType)targetType;
			if (targetPoint != Vector3.zero)
				damageEvt._TargetPos = targetPoint;

			int direction;
			Marshaler.Read(msg, out direction);
			Marshaler.Read(msg, out damageEvt._DownValue);
			Marshaler.Read(msg, out damageEvt._ArmorBreakPower);
			Marshaler.Read(msg, out damageEvt._HitSoundPathKey);
			Marshaler.Read(msg, out damageEvt._HitTypeName);
			Marshaler.Read(msg, out damageEvt._FomulaValue);
			Marshaler.Read(msg, out damageEvt._NormalAtkMin);
			Marshaler.Read(msg, out damageEvt._NormalAtkMax);
			Marshaler.Read(msg, out damageEvt._SkillAtkAddRatio);
			Marshaler.Read(msg, out damageEvt._CriProbability);
			Marshaler.Read(msg, out damageEvt._CriAtkAddRatio);
			Marshaler.Read(msg, out damageEvt._ObjectBreakPower);
			Marshaler.Read(msg, out damageEvt._IgnoreDefenseValue);
			Marshaler.Read(msg, out damageEvt._OwnerUniqueCode);
			Marshaler.Read(msg, out damageEvt._TargetUniqueCode);
			Marshaler.Read(msg, out damageEvt._ApplyDamage);

			damageEvt._Direction = (ProgressDirection)direction;
		}

		/// <summary>
		/// Seven values in this order; any field added to the reward record needs an entry at the
		/// same position in both methods.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, PvpRewardInfo info)
		{
			Marshaler.Write(msg, info._AllRanker);
			Marshaler.Write(msg, info._CharacterSeq);
			Marshaler.Write(msg, info._Lose);
			Marshaler.Write(msg, info._Rank);
			Marshaler.Write(msg, info._Score);
			Marshaler.Write(msg, info._Win);
			Marshaler.Write(msg, info._Winning);
		}

		public static void Read(Nettention.Proud.Message msg, out PvpRewardInfo info)
		{
			// A fresh record is built on every read, so nothing from an earlier object survives.
			info = new PvpRewardInfo();
			Marshaler.Read(msg, out info._AllRanker);
			Marshaler.Read(msg, out info._CharacterSeq);
			Marshaler.Read(msg, out info._Lose);
			Marshaler.Read(msg, out info._Rank);
			Marshaler.Read(msg, out info._Score);
			Marshaler.Read(msg, out info._Win);
			Marshaler.Read(msg, out info._Winning);
		}

		/// <summary>
		/// Count followed by three floats per vector; for example two vectors make one count and
		/// six floats.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, List<Vector3> value)
		{
			int listCount = value.Count;
			msg.WriteScalar(listCount);

			for (int i = 0; i < value.Count; i++)
			{
				Write(msg, value[i]);
			}
		}

		/// <summary>
		/// Each element goes through the Vector3 Read above, so the count must be the number of
		/// vectors, not of floats.
		/// </summary>
		public static void Read(Nettention.Proud.Message msg, out List<Vector3> value)
		{
			value = new List<Vector3>();

			int listcount = 0;
			msg.ReadScalar(ref listcount);

			for (int i = 0; i < listcount; i++)
			{
				Vector3 tmpValue;
				Read(msg, out tmpValue);
				value.Add(tmpValue);
			}
		}

		/// <summary>
		/// Only _Value travels; any other state the protected value holds is not written.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, Constants.ProtectedIntVal value)
		{
			Write(msg, value._Value);
		}

		/// <summary>
		/// The int is read into a local first and the wrapper built afterwards, so the result
		/// always has default state apart from _Value.
		/// </summary>
		public static void Read(Nettention.Proud.Message msg, out Constants.ProtectedIntVal value)
		{
			int val = 0;
			Read(msg, out val);
			value = new Constants.ProtectedIntVal();
			value._Value = val;
		}

		/// <summary>
		/// Arrays use the same count-prefixed layout as lists; a null array throws at Length.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, Constants.ProtectedIntVal[] values)
		{
			int valCnt = values.Length;
			msg.WriteScalar(valCnt);

			for (int i = 0; i < values.Length; i++)
			{
				Write(msg, values[i]);
			}
		}

		/// <summary>
		/// Elements are gathered in a list and converted to an array at the end, so a zero count
		/// produces an empty, non-null array.
		/// </summary>
		public static void Read(Nettention.Proud.Message msg, out Constants.ProtectedIntVal[] values)
		{
			int valCnt = 0;
			msg.ReadScalar(ref valCnt);
			List<Constants.ProtectedIntVal> readValues = new List<Constants.ProtectedIntVal>();
			for (int i = 0; i < valCnt; i++)
			{
				Constants.ProtectedIntVal tmpValue;
				Read(msg, out tmpValue);
				readValues.Add(tmpValue);
			}
			values = readValues.ToArray();
		}

		/// <summary>
		/// Ten values in this order; the calls without the Marshaler prefix resolve to overloads in
		/// this class or its base, chosen by each field's type.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, CharacterInfo value)
		{
			Marshaler.Write(msg, value._Sequence);
			Marshaler.Write(msg, value._Name);
			Marshaler.Write(msg, value._CharacterClassCode);
			Write(msg, value._Gs);
			Write(msg, value._Gold);
			Write(msg, value._HeroCoin);
			Write(msg, value._Powder);
			Write(msg, value._PremiumPowder);
			Marshaler.Write(msg, value._BuffCode);
			Write(msg, value._Levels);
		}

		public static void Read(Nettention.Proud.Message msg, out CharacterInfo value)
		{
			// The record is created first so that its fields can be passed directly as out
			// arguments.
			value = new CharacterInfo();
			Marshaler.Read(msg, out value._Sequence);
			Marshaler.Read(msg, out value._Name);
			Marshaler.Read(msg, out value._CharacterClassCode);
			Read(msg, out value._Gs);
			Read(msg, out value._Gold);
			Read(msg, out value._HeroCoin);
			Read(msg, out value._Powder);
			Read(msg, out value._PremiumPowder);
			Marshaler.Read(msg, out value._BuffCode);
			Read(msg, out value._Levels);
		}

		/// <summary>
		/// The character record goes first and is nested whole, so its ten values precede the user
		/// sequence in the stream.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, P2PUserInfo value)
		{
			Write(msg, value._CharInfo);
			Marshaler.Write(msg, value._UserSeq);
			Marshaler.Write(msg, value._VipLevel);
			Write(msg, value._SkillCodes);
			Write(msg, value._PetCodes);
			Marshaler.Write(msg, value._Seed);
		}

		public static void Read(Nettention.Proud.Message msg, out P2PUserInfo value)
		{
			// The values are read into locals and passed to the six-argument constructor, so the
			// local read order must stay the same as the Write order.
			CharacterInfo cInfo = new CharacterInfo();
			int userSeq = 0;
			int vipLevel = 0;
			List<int> skillCodes = new List<int>();
			List<int> petCodes = new List<int>();
			int seed = 0;
			Read(msg, out cInfo);
			Read(msg, out userSeq);
			Read(msg, out vipLevel);
			Read(msg, out skillCodes);
			Read(msg, out petCodes);
			Read(msg, out seed);

			// Constructor arguments follow stream order: character, user sequence, VIP level,
			// skill codes, pet codes, seed.
			value = new P2PUserInfo(cInfo, userSeq, vipLevel, skillCodes, petCodes, seed);

		}

		/// <summary>
		/// Nests a P2P user record, a reward record and a playing record, then offense and defense,
		/// each through its own overload.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, PVPNetManager.PVPUserInfo value)
		{
			Write(msg, value._userInfo);
			Write(msg, value._rewardInfo);
			Write(msg, value._playingInfo);
			Marshaler.Write(msg, value._offense);
			Marshaler.Write(msg, value._defense);
		}

		public static void Read(Nettention.Proud.Message msg, out PVPNetManager.PVPUserInfo value)
		{
			// Each nested Read creates its own object and assigns it to the field passed as out.
			value = new PVPNetManager.PVPUserInfo();
			Read(msg, out value._userInfo);
			Read(msg, out value._rewardInfo);
			Read(msg, out value._playingInfo);
			Marshaler.Read(msg, out value._offense);
			Marshaler.Read(msg, out value._defense);

		}

		public static void Write(Nettention.Proud.Message msg, PVPNetManager.PlayingInfo value)
		{
			Marshaler.Write(msg, value._useBuffCount);
		}

		/// <summary>
		/// value is never constructed here; this compiles only because PlayingInfo is a struct
		/// whose sole field is assigned below, so adding a field to it requires assigning that
		/// field here too.
		/// </summary>
		public static void Read(Nettention.Proud.Message msg, out PVPNetManager.PlayingInfo value)
		{
			Marshaler.Read(msg, out value._useBuffCount);
		}

		/// <summary>
		/// Anglers are written inline as seq, rod code and position per element, after the count,
		/// rather than through a separate Angler overload.
		/// </summary>
		public static void Write(Nettention.Proud.Message msg, List<Angler> value)
		{
			int listcount = value.Count;
			msg.WriteScalar(listcount);

			for (int i = 0; i < value.Count; i++)
			{
				Marshaler.Write(msg, value[i]._seq);
				Marshaler.Write(msg, value[i]._rodCode);
				Marshaler.Write(msg, value[i]._pos);
			}
		}

		/// <summary>
		/// Each element is built fresh and filled in the same seq, rod code, position order; a zero
		/// count returns an empty list.
		/// </summary>
		public static void Read(Nettention.Proud.Message msg, out List<Angler> value)
		{
			value = new List<Angler>();

			int listcount = 0;
			msg.ReadScalar(ref listcount);

			for (int i = 0; i < listcount; i++)
			{
				Angler tmpAngler = new Angler();
				Marshaler.Read(msg, out tmpAngler._seq);
				Marshaler.Read(msg, out tmpAngler._rodCode);
				Marshaler.Read(msg, out tmpAngler._pos);
				value.Add(tmpAngler);
			}
		}
	}
}
