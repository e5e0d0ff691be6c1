/*
 * Carries the parameters of one buff application, from codes, timing and values to area shape and
 * the objects involved, and copies them between events. A BuffEvent is filled from a BuffEventInfo
 * or from another event. Both paths reset _commonEventType to BuffEvent and _BuffEventType to
 * None, and derived constructors then set their own kind. Clone is virtual, and subclasses
 * override it so a copy keeps the source's runtime class. NetBuffEvent adds integer unique codes
 * for owner and target, and ConvertToBuffEvent turns them back into object references through
 * ObjectManager.
 */
using UnityEngine;
using System;
using System.Text;

public class BuffEvent : BaseEvent
{
	public int _MakeBaseCode;			// 버프를 일으킨 베이스코드
	public int _BuffCode;				// 버프코드
	public int _StatusCode;				// 스테이터스 코드
	public float _BuffTickTime;			// 틱간격
	public float _BuffTotalTime;		// 기능한 총 시간
	public float _BuffValue;			// 버프 수치
	public float _BuffValue2;			// 버프 수치2
	public float _BuffValue3;			// 버프 수치3
	public BuffValueType _BuffValueType;	// 수치 종류(퍼센트, 고정수치)
	public BuffAreaType _BuffAreaType;	// 범위타입(Circle, Square, Sector)
	public float _BuffReach;			// 범위도달(원: 지름, 정사각: 한변, 부채꼴: 높이(Length)), 넓이는(반지름으로 계산)
	public float _BuffAngle;			// 각도(부채꼴만 값이 있음)
	public float _BuffStartAngle;		// 시작 0 각도

	public float _BuffScope;			// 스코프 Rect(가로세로), 부채꼴(각도), 원은 사용안함
	public BuffTargrtType _TargetType;	// 타겟 결정 Friendly(아군), Enemy(적), Self(자신을 기준으로 점대칭)
	public BuffSourceType _SourceType;	// 해당 버프가 발생되게 한 것이 hand(무기) 인지 body(캐릭터) 인지 .... 버프가 끝나도 없어지지 않기에, 스테이터스 설정시 날려줌

	public ObjectBase _Owner;			// Source : 이벤트 발생 소유자(총구, 검, 똥덩어리),  or 장본인(버프 시전자)
	public ObjectBase _Target;			// 이벤트 타겟 (타겟 대상이 한명일 경우에만 쓰임)

	// Status 해제시 사용하게나, 버프 잔류에 사용됨(device)
	public BuffEventType _BuffEventType;
	public BuffOverlap _BuffOverlap;

	public Vector3? _TargetPos;
	public bool _DiscardPassiveInvoke;

	#region Damage에서 사용되는 풀공식 [ _FomulaValue ] == ( 최종 데미지 == 원래 몽뎅이 =~ * 풀공식 )
	/*	
	 *	데미지 공식
	 *	Damage( 피해량 ) = BaseDamage( 몽둥이 =~ ) * FormulaValue( 속성에 의한 계수, 기타 버프, 디버프, 0 =~ )
	 */
	// Damage에도 적용됨
	public float _FomulaValue = 1.0f;
	#endregion

	#region Constructor

	/// <summary>
	/// Defaults to a circle area that targets enemies. _MakeBaseCode and _StatusCode stay 0 and
	/// _FomulaValue keeps its 1.0 initializer, so a base damage of 50 stays 50 until something
	/// scales it.
	/// </summary>
	public BuffEvent()
	{
		this._commonEventType = CommonEventType.BuffEvent;
		this._BuffEventType = BuffEventType.None;

		this._BuffCode = 0;
		this._BuffTickTime = 0.0f;
		this._BuffTotalTime = 0.0f;
		this._BuffValue = 0.0f;
		this._BuffValue2 = 0.0f;
		this._BuffValue3 = 0.0f;
		this._BuffValueType = BuffValueType.None;
		this._BuffAreaType = BuffAreaType.Circle;
		this._BuffReach = 0.0f;
		this._BuffAngle = 0.0f;
		this._BuffStartAngle = 0.0f;
		this._BuffScope = 0.0f;
		this._TargetType = BuffTargrtType.Enemy;
		this._SourceType = BuffSourceType.None;
		this._Owner = null;
		this._Target = null;
		this._TargetPos = null;
		this._BuffOverlap = null;
	}

