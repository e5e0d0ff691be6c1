/*
 * Mutable parameter bag that is created with a base code, filled field by field and handed to the
 * BuffEvent, DamageEvent or ProjDamageEvent constructor, which copy values from it. Initializers
 * set the defaults that differ from zero: formula 1.0, enemy targeting, state change on, hit sound
 * key -1 and projectile type Normal.
 */
using UnityEngine;
using System;

public class BuffEventInfo
{
	public int _MakeBaseCode;
	public int _BuffCode;
	public float _BuffTickTime;
	public float _BuffTotalTime;
	public float _BuffValue;
	public float _BuffValue2;
	public float _BuffValue3;
	public BuffValueType _BuffValueType;
	public BuffAreaType _BuffAreaType;
	public float _BuffReach;
	public float _BuffAngle;
	public float _BuffStartAngle;
	public float _BuffScope;
	public BuffSourceType _SourceType;
	public BuffEvent _NextEvent;
	public ObjectBase _Owner;
	public ObjectBase _Target;
	public Vector3? _TargetPos;
	public BuffOverlap _BuffOverlap;
	public int _StatusCode;

	// Damage에도 적용됨
	public float _FomulaValue = 1.0f;

	// Damage:	적대적인 대상에게 주는 피해, 발생하면 버프적용
	public BuffTargrtType _TargetType = BuffTargrtType.Enemy;

	/// <summary>
	/// Only the base code is required; everything else keeps its default until assigned.
	/// </summary>
	public BuffEventInfo( int makeBaseCode )
	{
		this._MakeBaseCode = makeBaseCode;
	}
}

public class DamageEventInfo : BuffEventInfo
{
	public ProgressDirection _Direction = ProgressDirection.None;
	public float _DownValue;
	public bool _IsStateChange = true;
	public float _ArmorBreakPower;
	/// <summary>
	/// Stays -1 unless set, while the default DamageEvent constructor uses 0, so the two sources
	/// give different keys.
	/// </summary>
	public int _HitSoundPathKey = -1;
	public string _HitTypeName = string.Empty;
	public float _NormalAtkMin;
	public float _NormalAtkMax;
	public float _SkillAtkAddRatio;
	public float _CriProbability;
	public float _CriAtkAddRatio;
	public float _IgnoreDefenseValue;
	public int _ObjectBreakPower;

	public DamageEventInfo( int makeBaseCode ) : base( makeBaseCode )
	{
	}
}

public class ProjDamageEventInfo : DamageEventInfo
{
	public Proj.Type _ProjType = Proj.Type.Normal;
	public Proj.LifeType _ProjLifeType;
	public int _ProjLifeCount;
	public float _ProjLifeValue;
	public float _ProjAtkTick;
	public float _ProjSpeed;
	public Proj.HitType _ProjHitType;

	public ProjDamageEventInfo( int makeBaseCode ) : base( makeBaseCode )
	{
	}
}
