/*
 * Extends buff events with the numbers a hit needs: down value, armor and object break power,
 * attack range, critical chance and multiplier, defense ignore and hit sound. Each class builds
 * from defaults, from another event or from its info class. The base constructor sets
 * _BuffEventType to None, and the derived body then sets Damage, or ProjectileDamage for
 * projectiles, so constructor order decides the final kind. Clone overrides return a copy of the
 * same runtime class. NetDamageEvent carries owner and target unique codes and turns back into a
 * DamageEvent with live objects through ObjectManager.
 */
using UnityEngine;
using System;

public class DamageEvent : BuffEvent
{
	public ProgressDirection _Direction = ProgressDirection.None;
	public float _DownValue;			// Damage( 피해 ) 시 가질 수 있는 다운수치
	public float _ArmorBreakPower;		// 단단함 타입의 오브젝트와의 충돌판정시 적용
	public int _HitSoundPathKey;		// 공격 타격감 사운드
	public string _HitTypeName = string.Empty;
	public float _NormalAtkMin;			// 무기로 계산하는 피해 계수 / 데미지 테이블에서 표준이 될 수치만 넣어줌
	public float _NormalAtkMax;
	public float _SkillAtkAddRatio;		// 장비에 추가되는 스킬 뎀증 벨류
	public float _CriProbability;		// 크리티컬 확율
	public float _CriAtkAddRatio;		// 크리티컬 배율 추가
	public int _ObjectBreakPower;		// 오브젝트 깨는 힘 : 물리 충돌, 픽업에 사용됨
	public float _IgnoreDefenseValue;	// 방어 무시 퍼센트

	#region Constructor
	public DamageEvent()
	{
		this._commonEventType = CommonEventType.BuffEvent;
		this._BuffEventType = BuffEventType.Damage;

		this._Direction = ProgressDirection.None;
		this._DownValue = 0;
		this._ArmorBreakPower = 0;
		// Zero here, whereas DamageEventInfo defaults this key to -1, so events from this
		// constructor and from an untouched info differ.
		this._HitSoundPathKey = 0;
		this._HitTypeName = string.Empty;
		this._NormalAtkMin = 0.0f;
		this._NormalAtkMax = 0.0f;
		this._SkillAtkAddRatio = 0.0f;
		this._CriProbability = 0.0f;
		this._CriAtkAddRatio = 0.0f;
		this._IgnoreDefenseValue = 0.0f;
		this._ObjectBreakPower = 0;
	}

	/// <summary>
	/// Copies the damage fields after base( rhs ) copies the buff fields. The kind is forced rather
	/// than copied, so copying a ProjDamageEvent through this constructor yields Damage.
	/// </summary>
	public DamageEvent( DamageEvent rhs )
		: base( rhs )
	{
		this._commonEventType = CommonEventType.BuffEvent;
		this._BuffEventType = BuffEventType.Damage;

		this._Direction = rhs._Direction;
		this._DownValue = rhs._DownValue;
		this._ArmorBreakPower = rhs._ArmorBreakPower;
		this._HitSoundPathKey = rhs._HitSoundPathKey;
		this._HitTypeName = rhs._HitTypeName;
		this._NormalAtkMin = rhs._NormalAtkMin;
		this._NormalAtkMax = rhs._NormalAtkMax;
		this._SkillAtkAddRatio = rhs._SkillAtkAddRatio;
		this._CriProbability = rhs._CriProbability;
		this._CriAtkAddRatio = rhs._CriAtkAddRatio;
		this._IgnoreDefenseValue = rhs._IgnoreDefenseValue;
		this._ObjectBreakPower = rhs._ObjectBreakPower;
	}

	/// <summary>
	/// base( info ) binds to BuffEvent( BuffEventInfo ), which DamageEventInfo derives from, so
	/// buff fields are filled before the damage ones.
	/// </summary>
	public DamageEvent( DamageEventInfo info )
		: base( info )
	{
		this._commonEventType = CommonEventType.BuffEvent;
		this._BuffEventType = BuffEventType.Damage;

		this._Direction = info._Direction;
		this._DownValue = info._DownValue;
		this._ArmorBreakPower = info._ArmorBreakPower;
		this._HitSoundPathKey = info._HitSoundPathKey;
		this._HitTypeName = info._HitTypeName;
		this._NormalAtkMin = info._NormalAtkMin;
		this._NormalAtkMax = info._NormalAtkMax;
		this._SkillAtkAddRatio = info._SkillAtkAddRatio;
		this._CriProbability = info._CriProbability;
		this._CriAtkAddRatio = info._CriAtkAddRatio;
		this._IgnoreDefenseValue = info._IgnoreDefenseValue;
		this._ObjectBreakPower = info._ObjectBreakPower;
	}
	#endregion

	#region Utils
	/// <summary>
	/// Overwrites this event's buff fields from buffEvt and marks it as Damage. The damage-specific
	/// fields, _MakeBaseCode and _FomulaValue are left as they were, and buffEvt is read without a
	/// null check, so it must not be null.
	/// </summary>
	public void SetData( BuffEvent buffEvt )
	{
		_BuffEventType = BuffEventType.Damage;
		this._BuffCode = buffEvt._BuffCode;
		this._BuffTickTime = buffEvt._BuffTickTime;
		this._BuffTotalTime = buffEvt._BuffTotalTime;
		this._BuffValue = buffEvt._BuffValue;
		this._BuffValueType = buffEvt._BuffValueType;
		this._StatusCode = buffEvt._StatusCode;
		this._BuffAreaType = buffEvt._BuffAreaType;
		this._BuffReach = buffEvt._BuffReach;
		this._BuffAngle = buffEvt._BuffAngle;
		this._BuffScope = buffEvt._BuffScope;
		this._TargetType = buffEvt._TargetType;
		this._SourceType = buffEvt._SourceType;
		this._Owner = buffEvt._Owner;
		this._Target = buffEvt._Target;
		this._TargetPos = buffEvt._TargetPos;
	}

