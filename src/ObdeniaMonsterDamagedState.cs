/*
 * Plays a hit reaction and returns the monster to decision making once the clip ends.
 * GetAniClipName picks the clip from the damage event stored in the owner's _TempEvent, and
 * subclasses override it to use their own clip. Enter falls back to the plain damage clip when the
 * chosen clip has no play time.
 */
using UnityEngine;

public class ObdeniaMonsterDamagedState : ObdeniaBaseMonsterState
{
    public ObdeniaMonsterDamagedState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Stop();

        // A play time of zero or less is treated as a missing clip, so the generic damage clip
        // plays instead.
        if (_owner._AnimationController.GetClipPlayTime(GetAniClipName()) > 0.0f)
        {
            _owner._AnimationController.Play(GetAniClipName(), UnityEngine.WrapMode.Once);
        }
        else
        {
            _owner._AnimationController.Play(Constants.ActorCommonAniName.damage_001.FastToString(), UnityEngine.WrapMode.Once);
        }
    }

    /// <summary>
    /// This method is virtual, so the knockback state can replace the clip that Enter plays.
    /// </summary>
    public virtual string GetAniClipName()
    {
        string aniClipName = Constants.ActorCommonAniName.damage_001.FastToString();

        if (_owner._TempEvent != null)
        {
            DamageEvent damageEvent = _owner._TempEvent as DamageEvent;

            if (damageEvent != null)
            {
                switch (damageEvent._Direction)
                {
                    case ProgressDirection.LeftToRight:
                        aniClipName = Constants.ActorCommonAniName.damage_right_001.FastToString();
                        break;

                    case ProgressDirection.RightToLeft:
                        aniClipName = Constants.ActorCommonAniName.damage_left_001.FastToString();
                        break;

                    default:
                        // Both positions are set to height zero, so only the horizontal direction
                        // from the owner toward the attacker is measured.
                        Vector3 srcPosition = new Vector3(damageEvent._Owner.transform.position.x, 0.0f, damageEvent._Owner.transform.position.z);
                        Vector3 dstPosition = new Vector3(_owner.transform.position.x, 0.0f, _owner.transform.position.z);

                        Vector3 dstDirection = (srcPosition - dstPosition).normalized;

                        float angle = GameUtil.ContAngle(_owner.transform.forward, dstDirection);

                        // An angle in [0,180) selects the right-hit clip and an angle in [180,360]
                        // selects the left-hit clip; any other value keeps the generic damage
                        // clip.
                        if (angle >= 0.0f && angle < 180.0f)
                        {
                            aniClipName = Constants.ActorCommonAniName.damage_right_001.FastToString();

                        }
                        else if (angle >= 180.0f && angle <= 360)
                        {
                            aniClipName = Constants.ActorCommonAniName.damage_left_001.FastToString();
                        }

                        break;
                }
            }
        }

        return aniClipName;
    }

    /// <summary>
    /// The state ends when the hit clip stops playing, going to the next-action decision, or to
    /// order-ready when the owner is playing by order.
    /// </summary>
    public override void Update()
    {
        // 애니메이션이 끝났다면..
        if (!_owner._AnimationController._IsPlaying)
        {
            // 명령 처리를 설정하지 않았다면..
            if (!_owner.IsPlayingByOrder())
            {
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
            }
        }
    }

    /// <summary>
    /// Leave is empty, so leaving this state does not run the base Leave, and derived states that
    /// call base.Leave land here.
    /// </summary>
    public override void Leave()
    {

    }
}
