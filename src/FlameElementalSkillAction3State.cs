/*
 * Runs a forward dash for the third skill. StartSkillAnimation resets the dash, sets its length
 * limit from the data table and shows effect "3". TargetDelayAfterAction turns toward the target,
 * and the EndAni animation event starts the dash and shortens the limit to the target distance.
 * Update moves the monster until the limit is reached, and an Attack event stops it early.
 */
using OBTARIX;
using UnityEngine;

public class FlameElementalSkillAction3State : MonsterSkillStateBase
{
    protected bool _isLookAt;
    protected bool _isMove;
    protected float _maxLength;
    protected float _moveLength;
    protected Vector3 _prevPosition;
    protected SimpleEffect _effect;
    private Vector3 _targetPos = Vector3.zero;

    public FlameElementalSkillAction3State(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override string GetSkillAnimationName()
    {
        return this._owner.GetSkillAnimationName(3);
    }

    public override void Leave()
    {
        // Stops the move controller and removes the effect, so neither outlives the state when it
        // is left mid-dash.
        base.Leave();
        this._owner._MoveController.Stop();
        if (this._effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._effect.GetHashCode(), 0f);
            this._effect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool handled = false;
        if (evt._commonEventType == CommonEventType.AnimationEvent)
        {
            AnimationEvent animationEvent = evt as AnimationEvent;
            switch (animationEvent._AniEventType)
            {
                case AnimationEventType.Attack:
                    this._isMove = false;
                    break;

                case AnimationEventType.EndAni:
                {
                    this._isLookAt = false;
                    this._isMove = true;
                    this._prevPosition = this._owner.transform.position;
                    if (this._owner._TargetObject != null)
                    {
                        float targetDistance = Vector3.Distance(this._owner.transform.position, this._targetPos);
                        // Shortens the dash but never lengthens it: with a limit of 3 and the
                        // stored target 2 away, the dash stops after 2.
                        if (targetDistance < this._maxLength)
                        {
                            this._maxLength = targetDistance;
                        }
                    }
                    handled = true;
                    break;
                }
            }
        }
        return (handled || base.OnMessage(senderObj, evt));
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        this._isMove = false;
        this._moveLength = 0f;
        int skillCode = (int) OBTARIX.DataTable.Instance.GetData(this._owner._ObjectCode, "monster_skill3_code");
        // The proj_lifevalue column is scaled by 0.01, so 300 gives a 3-unit dash, and 0 or less
        // falls back to about 0.1.
        this._maxLength = ((float) OBTARIX.DataTable.Instance.GetData(skillCode, "proj_lifevalue")) * 0.01f;
        if (this._maxLength <= 0f)
        {
            this._maxLength = 0.099999994f;
        }
        this._effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("3"), "AssetBundleCacheAutoDelete", this._owner.transform, null);
    }

    public override void TargetDelayAfterAction()
    {
        // The target's position is stored for the distance limit applied at EndAni, which is
        // skipped without a target.
        if (this._owner._TargetObject != null)
        {
            this._targetPos = this._owner._TargetObject.transform.position;
            this._owner.transform.LookAt(this._owner._TargetObject.transform);
        }
        base.TargetDelayAfterAction();
    }

    public override void Update()
    {
        base.Update();
        if (this._isMove)
        {
            // Moves along the current facing at 5 units per second (500 × 0.01), so a 3-unit limit
            // lasts about 0.6 s. The last frame can carry the total slightly past the limit.
            Vector3 motion = ((this._owner.transform.forward * 500f) * 0.01f) * Time.deltaTime;
            this._owner._MoveController.Move(motion);
            this._moveLength += Vector3.Distance(motion, Vector3.zero);
            if (this._moveLength >= this._maxLength)
            {
                this._isMove = false;
            }
        }
    }
}
