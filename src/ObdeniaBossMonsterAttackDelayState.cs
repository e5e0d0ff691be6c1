/*
 * Makes the boss turn in place to face its target until the attack delay runs out, instead of
 * walking toward it. The constructor selects the Custom branch. The base Enter therefore calls the
 * empty EnterCustom, and the base Update calls UpdateCustom here every frame and handles the state
 * change once it returns true.
 */
using UnityEngine;

public class ObdeniaBossMonsterAttackDelayState : ObdeniaMonsterAttackDelayState
{
    public ObdeniaBossMonsterAttackDelayState(MonsterRootBase owner)
        : base(owner)
    {
        _stateType = StateType.Custom;
    }

    protected override bool UpdateCustom()
    {
        bool isCompleteState = false;

        // The state completes only when the delay drops strictly below zero, whereas the base
        // DelayTime branch already finishes at zero.
        if (_owner._AttackDelayTime < 0.0f) isCompleteState = true;

        if (!isCompleteState && _owner._TargetObject != null)
        {
            Vector3 targetDirection = _owner._TargetObject.transform.position - _owner.transform.position;
            // Flattening the vector to the ground plane keeps height differences out of the turn
            // angle.
            targetDirection.y = 0.0f;

            Vector3 targetCrossProduct = Vector3.Cross(targetDirection.normalized, _owner.transform.forward);
            float targetAngle = Vector3.Angle(targetDirection, _owner.transform.forward);

            if (targetAngle > 10.0f)
            {
                float rotateSpeed = 100.0f;

                // Example: with forward at (0,0,1) and the target to the right at (1,0,0), the
                // cross product is (0,-1,0), so a negative y means the target is on the right.
                if (targetCrossProduct.y < 0.0f)
                {
                    // 우회전
                    string bossFullClipName = _owner._AnimationController.GetClipFullName(Constants.ActorCommonAniName.turnright_001.FastToString());

                    // Comparing full clip names keeps the turn clip from being restarted every
                    // frame while it is already playing.
                    if (_owner._AnimationController._CurrentClipName != bossFullClipName)
                    {
                        _owner._AnimationController.Play(Constants.ActorCommonAniName.turnright_001.FastToString());
                    }
                }
                else
                {
                    // 좌회전
                    string bossFullClipName = _owner._AnimationController.GetClipFullName(Constants.ActorCommonAniName.turnleft_001.FastToString());

                    if (_owner._AnimationController._CurrentClipName != bossFullClipName)
                    {
                        _owner._AnimationController.Play(Constants.ActorCommonAniName.turnleft_001.FastToString());
                    }
                }

                _owner._MoveController.RotateToTargetObject(_owner._TargetObject, rotateSpeed, -1.0f);
            }
            else
            {
                // Within 10 degrees the boss stops turning and settles into idle, and it stays
                // there until the delay expires.
                _owner._MoveController.Stop();

                string bossFullClipName = _owner._AnimationController.GetClipFullName(Constants.ActorCommonAniName.idle_001.ToString());

                if (_owner._AnimationController._CurrentClipName != bossFullClipName)
                {
                    _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString());
                }
            }
        }

        return isCompleteState;
    }
}
