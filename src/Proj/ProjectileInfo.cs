/*
 * Plain data handed to Projectile.Initialize to set up a shot: who fired it, its target and
 * direction, how its life is measured and counted, speed, hit tick, effect keys, target group and
 * buffs. EffectProjectileInfo adds a delay, an animation name and an effect, and sets its type to
 * Effect.
 */
using System;
using System.Collections.Generic;
using Constants;
using UnityEngine;
using Proj;

namespace Proj
{
	public class ProjectileInfo
	{
		public ObjectBase _Owner;
		public ObjectBase _Target;
		public Vector3 _MoveDirection = new Vector3(0.0f, 0.0f, 0.0f);

		public LifeType _LifeType;
		public MoveType _MoveType = MoveType.Straight;
		public HitType _HitType;
		public int _LifeCount;
		public float _LifeValue;

		public float _Velocity;

		public Type _Type = Type.Normal;

		public float _AttackTickTime;
		public int _AttackEffectPathKey;
		public int _ExplosionEffectPathKey;

		public ForceGroupType _TargetGroup;

		//. 탄 종류 한 종류의 속성만 적용하다가 다양하게 적용 시킬 수 있도록한다.
		public List<BuffEvent> _Buffs = new List<BuffEvent>();
	}
	
	public class EffectProjectileInfo : ProjectileInfo
	{
		public float _DelayTime;
		public string _AnimationName = string.Empty;
		public SimpleEffect _Effect;

		public EffectProjectileInfo()
		{
			_Type = Type.Effect;
		}

	}	
}
