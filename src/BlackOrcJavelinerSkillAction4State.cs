/// <summary>
/// Javeliner skill 4 state. It plays the owner's clip for skill number 4, and when that animation
/// starts it creates the "4" effect on the owner's transform. On Leave it deletes the effect by its
/// hash code and clears the reference, so a later Leave finds null and skips the delete.
/// </summary>
public class BlackOrcJavelinerSkillAction4State : MonsterSkillStateBase {
    protected SimpleEffect _effect;

    public BlackOrcJavelinerSkillAction4State(MonsterRootBase owner): base(owner) {

    }

    public override string GetSkillAnimationName() {
        return _owner.GetSkillAnimationName(4);
    }

    public override void Enter() {
        base.Enter();
    }

    public override void StartSkillAnimation() {
        base.StartSkillAnimation();

        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("4"), "AssetBundleCacheAutoDelete", _owner.transform);
    }

    public override void Leave() {
        base.Leave();

        if (_effect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }
}