	/// <summary>
	/// Copies the info's buff fields one by one. A field added to both classes has to be added here
	/// and in the copy constructor, or events built that way keep its default.
	/// </summary>
	public BuffEvent( BuffEventInfo info )
	{
		this._commonEventType = CommonEventType.BuffEvent;
		this._BuffEventType = BuffEventType.None;

		this._MakeBaseCode = info._MakeBaseCode;
		this._BuffCode = info._BuffCode;
		this._BuffTickTime = info._BuffTickTime;
		this._BuffTotalTime = info._BuffTotalTime;
		this._BuffValue = info._BuffValue;
		this._BuffValue2 = info._BuffValue2;
		this._BuffValue3 = info._BuffValue3;
		this._FomulaValue = info._FomulaValue;
		this._BuffValueType = info._BuffValueType;
		this._BuffAreaType = info._BuffAreaType;
		this._BuffReach = info._BuffReach;
		this._BuffAngle = info._BuffAngle;
		this._BuffStartAngle = info._BuffStartAngle;
		this._BuffScope = info._BuffScope;
		this._TargetType = info._TargetType;
		this._SourceType = info._SourceType;
		this._Owner = info._Owner;
		this._Target = info._Target;
		this._TargetPos = info._TargetPos;
		// BuffOverlap is a class, so the event shares the info's overlap object rather than
		// getting its own, and a change to _Count through either one is seen by both.
		this._BuffOverlap = info._BuffOverlap;
		this._StatusCode = info._StatusCode;
	}

	public BuffEvent( BuffEvent rhs )
	{
		this._commonEventType = CommonEventType.BuffEvent;
		// The source's kind is not copied: new BuffEvent( someDamageEvent ) yields None, while the
		// derived copy constructors restore their own kind after this body runs.
		this._BuffEventType = BuffEventType.None;

		this._MakeBaseCode = rhs._MakeBaseCode;
		this._BuffCode = rhs._BuffCode;
		this._BuffTickTime = rhs._BuffTickTime;
		this._BuffTotalTime = rhs._BuffTotalTime;
		this._BuffValue = rhs._BuffValue;
		this._BuffValue2 = rhs._BuffValue2;
		this._BuffValue3 = rhs._BuffValue3;
		this._FomulaValue = rhs._FomulaValue;
		this._BuffValueType = rhs._BuffValueType;
		this._BuffAreaType = rhs._BuffAreaType;
		this._BuffReach = rhs._BuffReach;
		this._BuffAngle = rhs._BuffAngle;
		this._BuffStartAngle = rhs._BuffStartAngle;
		this._BuffScope = rhs._BuffScope;
		this._TargetType = rhs._TargetType;
		this._SourceType = rhs._SourceType;
		this._Owner = rhs._Owner;
		this._Target = rhs._Target;
		this._TargetPos = rhs._TargetPos;
		this._BuffOverlap = rhs._BuffOverlap;
		this._StatusCode = rhs._StatusCode;
	}
	#endregion

	#region Utils
	/// <summary>
	/// A null event gives false. Otherwise the result is whether Buff.IsChangeStateDeBuff accepts
	/// the buff code, and a DamageEvent also has its _DownValue set to 0 whatever that result is.
	/// </summary>
	public static bool ClearChangeStateDebuff( BuffEvent evt )
	{
		bool clear = false;
		if ( evt != null )
		{
			if ( Buff.IsChangeStateDeBuff( evt._BuffCode ) == true )
				clear = true;

			DamageEvent dmgEvt = evt as DamageEvent;
			if ( dmgEvt != null )
				dmgEvt._DownValue = 0;
		}

		return clear;
	}

	/// <summary>
	/// Lets code outside the class hierarchy replace the tag that BaseEvent guards with a protected
	/// setter. The copy constructors reset it to BuffEvent, so a changed tag does not survive
	/// Clone.
	/// </summary>
	public void SetCommonEventType( CommonEventType type )
	{
		this._commonEventType = type;
	}

