using UnityEngine;

/// <summary>
/// 몬스터 Harpy의 추적 위치까지 이동 상태
/// </summary>
public class ObdeniaHarpyChaseState : ObdeniaMonsterChaseState
{
    /// <summary>
    /// This adds no behaviour beyond the networked monster chase.
    /// </summary>
    public ObdeniaHarpyChaseState(MonsterRootBase owner)
        : base(owner)
	{

	}
}
