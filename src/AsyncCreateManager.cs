/*
 * Spreads the creation of combat numbers, hit effects and HP bars over frames. Callers queue small
 * packs. On each Update the manager first drops packs that have expired or whose targets are gone,
 * then builds at most one pack from the head of each queue. Beaten-effect packs are kept to one
 * per owner and slot index, and their CreateProcess spawns a particle through ParticleManager,
 * restarts it via a ResetBeatenEffect overload and hands it to the owner. Separately, the manager
 * records which types have been seen and snapshots or restores child transforms per path key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AsyncCreateManager : SingletonGameObjectBase<AsyncCreateManager>
{
    /// <summary>
    /// A queued combat value display. Its _LifeTime counts down in ArrangeCombatValuePacks, and the
    /// pack is dropped unbuilt once it reaches zero.
    /// </summary>
    public class CombatValuePack
    {
        public CombalValueShow.ShowInfo _Info;
        public float _LifeTime;
    }

    /// <summary>
    /// A queued hit effect for one owner slot. _Idx selects which of the owner's beaten effects
    /// receives the particle, and the default of -1 makes IsDelete discard the pack.
    /// </summary>
    public class BeatenEffectPack
    {
        public ObjectBase   _owner;
        public int          _EffectPathKey;
        public float        _LifeTime;
        public int          _Idx        = -1;
        public string       _Tag        = string.Empty;
        public Vector3      _SpawnPos   = Vector3.zero;

        /// <summary>
        /// A pack with a negative slot, or with a lifetime run down to zero or below, is removed in
        /// ArrangeBeatenEffectPacks before it can be built.
        /// </summary>
        public virtual bool IsDelete()
        {
            if (_Idx < 0)
            {
                return true;
            }
            else if (_LifeTime <= 0.0f)
            {
                return true;
            }

            return false;
        }

		public virtual void CreateProcess()
		{
            // The particle is only requested when there is an owner to receive it, and unlike the
            // subclasses no reset or scaling is applied.
            if (_owner != null)
            {
				_owner.SetBeatenEffect(_Idx, SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_EffectPathKey, _Tag, _SpawnPos));
            }
        }
    }

    /// <summary>
    /// This variant also orients the effect along _Dir and makes it follow _targetTransform, offset
    /// from _originPos.
    /// </summary>
    public class BeatenEffectPackMonDef : BeatenEffectPack
    {
        public float _Scale;
        public Vector3 _Dir = Vector3.zero;
        public Transform _targetTransform;
        public Vector3 _originPos = Vector3.zero;

        public override bool IsDelete()
        {
            bool _res = base.IsDelete();
            if (_res == false)
            {
                // A missing target makes the pack deletable, since the target-following
                // ResetBeatenEffect overload returns early without it.
                if (_targetTransform == null)
                {
                    _res = true;
                }
            }

            return _res;
        }

        public override void CreateProcess()
        {
            if (_targetTransform != null)
            {
                SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_EffectPathKey, _Tag, _SpawnPos);
                if (particle != null)
                {
                    SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(particle._RootObject, _SpawnPos, _Scale, _Dir, _targetTransform, _originPos);
                    if (_owner != null)
                    {
                        _owner.SetBeatenEffect(_Idx, particle);

                        // For a MonsterRootBase owner's slot 0, the particle is first registered
                        // on the owner, then passed by its hash code to
                        // ParticleManager.DeleteParticle with 1.0f.
                        if (_owner is MonsterRootBase && _Idx == 0)
                            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode(), 1.0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// This variant rescales and restarts the spawned particle under the ParticleManager object
    /// without following a target.
    /// </summary>
    public class BeatenEffectPackMonHit : BeatenEffectPack
    {
        public float _Scale;

        public override void CreateProcess()
        {
            SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_EffectPathKey, _Tag, _SpawnPos);
            if (particle != null)
            {
                SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(particle._RootObject, _SpawnPos, _Scale);
                if (_owner != null)
                {
                    _owner.SetBeatenEffect(_Idx, particle);
                }
            }
        }
    }

    /// <summary>
    /// A queued HP bar for an NPC. It carries no lifetime, so it stays queued until it is built or
    /// its owner is null or dead.
    /// </summary>
    public class HpBarPack
    {
        public NpcRootBase _owner;
        public float    _height;
        public float    _ratio;
        public int      _hpType;

        public bool IsDelete()
        {
            if (_owner == null)
            {
                return true;
            }
            else if (_owner._IsDie)
            {
                return true;
            }

            return false;
        }

        public void CreateProcess()
        {
            UICtnHpBarBase _hpBarUI = null;

            // _hpType comes from the owner's _hpBarCategory. A value of 1 selects
            // UICtnHpBarEnemyNotOutline and any other value UICtnHpBarAlliance; both are placed
            // _height above the owner.
            if (_hpType == 1)
            {
                _hpBarUI = UICtnHpBarEnemyNotOutline.Create(_owner, new Vector3(0.0f, _height, 0.0f), _ratio);
            }
            else
            {
                _hpBarUI = UICtnHpBarAlliance.Create(_owner, new Vector3(0.0f, _height, 0.0f), _ratio);
            }

            if (_hpBarUI != null)
            {
                _owner.SetHpBar(_hpBarUI);
            }

            // A bar built while the HUD is hidden starts out invisible.
            if (_hpBarUI != null && SingletonGameObjectBase<UIControlManager>.Instance._IsVisibleHUD == false)
            {
                _hpBarUI.IsVisible = false;
            }
        }
    }

    /// <summary>
    /// A snapshot of one transform's local state, matched back by name in
    /// CachingOrSetTrasnformInfo.
    /// </summary>
    protected struct TransformInfoPack
	{
		public string _Name;
		public Vector3 _LocalPos;
		public Quaternion _LocalRot;
		public Vector3 _LocalScale;
	}

	/// <summary>
	/// Holds the types already reported by IsCachingType. It is lazily recreated because Release
	/// sets it to null.
	/// </summary>
	protected List<Type>				_cachingTyps = new List<Type>();
	/// <summary>
	/// For each path key, the local transforms recorded from the first object passed to
	/// CachingOrSetTrasnformInfo with that key.
	/// </summary>
	protected Dictionary<int, List<TransformInfoPack> >	_cachingTransformInfos;
    public Type                         _CurCachingType;
    protected List<CombatValuePack>     _combatValuePacks = new List<CombatValuePack>();
    protected List<BeatenEffectPack>    _beatenEffectPacks = new List<BeatenEffectPack>();

    protected List<HpBarPack>           _hpBarPacks = new List<HpBarPack>();

    public AsyncCreateManager()
    {
    }

    /// <summary>
    /// Every call queues a new pack with no deduplication. It is shown on a later Update, or
    /// dropped after one second if it has not been built by then.
    /// </summary>
    public void AddCombatShowInfo(CombalValueShow.ShowInfo info)
    {
        CombatValuePack pack = new CombatValuePack();
        pack._Info      = info;
        pack._LifeTime  = 1.0f;
        _combatValuePacks.Add(pack);
    }

	/// <summary>
	/// Rejects a null owner, a negative slot, or an owner and slot pair already waiting in the
	/// queue, with owners compared by _UniqueCode. Example: with (owner A, slot 2) queued, a second
	/// (A, 2) is refused while (A, 3) is accepted.
	/// </summary>
	private bool IsCreatableBeatenEffectPack(ObjectBase owner, int idx)
	{
		if (owner == null || idx < 0)
		{
			return false;
		}

		for (int i = _beatenEffectPacks.Count - 1; i >= 0; --i)
		{
			if (owner._UniqueCode == _beatenEffectPacks[i]._owner._UniqueCode)
			{
				if (idx == _beatenEffectPacks[i]._Idx)
				{
					return false;
				}
			}
		}

		return true;
	}

    /// <summary>
    /// Queues a plain effect with no scaling. All three overloads share the same duplicate check
    /// and one-second lifetime.
    /// </summary>
    public void AddBeatenEffect(ObjectBase owner, int idx, int effectPathKey, string Tag, Vector3 spawnPos)
    {
        if (IsCreatableBeatenEffectPack(owner, idx) == true)
        {
            BeatenEffectPack pack = new BeatenEffectPack();
            pack._owner     = owner;
            pack._Idx       = idx;
            pack._EffectPathKey = effectPathKey;
            pack._Tag   = Tag;
            pack._SpawnPos  = spawnPos;
            pack._LifeTime  = 1.0f;
            _beatenEffectPacks.Add(pack);
        }
    }

    /// <summary>
    /// Restarts every particle system under root's first SimpleParticle from time zero, moving it
    /// first when newPos has a value. A null root or a missing SimpleParticle leaves everything
    /// unchanged.
    /// </summary>
    public void ResetBeatenEffect(GameObject root, Nullable<Vector3> newPos = null)
    {
        if (root == null)
        {
            return;
        }

        SimpleParticle simple_particle = root.GetComponentInChildren<SimpleParticle>();
		if (simple_particle == null)
		{
			return;
		}

        if (newPos != null)
        {
            simple_particle.transform.position = (Vector3)newPos;
        }

        for (int i = 0, max = simple_particle._ParticleSystems.Count; i < max; ++i)
        {
            simple_particle._ParticleSystems[i].time = 0.0f;
        }
    }

    public void AddBeatenEffect(ObjectBase owner, int idx, int effectPathKey, string Tag, Vector3 spawnPos, float scale)
    {
        if (IsCreatableBeatenEffectPack(owner, idx) == true)
        {
            BeatenEffectPackMonHit pack = new BeatenEffectPackMonHit();
            pack._owner = owner;
            pack._Idx   = idx;
            pack._EffectPathKey = effectPathKey;
            pack._Tag   = Tag;
            pack._SpawnPos  = spawnPos;
            pack._Scale = scale;
            pack._LifeTime  = 1.0f;
            _beatenEffectPacks.Add(pack);
        }
    }

    /// <summary>
    /// Performs the same restart as the first overload, then turns off looping, moves the particle
    /// under the ParticleManager object and replays it at a new start size.
    /// </summary>
    public void ResetBeatenEffect(GameObject root, Nullable<Vector3> newPos, float newScale)
    {
        if (root == null)
        {
            return;
        }

        SimpleParticle simple_particle = root.GetComponentInChildren<SimpleParticle>();
		if (simple_particle == null)
		{
			return;
		}

        if (newPos != null)
        {
            simple_particle.transform.position = (Vector3)newPos;
        }

        for (int i = 0, max = simple_particle._ParticleSystems.Count; i < max; ++i)
        {
            simple_particle._ParticleSystems[i].time = 0.0f;
        }

        simple_particle.SetLooping(false);
        simple_particle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
        simple_particle.Stop();

        for(int i=0, max = simple_particle._ParticleSystems.Count; i < max; i++)
        {
            ParticleInfo info = simple_particle._ParticleSystems[i].GetComponent<ParticleInfo>();
            if (info != null)
            {
                // A scale above 1 grows at half rate: newScale 3 gives 1 + 2 × 0.5 = 2 times
                // _OriginalSize, while 0.5 gives 0.5 times. Systems without a ParticleInfo keep
                // their size.
                simple_particle._ParticleSystems[i].startSize = info._OriginalSize * (newScale <= 1.0f ? newScale : 1.0f + (newScale-1.0f) * 0.5f);
            }
        }
        simple_particle.Play();
    }

    /// <summary>
    /// Queues a BeatenEffectPackMonDef. targetTransform is only checked later, in IsDelete and
    /// ResetBeatenEffect.
    /// </summary>
    public void AddBeatenEffect(ObjectBase owner, int idx, int effectPathKey, string Tag, Vector3 spawnPos, float scale, Vector3 dir, Transform targetTransform, Vector3 originPos)
    {
        if (IsCreatableBeatenEffectPack(owner, idx) == true)
        {
            BeatenEffectPackMonDef pack = new BeatenEffectPackMonDef();
            pack._owner = owner;
            pack._Idx = idx;
            pack._EffectPathKey = effectPathKey;
            pack._Tag = Tag;
            pack._SpawnPos = spawnPos;
            pack._Scale = scale;
            pack._Dir = dir;
            pack._targetTransform = targetTransform;
            pack._originPos = originPos;
            pack._LifeTime = 1.0f;
            _beatenEffectPacks.Add(pack);
        }
    }

    /// <summary>
    /// Unlike the scaled overload, this one leaves the particle's parent unchanged, and it changes
    /// nothing when targetTransform is null.
    /// </summary>
    public void ResetBeatenEffect(GameObject root, Nullable<Vector3> newPos, float newScale, Vector3 dir, Transform targetTransform, Vector3 originPos)
    {
        if (root == null)
        {
            return;
        }

        SimpleParticle simple_particle = root.GetComponentInChildren<SimpleParticle>();
        if (simple_particle == null)
        {
            return;
        }

        if (targetTransform == null)
        {
            return;
        }

        if (newPos != null)
        {
            simple_particle.transform.position = (Vector3)newPos;
        }

        for (int i = 0, max = simple_particle._ParticleSystems.Count; i < max; ++i)
        {
            simple_particle._ParticleSystems[i].time = 0.0f;
        }

        simple_particle.SetLooping(false);
        simple_particle.Stop();

        for (int i = 0, max = simple_particle._ParticleSystems.Count; i < max; i++)
        {
            ParticleInfo info = simple_particle._ParticleSystems[i].GetComponent<ParticleInfo>();
            if (info != null)
            {
                simple_particle._ParticleSystems[i].startSize = info._OriginalSize * (newScale <= 1.0f ? newScale : 1.0f + (newScale - 1.0f) * 0.5f);
            }
        }
        simple_particle.Play();

        // Orientation is set after Play. A TraceObject on the root, added if absent, then receives
        // the target and the particle's offset from originPos, with 0.2f. Example: a particle at
        // (5,1,0) with originPos (4,0,0) gives an offset of (1,1,0).
        simple_particle.transform.forward = dir;

        TraceObject tracer = simple_particle._RootObject.GetComponent<TraceObject>();
        if (tracer == null)
        {
            tracer = simple_particle._RootObject.AddComponent<TraceObject>();
        }
        if (tracer != null)
        {
            tracer.SetOffset(targetTransform, simple_particle.transform.position - originPos, 0.2f);
        }
    }

    /// <summary>
    /// owner must not be null, because its _hpBarCategory is read here; the bar type is therefore
    /// fixed at queue time.
    /// </summary>
    public void AddHpbar(NpcRootBase owner, float height, float ratio)
    {
        HpBarPack pack = new HpBarPack();
        pack._owner     = owner;
        pack._height    = height;
        pack._ratio     = ratio;
        pack._hpType    = owner._hpBarCategory;
        _hpBarPacks.Add(pack);
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries not yet visited. A pack is dropped at
    /// once if its info is null; otherwise it loses deltaTime each frame and is dropped at zero or
    /// below.
    /// </summary>
    private void ArrangeCombatValuePacks()
	{
        for (int i = _combatValuePacks.Count - 1; i >= 0; --i)
        {
            if (_combatValuePacks[i]._Info == null)
            {
                _combatValuePacks.RemoveAt(i);
            }
            else
            {
                _combatValuePacks[i]._LifeTime -= Time.deltaTime;
                if (_combatValuePacks[i]._LifeTime <= 0.0f)
                {
                    _combatValuePacks.RemoveAt(i);
                    continue;
                }
            }
        }
	}

    /// <summary>
    /// Lifetime is decreased before IsDelete is checked, so a pack queued with 1.0f survives about
    /// one second of frames if it is not built.
    /// </summary>
    private void ArrangeBeatenEffectPacks()
    {
        for (int i = _beatenEffectPacks.Count - 1; i >= 0; --i)
        {
            _beatenEffectPacks[i]._LifeTime -= Time.deltaTime;
            if (_beatenEffectPacks[i].IsDelete() == true)
            {
                _beatenEffectPacks.RemoveAt(i);
                continue;
            }
        }
    }

    /// <summary>
    /// HP bar packs are only removed for a null or dead owner, never because of time.
    /// </summary>
    private void ArrangeHpBarPacks()
    {
        for (int i = _hpBarPacks.Count - 1; i >= 0; --i)
        {
            if (_hpBarPacks[i].IsDelete())
            {
                _hpBarPacks.RemoveAt(i);
            }
        }
    }

	/// <summary>
	/// Returns true only the first time a given type is seen and records that type; later calls
	/// with the same type return false.
	/// </summary>
	public bool IsCachingType(Type type)
	{
		if (_cachingTyps == null)
		{
			_cachingTyps = new List<Type>();
		}

		if (_cachingTyps.Contains(type) == true)
		{
			return false;
		}
		else
		{
			_cachingTyps.Add(type);
		}

		return true;
	}

    /// <summary>
    /// Each queue is arranged before it is built from, so an expired or orphaned pack at the head
    /// is never built. At most one beaten effect, one combat value and one HP bar are built per
    /// frame.
    /// </summary>
    void Update()
	{
		if (_beatenEffectPacks != null)
		{
            ArrangeBeatenEffectPacks();
            if (_beatenEffectPacks.Count >= 1)
            {
                _beatenEffectPacks[0].CreateProcess();
                _beatenEffectPacks.RemoveAt(0);
            }
		}

		if (_combatValuePacks != null)
		{
            ArrangeCombatValuePacks();
            if (_combatValuePacks.Count >= 1)
            {
                UICtnCombatValueBase.Create(_combatValuePacks[0]._Info);
                _combatValuePacks.RemoveAt(0);
                // Returning here skips the HP bar queue for this frame, so HP bars are only built
                // on frames when no combat value was shown.
                return;
            }
		}

        if(_hpBarPacks != null)
        {
            ArrangeHpBarPacks();
            if (_hpBarPacks.Count >= 1)
            {
                _hpBarPacks[0].CreateProcess();
                _hpBarPacks.RemoveAt(0);
            }
        }
	}

	/// <summary>
	/// Once this has run, Update's null checks skip the combat-value and beaten-effect queues.
	/// </summary>
	public override void Release()
	{
		if (_cachingTyps != null)
		{
			_cachingTyps.Clear();
			_cachingTyps = null;
		}

        if (_combatValuePacks != null)
        {
            _combatValuePacks.Clear();
            _combatValuePacks = null;
        }

        if (_beatenEffectPacks != null)
        {
            _beatenEffectPacks.Clear();
            _beatenEffectPacks = null;
        }

		base.Release();
	}

	/// <summary>
	/// The first call for a pathKey records the name and local position, rotation and scale of obj
	/// and its child transforms. Later calls with the same key copy those values back onto each
	/// transform of obj that has a matching name. If names repeat, the first recorded entry with
	/// that name is used, and transforms whose names were never recorded are left as they are.
	/// </summary>
	public void CachingOrSetTrasnformInfo(int pathKey, GameObject obj)
	{
		if (_cachingTransformInfos == null)
		{
			_cachingTransformInfos = new Dictionary<int, List<TransformInfoPack> >();
		}

		if (_cachingTransformInfos.ContainsKey(pathKey) == false)
		{
			_cachingTransformInfos.Add(pathKey, new List<TransformInfoPack>());
			Transform[] list = obj.GetComponentsInChildren<Transform>();
			for (int i = 0; i < list.Length; ++i)
			{
				TransformInfoPack pack;
				pack._Name = list[i].name;
				pack._LocalPos = list[i].localPosition;
				pack._LocalRot = list[i].localRotation;
				pack._LocalScale = list[i].localScale;
				_cachingTransformInfos[pathKey].Add(pack);
			}
		}
		else
		{
			List<TransformInfoPack> pack = _cachingTransformInfos[pathKey];
			Transform[] list = obj.GetComponentsInChildren<Transform>();
			for (int i = 0; i < list.Length; ++i)
			{
				for (int j = 0, max = pack.Count; j < max; ++j)
				{
					if (list[i].name == pack[j]._Name)
					{
						list[i].localPosition	= pack[j]._LocalPos;
						list[i].localRotation	= pack[j]._LocalRot;
						list[i].localScale		= pack[j]._LocalScale;
						break;
					}
				}
			}
		}
	}
}
