/*
 * Runs the totem trap's attack. Entering plays a one-shot animation. Animation events sent to
 * OnMessage spawn a start particle and then fire a projectile from the "socket" child, and when
 * the clip stops Update hands control to CommonAttackDelay. The skill's buff list and the socket
 * transform are looked up once and kept on the state instance. SetActionValue may be called before
 * Enter to resume partway through the clip, and Leave clears that value so the next entry starts
 * from the beginning.
 */
using static OBTARIX.Audio;
using UnityEngine;
using OBTARIX;

public class TotemTrapAttackState : TotemTrapBaseState
{
    protected Transform _socket = null;


    /// <summary>
    /// Buffs of the owner's trap_skill1_code, loaded on the first Enter and passed into every
    /// projectile's info after that.
    /// </summary>
    protected System.Collections.Generic.List<BuffEvent> _buffEvents = null;
    /// <summary>
    /// Seconds of the attack clip left to play when resuming; zero means play from the start.
    /// </summary>
    protected float _remainTime = 0f;

    public TotemTrapAttackState(ObjectBase owner) : base(owner)
    {

    }

    /// <summary>
    /// Only a float first argument is taken; anything else leaves _remainTime unchanged.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
        {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter()
    {
        if (_buffEvents == null)
        {
            _buffEvents = GameUtil.GetBuffs(
                (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"),
                _owner);
        }
        _owner._AnimationController.Play("ani", WrapMode.Once);

        // Seeks so that exactly _remainTime of the clip is left, e.g. a 2 s clip with 0.5 s
        // remaining starts at 1.5 s.
        if (_remainTime > 0f)
        {
            _owner._AnimationController.SetCureentClipTime(_owner._AnimationController._CurClip.length - _remainTime);
        }
    }

    public override void Update()
    {
        // The clip was started with WrapMode.Once, so it stops by itself and that ends the attack.
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.CommonAttackDelay);
        }
        
    }

    public override void Leave()
    {
        base.Leave();
        _remainTime = 0f;
        // A clip cut off mid-play has its time reset to 0 before Stop is called.
        if (_owner._AnimationController._IsPlaying)
        {
            _owner._AnimationController._CurClip.time = 0f;
        }
        _owner._AnimationController.Stop();
    }

    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool checkReturn = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aEvt = evt as AnimationEvent;
                    if (aEvt != null)
                    {
                        switch (aEvt._AniEventType)
                        {
                            case AnimationEventType.StartAni:
                                {
                                    // The start of the clip spawns a particle attached to the
                                    // owner's transform.
                                    SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
                                        563702, 
                                        "AssetBundleCacheAutoDelete",
                                        _owner.transform,
                                        null);
                                }
                                break;
                            case AnimationEventType.Attack:
                                {
                                    // The socket is searched for by name on the first attack and
                                    // reused on later ones.
                                    if (_socket == null)
                                    {
                                        _socket = GameUtil.FindTransformByName(_owner.transform, "socket");
                                    }

                                    Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _buffEvents);
                                    Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
                                        _owner._ProjEffectPathKey,
                                        "AssetBundleCacheAutoDelete",
                                        _socket.position,
                                        projInfo);


                                    // 소리
                                    if (0 < _owner._SoundPathKey)
                                    {
                                        SingletonGameObjectBase<SoundManager>.Instance.Play(_owner._SoundPathKey, 1f, false, MagnifyType.None);
                                    }

                                    // Turns the projectile to face along the move direction held
                                    // in its info.
                                    proj.transform.LookAt(proj.transform.position + projInfo._MoveDirection);

                                    GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(proj.gameObject, 1f, 0f, 4003);
                                    shadow.transform.localRotation = Quaternion.identity;
                                    Vector3 shadowPos = shadow.transform.localPosition;
                                    // Sets the shadow's local y to 0.9 times the owner-to-socket
                                    // height difference, e.g. a socket 0.5 above the owner gives
                                    // -0.45.
                                    shadowPos.y = (_owner.transform.position.y - _socket.position.y) * 0.9f;
                                    shadow.transform.localPosition = shadowPos;
                                }
                                break;
                        }
                    }

                    // Every AnimationEvent-type message is reported as handled here, including
                    // event types with no case and messages that fail the cast; only other event
                    // types fall through to the base state.
                    checkReturn = true;
                }
                break;
        }

        if (checkReturn)
        {
            return checkReturn;
        }

        return base.OnMessage(sender, evt);
    }
}
