/*
 * States for the purple worm pet: start moves straight to active, and end adds nothing to the
 * base. Active plays "skill1_002" once, creates its effects and blacks out the stone effect's
 * colours. Animation events drive it: StartAni and EndAni turn a 0.033 s attack timer on and off,
 * Attack key 1 applies Active_2 buffs in front of the owner, and key 2 checks each body segment
 * between bones. Units hit by key 2 are recorded by unique code, so each gets these buffs at most
 * once while recorded. The "end" key fades the stone out, and Leave deletes the effects.
 */
using UnityEngine;

public class PetPurpleWormGlobalState : PetGlobalState
{
    public PetPurpleWormGlobalState(PetBase owner) : base(owner)
    {
    }

    /// <summary>
    /// Adds no handling of its own; every event reaches the base global state.
    /// </summary>
    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool isMessage = false;

        if (isMessage)
            return true;

        return base.OnMessage(sender, evt);
    }
}

public class PetPurpleWormStartState : PetStartState
{
    public PetPurpleWormStartState(PetBase owner)
        : base(owner)
    {       
    }

    /// <summary>
    /// base.Enter is not called; the state moves straight to PetActive.
    /// </summary>
    public override void Enter()
    {
        _owner.ChangeState(Constants.ObjectState.PetActive, true);
    }
}

public class PetPurpleWormActiveState : PetActiveState
{
    protected PetPurpleWorm _petPurpleWorm;

    // active1_002시에 판정을 위해 사용함.
    protected Transform _headBone;

    /// <summary>
    /// True between the StartAni and EndAni events; while true, Update sends Attack events on the
    /// _atkTick timer.
    /// </summary>
    protected bool _isCheck;
    /// <summary>
    /// Countdown to the next timed attack. It is not reset on EndAni, so what is left carries over
    /// to the next StartAni.
    /// </summary>
    protected float _curAtkTick;

    // 고정된 수치이기에 일단 여기서 두어본다.
    protected float _atkTick = 0.033f;

    protected SimpleEffect _purplewormSpawnEffect;
    protected SimpleEffect _startEffect;
    protected SimpleEffect _stoneEffect;
    protected SimpleEffect _swingEffect;
    protected SimpleEffect _swingSubEffect;
    /// <summary>
    /// Fade-out component added to the stone effect by StartDisappearStone.
    /// </summary>
    private ActorDestroy _stoneDestroy;
    
    // 판정처리된 유닛의 해쉬코드 리스트
    protected System.Collections.Generic.List<int> _hashCodes = new System.Collections.Generic.List<int>();

    /// <summary>
    /// Original _Color of each stone renderer that has one. Its keys are handed to ActorDestroy for
    /// the fade-out.
    /// </summary>
    public System.Collections.Generic.Dictionary<Renderer, Color> _DefaultRenderers { get; protected set; }

    public PetPurpleWormActiveState(PetBase owner) : base(owner)
    {
        _isRevive = false;
        _isSpawnEffect = false;

        _petPurpleWorm = _owner as PetPurpleWorm;
    }

    public override void Enter()
    {
        base.Enter();

        if(_headBone == null)
        {
            _headBone = GameUtil.FindTransformByName(_owner.transform, "Bone10");
        }

        // 애니메이션 sample에서 Enable과 Disable을 제어하기위해.
        _stoneEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("stone"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
        // Re-parented under the EffectManager object so it no longer follows the worm's transform.
        _stoneEffect.SetParent(EffectManager.Instance.gameObject.transform);

        _DefaultRenderers = new System.Collections.Generic.Dictionary<Renderer, Color>();
        // Records the stone's colours, then blacks them out because setColor defaults to true.
        InitRenderers(_DefaultRenderers, _stoneEffect.gameObject);

        _purplewormSpawnEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("spawn"), Constants.AssetCacheType.AssetBundleCacheNoDelete, _owner.transform);
        _purplewormSpawnEffect.SetParent(EffectManager.Instance.gameObject.transform);

        // The start-hole and swing effects are not re-parented and stay under the owner.
        _startEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("start_hole"), Constants.AssetCacheType.AssetBundleCacheNoDelete, _owner.transform);

