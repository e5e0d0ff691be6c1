using UnityEngine;

// m16-9-2. (P2P 상대방에서 사용하는 스킬, 실제 Actor 동기화 처리가 돌지 않으므로 기본 스킬 클래스를 상속 받아서 구현)
public class P2PPuppetDecayArrow : DecayArrow
{
    #region initialize

    public P2PPuppetDecayArrow()
    {
    }

    #endregion
}
