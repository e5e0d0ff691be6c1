/*
 * Implements a forward dash strike that can be recast once as a follow-up before its cooldown
 * begins. A first cast spends MP and arms the combo; Leave then opens a two-second window. A
 * recast inside that window uses up the allowance and starts the cooldown, and ManualUpdate starts
 * the cooldown instead if the window lapses. During the dash, the Attack animation event hits
 * along the line from the recorded start position, and EndAni moves the owner to a navmesh-probed
 * point ahead. For heroes, EndAni also freezes the camera offset, which Update then eases back to
 * the follow offset through SlowTraceActor. Leave restores the original camera offset and removes
 * the dash effect.
 */
using Constants;
using System.Collections.Generic;
using UnityEngine;

public class LineDrive : KnightSkillBase
{
    /// <summary>
    /// Seconds left to recast as a follow-up. Leave sets it to _ableComboTime, ManualUpdate counts
    /// it down, and entering the follow-up clears it.
    /// </summary>
    protected float _remainAbleComboTime;

    protected float _ableComboTime = 2.0f;

    /// <summary>
    /// True from a paid first cast until the follow-up is entered or the window expires. While it
    /// is true, IsUseAble skips the MP check.
    /// </summary>
    protected bool _isComboCheck;
    protected SimpleEffect _lineDriveEffect;

    /// <summary>
    /// Owner position at Enter. The Attack event uses it to measure how far the dash has travelled,
    /// and Leave clears it.
    /// </summary>
    protected Vector3? _startPos;
    protected float _startTime;
    protected float _totalAnimationTime;
    /// <summary>
    /// Camera follow offset captured on the first Enter only and restored on every Leave.
    /// </summary>
    protected Vector3? _oriOffset;
    /// <summary>
    /// Camera offset being eased by SlowTraceActor; null means no easing is running.
    /// </summary>
    protected Vector3? _tempOffset;
    protected Vector3? _dir;
    protected float _totalDuration;
    protected float _curDuration;
    protected float _distance;

    /// <summary>
    /// Farthest forward distance that GetWarpPos probes. Enter overwrites it with the reach of the
    /// damage buffs.
    /// </summary>
    protected float _maxMoveLength = 0.07f;

    #region 공격가능회수 관련.
    /// <summary>
    /// Follow-up casts allowed per paid cast. With 1, a single recast ends the combo.
    /// </summary>
    protected int _totalComboAllowCount = 1;
    protected int _curComboAllowCount;
    #endregion

    public LineDrive()
    {
        _AnimationFileName = "skill04_001";
        _curComboAllowCount = 0;
    }

    /// <summary>
    /// Probes forward from the owner in 0.01 steps up to _maxMoveLength, checking for a navmesh
    /// path from the current position to each point. The loop stops at the first point with no path
    /// and returns that point. If every point has a path, the last point probed is returned. A
    /// reach of 5 means about 500 path queries.
    /// </summary>
    protected Vector3 GetWarpPos()
    {
        NavMeshPath path = new NavMeshPath();
        float deltaDist = 0f;
        float deltaOneTime = 0.01f;
        Vector3 pos = _owner.transform.position;
        while (deltaDist <= _maxMoveLength)
        {
            pos = _ownerRoot.transform.position + (_ownerRoot.transform.forward * deltaDist);
            if (!NavMesh.CalculatePath(_ownerRoot.transform.position, pos, _ownerRoot._NavAgentController.walkableMask, path))
            {
                break;
            }

            deltaDist += deltaOneTime;
        }

        return pos;
    }

