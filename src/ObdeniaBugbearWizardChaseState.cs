using UnityEngine; // <--- NGUI 용 유니티 엔진 선언
using Extensions;

/// <summary>
/// Network chase state for this monster; it adds nothing to the shared network chase behaviour.
/// </summary>
public class ObdeniaBugbearWizardChaseState : ObdeniaMonsterChaseState {
    public ObdeniaBugbearWizardChaseState(MonsterRootBase owner)
            : base(owner) {
    }
}
