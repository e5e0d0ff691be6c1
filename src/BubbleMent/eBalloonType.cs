using UnityEngine;
using Shared;
using Shared.Packet;

namespace BubbleMent
{
	public enum eBalloonType
	{
		NORMAL = 0,			//일반 대사 말풍선, 대사가 짧거나 긴 경우 말풍선 이미지의 LeftTop에 그림자 경계선
		BOSS,				//보스 대사 말풍선
		NPC,				//NPC 대사 말풍선
		/// <summary>
		/// MAX counts the three balloon kinds and can size arrays by type.
		/// </summary>
		MAX,
		/// <summary>
		/// No kind yet: what a speech bubble holds before its first ment.
		/// </summary>
		End = MAX,
	}
}
