using System.Collections;

/// <summary>
/// One mail of the mailbox: its text (a text code and the values put into it), what is attached
/// (the kind, an item code, the amount) and the time left to take it.
/// </summary>
public class PostInfo
{
	/// <summary>
	/// What a mail carries (post_gift_type). None and Custom carry nothing to take.
	/// </summary>
	public enum KindType
	{
		None,
		Custom,
		Gold,
		FreeCash_Gem,
		HeroCoin,
		GuildCoin,
		FreeStammina,
		FairyPowder,
		LuxuryFairyPowder,
		SyncPVP_Coin,
		AsyncPVP_LeagueCoin,
		AsyncPVP_StealCoin,
		FriendCoin,
		DungeonSkip,
		Item_Equip,
		Item_Piece,
		Item_Material,
		Item_Consumable,
		Costume,
		Rune,
		Pet_Piece,
		EquipBox,
		PetBox,
		RuneBox,
	}

	public int			_PostSeq			{ get; private set; }
	public int			_UserSeq			{ get; private set; }
	public int			_CharacterSeq		{ get; private set; }
	public int			_Code				{ get; private set; }
	public int			_MentCode			{ get; private set; }
	public string[]		_MentReplaceValues	{ get; private set; }
	public KindType		_Type				{ get; private set; }
	public int			_ItemCode			{ get; private set; }
	public int			_Amount				{ get; private set; }
	public int			_LimitTime			{ get; private set; }

	public PostInfo(int postSeq, int userSeq, int characterSeq, int code, int mentCode, ArrayList mentValues, int giftType, int giftCode, int giftCount, int limitTime)
	{
		_PostSeq		= postSeq;
		_UserSeq		= userSeq;
		_CharacterSeq	= characterSeq;
		_Code			= code;
		_MentCode		= mentCode;
		_Type			= (KindType)giftType;
		_ItemCode		= giftCode;
		_Amount			= giftCount;
		_LimitTime		= limitTime;

		_MentReplaceValues = new string[mentValues != null ? mentValues.Count : 0];
		for (int i = 0; i < _MentReplaceValues.Length; i++)
			_MentReplaceValues[i] = System.Convert.ToString(mentValues[i]);
	}
}