	public override BuffEvent Clone()
	{
		return new DamageEvent( this );
	}
	#endregion
}

public class NetDamageEvent : DamageEvent
{
	public int _OwnerUniqueCode;
	public int _TargetUniqueCode;
	public bool _ApplyDamage = true;

	#region Constructor
	public NetDamageEvent()
	{
	}

	/// <summary>
	/// It requires a non-null _Owner. _ApplyDamage is left at its default of
	/// true rather than copied.
	/// </summary>
	public NetDamageEvent( DamageEvent rhs )
		: base( rhs )
	{
		this._OwnerUniqueCode = base._Owner._UniqueCode;
		// A null target leaves the code at 0, which ConvertToDamageEvent treats as nothing to look
		// up.
		if ( base._Target != null )
		{
			this._TargetUniqueCode = base._Target._UniqueCode;
		}
	}

	/// <summary>
	/// Clone's copy: the network codes and the apply flag are kept.
	/// </summary>
	private NetDamageEvent( NetDamageEvent rhs )
		: base( rhs )
	{
		this._OwnerUniqueCode = rhs._OwnerUniqueCode;
		this._TargetUniqueCode = rhs._TargetUniqueCode;
		this._ApplyDamage = rhs._ApplyDamage;
	}
	#endregion

	#region Utils
	public override BuffEvent Clone()
	{
		return new NetDamageEvent( this );
	}

	/// <summary>
	/// Returns a plain DamageEvent whose _Owner and _Target come from ObjectManager for each
	/// non-zero code and otherwise stay as copied. The codes and _ApplyDamage are not part of the
	/// result.
	/// </summary>
	public DamageEvent ConvertToDamageEvent()
	{
		DamageEvent damageEvent = new DamageEvent( this );

		if ( this._TargetUniqueCode != 0 )
		{
			damageEvent._Target = SingletonGameObjectBase<ObjectManager>.Instance.GetObject( this._TargetUniqueCode );
		}
		if ( this._OwnerUniqueCode != 0 )
		{
			damageEvent._Owner = SingletonGameObjectBase<ObjectManager>.Instance.GetObject( this._OwnerUniqueCode );
		}

		return damageEvent;
	}
	#endregion
}

public class ProjDamageEvent : DamageEvent
{
	public Proj.Type _ProjType = Proj.Type.Normal;
	public Proj.LifeType _ProjLifeType;
	public int _ProjLifeCount;
	public float _ProjLifeValue;
	public float _ProjAtkTick;
	public float _ProjSpeed;
	public Proj.HitType _ProjHitType;

	#region Constructor
	/// <summary>
	/// base() first sets Damage, and this body then switches the kind to ProjectileDamage.
	/// _ProjType keeps its Normal initializer and _ProjLifeType its enum default.
	/// </summary>
	public ProjDamageEvent()
		: base()
	{
		this._commonEventType = CommonEventType.BuffEvent;
		this._BuffEventType = BuffEventType.ProjectileDamage;

		this._ProjLifeCount = 0;
		this._ProjLifeValue = 0.0f;
		this._ProjAtkTick = 0.0f;
		this._ProjSpeed = 0.0f;
		this._ProjHitType = Proj.HitType.Once;
	}

	public ProjDamageEvent( ProjDamageEvent rhs )
		: base( rhs )
	{
		this._commonEventType = CommonEventType.BuffEvent;
		this._BuffEventType = BuffEventType.ProjectileDamage;

		this._ProjType = rhs._ProjType;
		this._ProjLifeType = rhs._ProjLifeType;
		this._ProjLifeCount = rhs._ProjLifeCount;
		this._ProjLifeValue = rhs._ProjLifeValue;
		this._ProjAtkTick = rhs._ProjAtkTick;
		this._ProjSpeed = rhs._ProjSpeed;
		this._ProjHitType = rhs._ProjHitType;
	}

	/// <summary>
	/// base( info ) binds to DamageEvent( DamageEventInfo ), so buff and damage fields are filled
	/// before the projectile ones.
	/// </summary>
	public ProjDamageEvent( ProjDamageEventInfo info )
		: base( info )
	{
		this._commonEventType = CommonEventType.BuffEvent;
		this._BuffEventType = BuffEventType.ProjectileDamage;

		this._ProjType = info._ProjType;
		this._ProjLifeType = info._ProjLifeType;
		this._ProjLifeCount = info._ProjLifeCount;
		this._ProjLifeValue = info._ProjLifeValue;
		this._ProjAtkTick = info._ProjAtkTick;
		this._ProjSpeed = info._ProjSpeed;
		this._ProjHitType = info._ProjHitType;
	}
	#endregion

	#region Utils
	public override BuffEvent Clone()
	{
		return new ProjDamageEvent( this );
	}
	#endregion
}
