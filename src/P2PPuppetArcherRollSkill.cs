/*
 * Starts the archer's roll on a networked puppet. It picks the forward or back clip, clears
 * effects, spends the skill's MP, stops movement and plays the clip. Invincibility is stored in
 * _invTime for the listed scene types and applied directly everywhere else.
 */
using UnityEngine;

public class P2PPuppetArcherRollSkill : ArcherRollSkill, IRollSkill
{

    public P2PPuppetArcherRollSkill() : base() 
    { 
 
    }

    public override void Enter()
    {
        if (_isFowardRoll)
            _AnimationFileName = _fowardAniName;
        else
            _AnimationFileName = _backAniName;

        CleanEffect();
        _ownerRoot.AddMp(-_NeedMp, true);

        _ownerRoot._MoveController.Stop();

        float speed = _ArcherRoot._AtkSpeed;
        // Slow animation halves the speed, e.g. attack speed 1.2 plays at 0.6.
        if (_ArcherRoot._bSlowAnimation)
            speed *= 0.5f;

        _ownerRoot._AnimationController.Play(_AnimationFileName, speed, WrapMode.Once, false);

        float invincibleArgs = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        // Attack speed above 1 shortens invincibility, e.g. 1.0 at speed 1.25 gives 0.8; speeds of
        // 1 or less leave it unchanged.
        if (0 < invincibleArgs)
        {
            float atkSpeedRatio = _ArcherRoot._AtkSpeed;
            if (1f < atkSpeedRatio)
                invincibleArgs = invincibleArgs / atkSpeedRatio;
        }

        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.PvpField:
            case SceneType.ModeInfinity:
            case SceneType.ModeBossRelay:
                _invTime = invincibleArgs;
                break;
            default:
                _ArcherRoot.SetInvincible(invincibleArgs);
                break;
        }        
    }
}
