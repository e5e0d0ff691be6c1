/*
 * Builds a fire-floor trap and the looping sound it plays. ArenaFireFloor reads its buffs and its
 * tick delay from the data table through its trap skill code, registers an attack state and a
 * close state, and starts in the attack state. The attack state reads _isAttackAble, which
 * OnAttack and OffAttack switch, and calls MakeOnSound and ClearOnSound as the hero steps on and
 * off the plates. OffAttack also stops any sound that is playing.
 */
using System.Collections.Generic;

public class ArenaFireFloorSound
{
	private static int[] _soundPaths;

	/// <summary>
	/// Fills the id array on the first request, so every caller shares the same one-element array.
	/// </summary>
	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[1] { 454404 };
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
public class ArenaFireFloor : StageObjectBase
{
	public List<BuffEvent> _BuffEvents { get; protected set; }

	public float _Delay { get; protected set; }

	public bool _isAttackAble { get; protected set; }

	public OBTARIX.Audio _OnSound { get; protected set; }

	protected override void InitObjectRootComponent()
	{
	}

	protected override void Awake()
	{
		_bResetColor = false;
		_IsDieAble = false;
		base.Awake();
		_isAttackAble = true;
		_OnSound = null;
		_IsDetect = false;
		_BuffEvents = new List<BuffEvent>();
		// The trap flag is added with OR, so any flags already set by base.Awake are kept.
		_ObjectType |= Constants.ObjectType.Trap;
	}

	protected override void SetForceGroup()
	{
		_ForceGroup = Constants.ForceGroupType.Object;
		_HostileForceGroup = Constants.ForceGroupType.Player;
	}

	public override void InitStateMachine()
	{
		_StateMachine.AddState(Constants.ObjectState.StageObjectAttack, new ArenaFireFloorAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.StageObjectClose, new ArenaFireFloorCloseState(this));
		ChangeState(Constants.ObjectState.StageObjectAttack, true);
	}

	public override void InitStageObjectParameter()
	{
		// The object's data row names a skill code, and that skill's row supplies both the buffs
		// and the delay in seconds between attack ticks.
		int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code");
		_BuffEvents = GameUtil.GetBuffs(skillCode, this, null);
		_Delay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "delay");
	}

	protected override void SetPartController()
	{
		_PartsController = new ArenaStageObjectPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
	}

	public void OnAttack()
	{
		_isAttackAble = true;
	}

	public void OffAttack()
	{
		_isAttackAble = false;
		ClearOnSound();
	}

	public void MakeOnSound()
	{
		// The null guard keeps at most one looping sound, so repeated hits while it plays start no
		// second copy.
		if (_OnSound == null)
		{
			_OnSound = SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(ArenaFireFloorSound.GetSoundPaths()[0], 1f, true, OBTARIX.Audio.MagnifyType.None);
		}
	}

	public void ClearOnSound()
	{
		if (_OnSound != null)
		{
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_OnSound);
		}
		// The field is reset even when it was already null, so the next MakeOnSound starts a new
		// sound.
		_OnSound = null;
	}
}