	public virtual BuffEvent Clone()
	{
		return new BuffEvent( this );
	}

	/// <summary>
	/// Resolves a projectile owner to the object that fired it. When _ObjectType has the Projectile
	/// bit and the owner really is a Projectile, its _ShootingOwner is returned. If the cast fails
	/// or the owner is not a projectile, the owner itself is returned, and a null owner gives null.
	/// </summary>
	public ObjectBase GetRealOwner()
	{
		if ( this._Owner == null )
			return null;

		if ( ( this._Owner._ObjectType & Constants.ObjectType.Projectile ) != 0 )
		{
			Projectile proj = this._Owner as Projectile;
			if ( proj != null )
			{
				return proj._ShootingOwner;
			}
		}

		return this._Owner;
	}

	public void InfoLog()
	{
		StringBuilder sb = new StringBuilder();

		// Casting the code to BuffCodes prints a defined code by its enum name and any other value
		// as the number.
		sb.Append(
			"Event Type : " + this._BuffEventType
			+ " , Code : " + (BuffCodes)this._BuffCode
			+ " , Tick : " + this._BuffTickTime
			+ " , TotalTime : " + this._BuffTotalTime
			+ " , Value : " + this._BuffValue
			+ " , Value2 : " + this._BuffValue2
			+ " , Value3 : " + this._BuffValue3
			+ " , ValueType : " + this._BuffValueType
			+ " , AreaType : " + this._BuffAreaType
			+ " , Reach : " + this._BuffReach
			+ " , Angle : " + this._BuffAngle
			+ " , StartAngle : " + this._BuffStartAngle
			+ " , Scope : " + this._BuffScope
			+ " , TargetType : " + this._TargetType
			+ " , SourceType : " + this._SourceType
		);

		if ( this._Owner != null )
			sb.Append( " , Owner : " + this._Owner + " , " );

		if ( this._Target != null )
			sb.Append( " , Target : " + this._Target + " , " );

		if ( this._TargetPos.HasValue == true )
			sb.Append( " , TargetPos : " + ( new Vector3( this._TargetPos.Value.x, this._TargetPos.Value.y, this._TargetPos.Value.z ) ) + " , " );
	}
	#endregion
}

public class NetBuffEvent : BuffEvent
{
	public int _OwnerUniqueCode;
	public int _TargetUniqueCode;

	#region Constructor
	public NetBuffEvent()
	{

	}

	/// <summary>
	/// A null _Owner or _Target keeps the code of a NetBuffEvent source, or leaves it at 0.
	/// </summary>
	public NetBuffEvent( BuffEvent rhs )
		: base( rhs )
	{
		// Codes from a NetBuffEvent source are copied first and then overwritten from a live
		// _Owner and _Target, so a present object reference wins over a carried code.
		NetBuffEvent netRhs = rhs as NetBuffEvent;
		if ( netRhs != null )
		{
			this._OwnerUniqueCode = netRhs._OwnerUniqueCode;
			this._TargetUniqueCode = netRhs._TargetUniqueCode;
		}
		if ( base._Owner != null )
			this._OwnerUniqueCode = base._Owner._UniqueCode;
		if ( base._Target != null )
		{
			this._TargetUniqueCode = base._Target._UniqueCode;
		}
	}
	#endregion

	#region Utils
	public override BuffEvent Clone()
	{
		return new NetBuffEvent( this );
	}

	/// <summary>
	/// The copied _Owner and _Target are replaced by ObjectManager lookups for each non-zero code,
	/// while a zero code keeps the copied reference. The result's _BuffEventType is None, as the
	/// copy constructor sets it.
	/// </summary>
	public BuffEvent ConvertToBuffEvent()
	{
		BuffEvent buffEvent = new BuffEvent( this );

		if ( this._TargetUniqueCode != 0 )
		{
			buffEvent._Target = SingletonGameObjectBase<ObjectManager>.Instance.GetObject( this._TargetUniqueCode );
		}
		if ( this._OwnerUniqueCode != 0 )
		{
			buffEvent._Owner = SingletonGameObjectBase<ObjectManager>.Instance.GetObject( this._OwnerUniqueCode );
		}

		return buffEvent;
	}
	#endregion
}
