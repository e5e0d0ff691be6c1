using UnityEngine;
using ClientCommon;

/// <summary>
/// Handles PlaySound animation events itself; every other event goes to the monster global state.
/// </summary>
public class BlackOrcJavelinerGlobalState : MonsterGlobalState
{
    public BlackOrcJavelinerGlobalState(MonsterRootBase owner) : base(owner) { }
    
    #region [Monster State member]
    /// <summary>
    /// : 구조문의 값에 해당하는 메시지(이벤트)를 받을때 호출<br/>
    /// : 상태가 변하는 Controller State중에서 상태값을 강제로 바꿔야 할 경우 호출(Event의 Value값과 Controller의 상태값과 비교 후)<br/>
    /// : MonsterRootBase/IMessageEventHandler<br/>
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool commonResult = false;

        switch (evt._commonEventType)
        {
            // 애니메이션 이벤트 처리
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animationEvent = evt as AnimationEvent;
                    switch (animationEvent._AniEventType)
                    {
                        case AnimationEventType.PlaySound:
                            _owner._ObjectAudioController.PlaySound(animationEvent);
                            commonResult = true;
                            break;
                    }
                }
                break;
        }

        // A handled event stops here so the base does not handle it a second time.
        if (commonResult)
            return true;

        return base.OnMessage(senderObj, evt);
    }
    #endregion
}
