/*
 * Index names for slots in fixed-position arrays that describe a character's act and model data,
 * plus stamp and communication kinds. In each index enum the end member equals the array length,
 * for example ActArrayIdx.end = 5.
 */
namespace Communication
{
	public enum ActArrayIdx
	{
		stamp = 0,
		characterSeq,
		positionData,
		lookData,
		state,
		end,
	}

	public enum StampType
	{
		Chat = 0,
		Act,
		End,
	}

	public enum CommunicationType
	{
		None = 0,
		Chat,
		Act,
		ChattingAndAct,
	}

	public enum ActModelInformArrayIdx
	{
		userSeq = 0,
		characterSeq,
		nick,
		classCode,
		level,
		vip,
		weaponForgeLevel,
		itemData,
		end,


	}

	public enum ActModelItemDataArrayIdx
	{
		body = 0,
		head,
		weapon,
		subweapon,
		end,

	}
}