    public override void PrepareAssets()
    {
        // Levels 1 to 4 each add one level-specific asset and any other level adds none. The
        // shared asset below is added for every level.
        switch (_effectLevel)
        {
            case 1:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565506); 
                break;
            case 2:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565604); 
                break;
            case 3:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565704); 
                break;
            case 4:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565717); 
                break;
		}

        OBTARIX.Assets.Instance.AddSharingCombatAsset(453920);
    }

    public override bool IsUseAble()
    {
        bool bRet = true;
        if (_RemainCoolTime > 0.0f)
        {
            bRet = false;
        }

        // Cooldown always blocks the cast. During combo check the follow-up is usable regardless
        // of MP; otherwise the MP cost is compared with current MP converted to an integer.
        if ((!_isComboCheck) && (_NeedMp > System.Convert.ToInt32(_ownerRoot._CurrentMp)))
        {
            bRet = false;
        }
        return bRet;
    }

    public override void PreLoadEffects()
    {
        SimpleEffect sEffect = null;

        // The level-specific dash effect is created and deleted with zero delay, so its asset is
        // loaded before the first cast.
        sEffect = EffectManager.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("linedrive" + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.gameObject.transform);
        if (sEffect != null) EffectManager.Instance.DeleteEffect(sEffect.GetHashCode(), 0.0f);
    }

    public override void Enter()
    {
        // The critical check runs only on a fresh cast. On a follow-up the count is still 1 at
        // this point.
        if (_curComboAllowCount == 0)
        {
            // 스킬 크리티컬 체크
            GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);
        }

        #region 무적 보정
        float fInvTime = (float)OBTARIX.DataTable.Instance.GetData(_MyCode, "unbeatable");
        if (fInvTime > 0.0f)
        {
            float fAtkSpeed = _ownerRoot._AtkSpeed;
            if (fAtkSpeed > 1f) fInvTime /= fAtkSpeed;
            _ownerRoot.SetInvincible(fInvTime);
        }
        #endregion

        // Lowers the nav agent's avoidance priority to 35 for the dash, after saving the agent's
        // current value.
        _DefaultAvoidancePriority = 35;
        _orgAvoidancePriority = _ownerRoot._NavAgentController._Agent.avoidancePriority;
        _ownerRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        _startPos = _ownerRoot.transform.position;
        if (_ownerRoot.IsHero())
        {
            SetHighLightEffect(false);

            #region _ComboTime은 BaseSkill로 이관
            // Follow-up branch. With one recast allowed, the count drops from 1 to 0, which starts
            // the cooldown and ends combo check. The window is closed, and Leave reopens it only
            // if a count remains.
            if (_remainAbleComboTime > 0.0f)
            {
                _curComboAllowCount--;
                if (_curComboAllowCount == 0)
                {
                    SetCoolTime();
                    _isComboCheck = false;
                }
                _remainAbleComboTime = 0.0f;
            }
            else
            {
				// Fresh-cast branch: MP is spent unless the field play manager waives it, and the
				// recast allowance is refilled.
				if(!FieldPlayManager.Instance._IsNonNeedMp)
                {
					AddMp(-_NeedMp);
				}
                _isComboCheck = true;
                _curComboAllowCount = _totalComboAllowCount;
            }
            #endregion

            CleanEffect();

            // Clip length scaled by attack speed: a 1.2 s clip at speed 1.5 lasts 0.8 s.
            float fTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1f / _ownerRoot._AtkSpeed);
            StartInputCheckForNextState(fTime - _skillInputAllowTime, fTime);       // 스킬 입력에 따른 다음 스테이트 쿠다 체크.

            _ownerRoot.MoveInputProcess(null);
            _ownerRoot._MoveController.Stop();
            _ownerRoot._AnimationController.Play(_AnimationFileName, _ownerRoot._AtkSpeed, WrapMode.Once, false);
        }
        else
        {
            // Non-hero owners use the base entry and skip MP, combo tracking and the input check.
            base.Enter();
        }

        if (_oriOffset == null)
        {
            // Captured once, so repeated casts keep restoring the original offset rather than one
            // shifted by an earlier easing.
            _oriOffset = CameraManager.Instance._mainCamera._FollowOffset;
        }

        int nMax = _BuffEvents.Count;
        for (int i = 0; i < nMax; ++i)
        {
            // If several damage buffs exist, the last one in the list sets the probe distance for
            // GetWarpPos.
            if (Buff.IsDamageBuff(_BuffEvents[i]._BuffCode))
                _maxMoveLength = _BuffEvents[i]._BuffReach;
        }
        _startTime = Time.time;
        // Both branches give the clip length divided by attack speed; for hero owners the clip was
        // just started above. EndAni uses this value to size the camera easing.
        if (_ownerRoot._AtkSpeed == 1f)
        {
            _totalAnimationTime = _ownerRoot._AnimationController._AniComponent[_ownerRoot._AnimationController._CurrentClipName].length;
        }
        else
        {
            _totalAnimationTime = _ownerRoot._AnimationController._AniComponent[_ownerRoot._AnimationController._CurrentClipName].length / _ownerRoot._AtkSpeed;
        }
    }

    public override void ManualUpdate()
    {
        //	히어로이고	콤보체크이고	
        //	쿠다가 사용가능하고	콤보제한이 없고 콤보제한시간이 남아있다면
        if (_isComboCheck && _ownerRoot.IsHero() && _remainAbleComboTime > 0.0f)
        {
            //	콤보제한 시간을 차감하고
            _remainAbleComboTime -= Time.deltaTime;
            //	만약 다차감되었다면
            if (_remainAbleComboTime <= 0.0f)
            {
                // Expiry zeroes the allowance, so the next Enter is treated as a fresh cast with
                // MP cost and a critical check.
                _remainAbleComboTime = 0.0f;

                _isComboCheck = false;
                SetCoolTime();

                SetHighLightEffect(false);
                _curComboAllowCount = 0;
            }
        }
    }

    public override void Leave()
    {
        base.Leave();
        if (_lineDriveEffect != null)
        {
            // The dash effect is deleted after a 1 s delay rather than at once.
            EffectManager.Instance.DeleteEffect(_lineDriveEffect.GetHashCode(), 1.0f);
            _lineDriveEffect = null;
        }

        _startPos = null;

        if (_oriOffset != null)
        {
            // Restores the camera. Clearing _tempOffset next stops any unfinished easing.
            CameraManager.Instance._mainCamera.SetOffset(_oriOffset.Value);
        }
        _tempOffset = null;
        // Opens the follow-up window only while a recast remains, that is, after a paid first
        // cast. After the follow-up the count is 0, so no window opens.
        if (_ownerRoot.IsHero() && _curComboAllowCount > 0)
        {
            _remainAbleComboTime = _ableComboTime;
            SetHighLightEffect(true);
        }
    }

    public override void Update()
    {
        base.Update();
        // Easing runs only for heroes, and only while an offset set by EndAni is pending.
        if (_tempOffset != null && _ownerRoot.IsHero())
        {
            SlowTraceActor();
        }
    }

    /// <summary>
    /// Moves the camera offset from _tempOffset toward _tempOffset + _dir * _distance with a sine
    /// ease-out over _totalDuration. At half the duration, sin(pi/4) ≈ 0.71 of the distance is
    /// covered. Once progress clamps to 1 the full distance is reached, and the trace ends when
    /// less than 0.001 remains.
    /// </summary>
    protected void SlowTraceActor()
    {
        _curDuration += Time.deltaTime;
        if (_curDuration > _totalDuration)
        {
            _curDuration = _totalDuration;
        }
        float curVelocity = _distance * Mathf.Sin((Mathf.PI / 2.0f) * (_curDuration / _totalDuration));
        Vector3 pos = _tempOffset.Value + (_dir.Value * curVelocity);
        CameraManager.Instance._mainCamera.SetOffset(pos);
        if (_distance - curVelocity < 0.001f)
        {
            _tempOffset = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool ret = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // Buffs are cloned so that the reach and target position edits
                                // below leave _BuffEvents unchanged.
                                List<BuffEvent> buffEventDatas = GameUtil.CloneBuffList(_BuffEvents);
                                SetDamageValue(buffEventDatas);

                                float fReach = 0.0f;
                                if (_startPos != null)
                                {
                                    // Reach is the distance covered since Enter. If the owner has
                                    // travelled 3 units, the buffs reach 3 units from a point 3
                                    // units back along its facing, so hits cover the dash line. If
                                    // no start position is known, the reach is 0.
                                    fReach = Vector3.Distance(_startPos.Value, _ownerRoot.transform.position);
                                }
                                Vector3 vStartPos = _ownerRoot.transform.position - (_ownerRoot.transform.forward * fReach);
                                foreach (BuffEvent item in buffEventDatas)
                                {
                                    item._BuffReach = fReach;
                                    item._TargetPos = vStartPos;
                                }
                                //	타겟 찾기
                                List<ObjectBase> listTartgets = null;
                                // In PvP only heroes distribute the damage. Other owners get no
                                // targets and no hitting feedback.
                                if (GameInfo.Instance._FieldPlayType == FieldPlayType.PVP)
                                {
                                    listTartgets = _ownerRoot.IsHero() ? ObjectManager.Instance.AutoDistributionBuffs(buffEventDatas) : null;
                                }
                                else
                                {
                                    listTartgets = ObjectManager.Instance.AutoDistributionBuffs(buffEventDatas);
                                }
                                if (listTartgets != null && listTartgets.Count > 0) PlayHittingSense(true);
                                ret = true;
                                break;
                            }
                        case AnimationEventType.EndAni:
                            {
                                // The warp target is computed when the clip ends.
                                Vector3 startPos = GetWarpPos();
                                if (_ownerRoot.IsHero())
                                {
                                    // With _tempOffset = camera − P and the travel set to (P +
                                    // follow) − camera, the easing endpoint works out to exactly
                                    // the follow offset. Setting _tempOffset now keeps the camera
                                    // in place while the owner moves to P.
                                    _dir = ((startPos + CameraManager.Instance._mainCamera._FollowOffset) - CameraManager.Instance._mainCamera.transform.position).normalized;
                                    _distance = Vector3.Distance(startPos + CameraManager.Instance._mainCamera._FollowOffset, CameraManager.Instance._mainCamera.transform.position);
                                    _tempOffset = CameraManager.Instance._mainCamera.transform.position - startPos;
                                    CameraManager.Instance._mainCamera.SetOffset(_tempOffset.Value);
                                    // The easing lasts for whatever remains of the scaled clip
                                    // time, measured from Enter.
                                    _totalDuration = _totalAnimationTime - (Time.time - _startTime);
                                    _curDuration = 0.0f;
                                }
                                // The move is given as the delta from the current position to the
                                // warp target.
                                _ownerRoot._NavAgentController.Move(startPos - _ownerRoot.transform.position);

                                if (_lineDriveEffect)
                                {
                                    // The dash effect is detached so it stays in the world instead
                                    // of following the owner's move.
                                    _lineDriveEffect.SetParent(EffectManager.Instance.gameObject.transform);
                                }
                            }
                            break;
                        case AnimationEventType.SpawnEffect:
                            switch (aniEvent._KeyName.ToLower())
                            {
                                case "linedrive":
                                    UpdateTargetObject();
                                    // The effect key is the lowercased event name plus the effect
                                    // level, for example linedrive2 at level 2.
                                    _lineDriveEffect = EffectManager.Instance.CreateEffect(_ownerRoot.GetEffectPathKey(aniEvent._KeyName.ToLower() + _effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform);
                                    _lineDriveEffect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
                                    ret = true;
                                    break;
                            }
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        // Any event not handled here falls back to the base skill.
        if (!ret) { ret = base.OnMessage(senderObj, evt); }
        return ret;
    }
}
