using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 넉백 State
/// </summary>
public class MagmaElementalKnockBackState : MonsterKnockBackState 
{
	/// <summary>
	/// Uses the shared knockback behaviour unchanged.
	/// </summary>
	public MagmaElementalKnockBackState(MonsterRootBase owner) : base (owner)
	{
	}
}
