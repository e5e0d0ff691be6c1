/*
 * Builds the large desert hole trap, which works like the small hole but uses its own effect ids.
 * Setting the object code loads the trap skill's buffs from the data table. Its single attack
 * state starts the start and loop particles on entry. Destroy plays the end particle, whose
 * DestroySelf callback removes the game object, deletes the loop particle, and stops all object
 * sounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DesertHole_Big_Sound
{
	private static int[] _soundPaths;

	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[1] { 454409 };
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
public class DesertHole_Big_Effect
{
	private static int[] _effectPaths;

	private static void SetEffects()
	{
		if (_effectPaths == null)
		{
			// Builds the three effect ids on first use. Index 0 is the start effect, 1 the loop
			// and 2 the end.
			_effectPaths = new int[3] { 1000269, 1000270, 1000271 };
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();
		return _effectPaths;
	}
}
public class DesertHole_Big : TrapBase
{
	protected SimpleParticle _startParticle;

	protected SimpleParticle _loopParticle;

	protected SimpleParticle _endParticle;

	public List<BuffEvent> _BuffEvents { get; protected set; }

	public override void SetObjectCode(int code)
	{
		base.SetObjectCode(code);
		int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code");
		_BuffEvents = GameUtil.GetBuffs(skillCode, this, null);
	}

	public override void InitMeshObjectComponent()
	{
		// The trap shows only particles, so any mesh object is hidden.
		if (_PartsController != null && _PartsController._MeshObject != null)
		{
			_PartsController._MeshObject.SetActive(value: false);
		}
	}

	public override void InitStateMachine()
	{
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
		{
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new DesertHole_Big_State(this));
		}
		else
		{
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new DesertHole_Big_State(this));
		}
		ChangeState(Constants.ObjectState.CommonAttack, true);
	}

	public override void Destroy()
	{
		// The base Destroy is not called; the cleanup is the end effect and stopping every sound.
		EndEffect();
		if (_ObjectAudioController != null)
		{
			_ObjectAudioController.StopSoundAll();
		}
	}

	private void DestroySelf()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void StartEffect()
	{
		// The start particle is passed to RemoveParticle under its hash code as soon as it is
		// created; the loop particle is kept until EndEffect deletes it.
		_startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(DesertHole_Big_Effect.GetEffectPaths()[0], "AssetBundleCacheAutoDelete", base.transform, null);
		SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_startParticle.GetHashCode());
	}

	public void LoopEffect()
	{
		_loopParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(DesertHole_Big_Effect.GetEffectPaths()[1], "AssetBundleCacheAutoDelete", base.transform, null);
	}

	public void EndEffect()
	{
		// DestroySelf runs through the end particle's callback, so the object is removed through
		// that particle. _loopParticle is read here, so LoopEffect must have been called before.
		_endParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(DesertHole_Big_Effect.GetEffectPaths()[2], "AssetBundleCacheAutoDelete", base.transform, DestroySelf);
		SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_endParticle.GetHashCode());
		SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_loopParticle.GetHashCode(), 0f);
	}
}
