/// <summary>
/// Five friendship states numbered 0 to 4; None is the default zero.
/// </summary>
public enum FriendshipState
{
	None,
	WaitFriendship,
	RequestedFriendship,
	MyFriend,
	TodayDelFriend
}
