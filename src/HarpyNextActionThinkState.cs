using UnityEngine;

/// <summary>
/// [Monster] 하피 - 다음행동
/// </summary>
public class HarpyNextActionThinkState : MonsterNextActionThinkState
{
	public HarpyNextActionThinkState(MonsterRootBase owner) : base(owner) { }
}
