using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Blood sucking fog left by the lich boss. It joins the lich's fog list, hits the hostile actors
/// in its sight once a second with its trap skill, and fades away when the lich ends it
/// (CommonEnd) or the stage is complete.
/// </summary>
public class LeechFog : TrapBase
{
	public List<BuffEvent> _BuffEvents { get; protected set; }

	public override void SetObjectCode(int code)
	{
		base.SetObjectCode(code);

		_BuffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code"), this);
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new LeechFogGlobalState(this));
		_StateMachine.AddState(Constants.ObjectState.CommonAttack, new LeechFogPlayState(this));
		_StateMachine.AddState(Constants.ObjectState.CommonEnd, new LeechFogEndState(this));

		AddToLich();
		ChangeState(Constants.ObjectState.CommonAttack);
	}

	/// <summary>
	/// The fog belongs to the living lich of the stage.
	/// </summary>
	protected void AddToLich()
	{
		List<ObjectBase> objectList = SingletonGameObjectBase<ObjectManager>.Instance.GetObjectList(Constants.ObjectType.All);
		for (int i = 0; i < objectList.Count; i++)
		{
			Lich lich = objectList[i] as Lich;
			if (lich != null && !lich._IsDie)
			{
				lich._Fogs.Add(this);
				return;
			}

			ObdeniaLich obdeniaLich = objectList[i] as ObdeniaLich;
			if (obdeniaLich != null && !obdeniaLich._IsDie)
			{
				obdeniaLich._Fogs.Add(this);
				return;
			}
		}
	}

	public class LeechFogGlobalState : State<object>
	{
		protected LeechFog _owner;
		public LeechFogGlobalState(LeechFog owner) { _owner = owner; }

		public override void Update()
		{
			if (_owner.IsStageComplete() && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}
	}

	public class LeechFogPlayState : State<object>
	{
		protected LeechFog _owner;
		protected float _curTime = 0;
		protected const float _atkTick = 1.0f;

		public LeechFogPlayState(LeechFog owner) { _owner = owner; }

		public override void Update()
		{
			if (_curTime > 0)
			{
				_curTime -= Time.deltaTime;
				return;
			}

			if (SingletonGameObjectBase<ObjectManager>.Instance.FindActorListPoint(_owner.transform.position, _owner._NotifySight, _owner._HostileForceGroup).Count == 0)
				return;

			_curTime = _atkTick;
			List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);
			_owner.SetSendBuffEvents(buffEvents);
			SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);
		}
	}

	public class LeechFogEndState : State<object>
	{
		protected LeechFog _owner;
		public LeechFogEndState(LeechFog owner) { _owner = owner; }

		public override void Enter()
		{
			// 목록에서 빼고 사라진다. 리치는 파괴된 안개를 목록에서 지운다.
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveObject(_owner._UniqueCode);

			DisappearObject disappear = _owner.gameObject.AddComponent<DisappearObject>();
			disappear.Init(0.5f, null);
		}
	}
}
