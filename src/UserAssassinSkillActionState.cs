using UnityEngine;
using Define;

/// <summary>
/// Assassin skill action; behaviour comes entirely from the base player state.
/// </summary>
public class UserAssassinSkillActionState : UserPlayerSkillActionState
{
	public UserAssassinSkillActionState(Player owner) : base(owner) { }
}
