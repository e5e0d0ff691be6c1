/// <summary>
/// Victory pose of the user's player: the same pose the auto-battle player takes.
/// </summary>
public class UserPlayerWinposeState : AutoBattlePlayerWinposeState
{
	public UserPlayerWinposeState(Player owner) : base(owner)
	{
	}
}