        _swingSubEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("swing"), Constants.AssetCacheType.AssetBundleCacheNoDelete, _owner.transform);

        string motion = "skill1_002";
        _owner._AnimationController.Play(motion, WrapMode.Once, false);
    }

    /// <summary>
    /// Adds each renderer that has _Color to the dictionary with its current colour; Dictionary.Add
    /// throws if a renderer is already a key. When setColor is true, every key gets RGB 0 and keeps
    /// its alpha, for example (0.8,0.6,0.4,1) becoming (0,0,0,1).
    /// </summary>
    protected void InitRenderers(System.Collections.Generic.Dictionary<Renderer, Color> renderersDic, GameObject meshObj, bool setColor = true)
    {
        if (renderersDic == null || meshObj == null)
            return;

        Renderer[] renderers = meshObj.GetComponentsInChildren<Renderer>();

        if (renderers != null)
        {
            for (int i = 0; i < renderers.Length; ++i)
            {
                if (renderers[i].material.HasProperty("_Color"))
                {
                    renderersDic.Add(renderers[i], renderers[i].material.GetColor("_Color"));
                }
            }
        }

        // Color값을 변경시키고자할때 판별해서 처리.
        if (setColor)
        {
            System.Collections.Generic.Dictionary<Renderer, Color>.KeyCollection keyColl = renderersDic.Keys;
            foreach (Renderer renderer in keyColl)
            {
                Color color = renderer.material.GetColor("_Color");
                renderer.material.SetColor("_Color", new Color(0, 0, 0, color.a));
            }
        }
    }

    /// <summary>
    /// _curAtkTick starts at 0, so the first frame after StartAni fires at once and then every
    /// 0.033 s. At 60 fps that is about every second frame.
    /// </summary>
    public override void Update()
    {
        if (_isCheck)
        {
            if (_curAtkTick > 0.0f)
                _curAtkTick -= Time.deltaTime;

            if (_curAtkTick <= 0.0f)
            {
                _curAtkTick = _atkTick;
                _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, (int)EffectPlayType.Continue));
            }
        }

        base.Update();
    }

    /// <summary>
    /// Deletes each of the five effects that exist and clears its field.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        if (_purplewormSpawnEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_purplewormSpawnEffect._Uid);
            _purplewormSpawnEffect = null;
        }

        if (_startEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_startEffect._Uid);
            _startEffect = null;
        }

        if (_stoneEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_stoneEffect._Uid);
            _stoneEffect = null;
        }

        if (_swingEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_swingEffect._Uid);
            _swingEffect = null;
        }

        if (_swingSubEffect != null)
        {
            EffectManager.Instance.DeleteEffect(_swingSubEffect._Uid);
            _swingSubEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMessage = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    System.Collections.Generic.List<ObjectBase> returnObjects = null;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Other:
                            {
                                // The key name is lowercased, so "End" and "end" both start the
                                // stone fade.
                                switch (aniEvent._KeyName.ToLower())
                                {
                                    // end32 키 이벤트, skill1의 마지막 애니메이션은 skill1_002의 마지막 프레임이다.
                                    case "end":
                                        StartDisappearStone();
                                        break;
                                }
                            }

                            break;

                        case AnimationEventType.StartAni:
                            _isCheck = true;
                            break;

                        case AnimationEventType.EndAni:
                            _isCheck = false;
                            break;

                        case AnimationEventType.Attack:
                            {
                                // With no living summoner, the event is swallowed with no effect
                                // and base is skipped.
                                if (_owner._Summoner == null || _owner._Summoner._IsDie)
                                    return true;

                                switch (aniEvent._KeyIndex)
                                {
                                    // Not work skill type
                                    case 0:
                                        // Key index 0 is consumed without doing anything.
                                        isMessage = true;
                                        break;

                                    // start
                                    case 1:
                                        {
                                            // A fresh Active_2 buff list is fetched each time and
                                            // sent from the owner's position along its forward.
                                            System.Collections.Generic.List<BuffEvent> buffs = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_2), _owner);
                                            _owner.SetSendBuffEvents(buffs);
                                            returnObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs, _owner.transform.position, _owner.transform.forward);
                                            isMessage = true;
                                        }
                                        break;

                                    // move
                                    case 2:
                                        {
                                            System.Collections.Generic.List<ObjectBase> totalEffectedObjs = new System.Collections.Generic.List<ObjectBase>();

                                            System.Collections.Generic.List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
                                            _owner.SetSendBuffEvents(buffs);

                                            // 본별로 가져온다.
                                            for (int i = _petPurpleWorm._Bones.Count - 1; i >= 1; i--)
                                            {
                                                // Walks the bone pairs from the tail end toward the
                                                // head. With four bones that is (3,2), (2,1) and
                                                // (1,0), three segments in all. Each clone is a
                                                // rectangle 0.015 wide whose reach is that segment's
                                                // length.
                                                System.Collections.Generic.List<BuffEvent> clonedBufEvs = GameUtil.CloneBuffList(buffs);
                                                for (int j = 0; j < clonedBufEvs.Count; j++)
                                                {
                                                    clonedBufEvs[j]._BuffAreaType = BuffAreaType.Rectangle;
                                                    clonedBufEvs[j]._BuffScope = 0.015f;
                                                    clonedBufEvs[j]._BuffReach = Vector3.Distance(_petPurpleWorm._Bones[i].position, _petPurpleWorm._Bones[i - 1].position);
                                                }

                                                Vector3 srcBonePos = _petPurpleWorm._Bones[i].position;
                                                Vector3 dstBonePos = _petPurpleWorm._Bones[i - 1].position;

                                                srcBonePos.y = _owner.transform.position.y; //살짝 몬스터 위치가 아래면 이펙트 기준으로 공격이 안되서 몬스터의 y값으로 바꿔준다.
                                                dstBonePos.y = _owner.transform.position.y; //살짝 몬스터 위치가 아래면 이펙트 기준으로 공격이 안되서 몬스터의 y값으로 바꿔준다.

                                                // This only finds targets. The search starts at the
                                                // nearer bone of the pair and faces the other bone,
                                                // so the rectangle covers that segment.
                                                System.Collections.Generic.List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(clonedBufEvs, dstBonePos, (srcBonePos - dstBonePos).normalized);

                                                for (int t = 0; t < targets.Count; t++)
                                                {
                                                    // A unit found by more than one segment is kept only
                                                    // once.
                                                    if (!totalEffectedObjs.Contains(targets[t]))
                                                    {
                                                        totalEffectedObjs.Add(targets[t]);
                                                    }
                                                }
                                            }

                                            returnObjects = new System.Collections.Generic.List<ObjectBase>();

                                            for (int i = 0; i < totalEffectedObjs.Count; ++i)
                                            {
                                                // _hashCodes persists across Attack events, so a
                                                // unit already recorded is skipped on later move
                                                // attacks.
                                                if (!_hashCodes.Contains(totalEffectedObjs[i]._UniqueCode))
                                                {
                                                    // The buffs without the per-segment changes are
                                                    // applied; the rectangle settings affect only the
                                                    // search.
                                                    SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(totalEffectedObjs[i], buffs);
                                                    _hashCodes.Add(totalEffectedObjs[i]._UniqueCode);

                                                    returnObjects.Add(totalEffectedObjs[i]);
                                                }
                                            }

                                            isMessage = true;
                                        }
                                        break;
                                }

                                // The camera shakes only when this event hit at least one unit.
                                if (returnObjects != null && returnObjects.Count > 0)
                                    ShakeCamera(true);
                            }
                            break;
                    }
                }

                break;
        }

        if (isMessage)
            return true;

        return base.OnMessage(senderObj, evt);
    }

    /// <summary>
    /// Fades out the stone effect using the renderers in _DefaultRenderers. The fade time is half
    /// of what is left of the current clip; for example, length 2.0 and time 1.2 give (2.0 - 1.2) *
    /// 0.5 = 0.4 s. Needs _stoneEffect, so it must run after Enter.
    /// </summary>
    protected void StartDisappearStone()
    {
        System.Collections.Generic.List<Renderer> renderers = new System.Collections.Generic.List<Renderer>();

        if (_DefaultRenderers != null)
        {
            float destroyDelta = (_owner._AnimationController._CurClip.length - _owner._AnimationController._CurClip.time) * 0.5f;
            _stoneDestroy = _stoneEffect.gameObject.AddComponent<ActorDestroy>();
            _stoneDestroy.SetDestroy(false);
            System.Collections.Generic.Dictionary<Renderer, Color>.Enumerator enu = _DefaultRenderers.GetEnumerator();

            while (enu.MoveNext())
            {
                renderers.Add(enu.Current.Key);
            }

            _stoneDestroy.ActorInit(_owner, destroyDelta, renderers);
        }
    }
}

/// <summary>
/// Adds nothing to the base end state.
/// </summary>
public class PetPurpleWormEndState : PetEndState
{
    public PetPurpleWormEndState(PetBase owner) 
        : base(owner)
    {
    }
}
