/*
 * Hellhound global state that catches PlaySound animation events, plays them through the owner's
 * audio controller and reports them handled; every other event goes to MonsterGlobalState.
 */
using UnityEngine;

/// <summary>
/// 몬스터 Hellhound의 글로벌 상태
/// </summary>
public class HellhoundGlobalState : MonsterGlobalState
{
    public HellhoundGlobalState(MonsterRootBase owner)
        : base(owner)
    {

    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isFinish = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;
                switch (aniEvt._AniEventType)
                {
                    case AnimationEventType.PlaySound:
                       _owner._ObjectAudioController.PlaySound(aniEvt);
                       // Returning true keeps the base OnMessage from also receiving this sound
                       // event.
                       isFinish = true;
                       break;		
                }
                break;
        }

        //끝남 판정이면 리턴
        if (isFinish)
            return true;

        //상속 호출규칙에 따른 부모 함수 호출
        return base.OnMessage(senderObj, evt);
    }
}
