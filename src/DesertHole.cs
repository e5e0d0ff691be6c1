/*
 * Builds the small desert hole trap with its sound and effect id tables. Setting the object code
 * loads the trap skill's buffs from the data table. The state machine gets one attack state, and
 * its Enter calls StartEffect and then LoopEffect. Destroy calls EndEffect, which plays the end
 * particle with DestroySelf as its callback and deletes the loop particle, and then stops all
 * object sounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DesertHoleSound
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
public class DesertHoleEffect
{
	private static int[] _effectPaths;

	/// <summary>
	/// Builds the three effect ids on first use. They are read by index: 0 for the start effect, 1
	/// for the loop, and 2 for the end.
	/// </summary>
	private static void SetEffects()
	{
		if (_effectPaths == null)
		{
			_effectPaths = new int[3] { 1000266, 1000267, 1000268 };
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();
		return _effectPaths;
	}
}
public class DesertHole : TrapBase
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
		// The hole is shown only through particles, so the mesh is hidden whenever one exists.
		if (_PartsController != null && _PartsController._MeshObject != null)
		{
			_PartsController._MeshObject.SetActive(value: false);
		}
	}

	public override void InitStateMachine()
	{
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
		{
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new DesertHoleState(this));
		}
		else
		{
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new DesertHoleState(this));
		}
		ChangeState(Constants.ObjectState.CommonAttack, true);
	}

	public override void Destroy()
	{
		// The base Destroy is not called; the cleanup here is the end effect plus stopping every
		// object sound.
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
		// Right after creation, the start particle is passed to RemoveParticle using its hash code
		// as the key. The loop particle is later deleted the same way, through its hash code.
		_startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(DesertHoleEffect.GetEffectPaths()[0], "AssetBundleCacheAutoDelete", base.transform, null);
		SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_startParticle.GetHashCode());
	}

	public void LoopEffect()
	{
		_loopParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(DesertHoleEffect.GetEffectPaths()[1], "AssetBundleCacheAutoDelete", base.transform, null);
	}

	public void EndEffect()
	{
		// The game object is destroyed through the DestroySelf callback passed to the end
		// particle, not directly here. This method reads _loopParticle, so LoopEffect must have
		// run first.
		_endParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(DesertHoleEffect.GetEffectPaths()[2], "AssetBundleCacheAutoDelete", base.transform, DestroySelf);
		SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_endParticle.GetHashCode());
		SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_loopParticle.GetHashCode(), 0f);
	}
}
