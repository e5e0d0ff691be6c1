using UnityEngine;
using System;

public class ServerInfo
{
	// server_general 내용	
	public uint    server_id;         // 서버 id			
	public uint    source_server_id;  // 기존 서버가 통합됐을 경우 통합 이전의 아이디
	public ushort  server_state;      // 서버상태(0없음 1정상 2점검중)
	public ushort  user_num_state;    // 서버유저수상태(0없음 1한산 2.4보통 5.8혼잡)
	public ushort  is_new_server;     // 신규서버여부(0 : 신규 아님, 1 : 신규)
	public ushort  is_recommend;      // 추천서버여부(1:추천)
	public string  display_name;      // 서버명 Ascii
	public ushort  priority_value;    // 우선순위 높은 값 우선노출
	public ushort  used_net_type;     // 사용하는 네트워크여부(0best 1ipv4 2 ions)
	public string  source_display_name;// 서버이동전서버명(ion or best single)
	// server_address 
	public string ip;
	public uint port;
	
	public int		_serverConfigIdx;
	public int 		_serverState;
	public bool		_recommend;
	public DateTime	_regDate;
	
	public ServerInfo()
	{
	}
	
	public ServerInfo(int serverConfigIdx, int serverState, bool recommend, DateTime regDate)
	{ 	
		_serverConfigIdx 	= serverConfigIdx;
		_serverState 		= serverState;
		_recommend 			= recommend;
		_regDate 			= regDate;
	}

	public int GetServerNameCode()
	{
		// 현재는 번이 없으므로 그냥 바로 계산해서 넘겨줌.
		int _serverIdbase = 920104000; // 920104000 번부터 서버이름 index mapping되어 있다.
		// The name code is the config index offset from 920104000, so index 3 gives name code
		// 920104003.
		int _serverCode  = (int)_serverConfigIdx + _serverIdbase;
		return _serverCode;
	}

	public int GetServerStateCode()
	{
		// _serverState is used directly as an index, so it must be within the range of
		// ServerStateTextCode.
		return SingletonBase<ServerListManager>.Instance.ServerStateTextCode[_serverState];
	}
	
	public Color32 GetServerStateColor()
	{
		// Uses the same _serverState index as the text code, into ServerStateColor.
		return SingletonBase<ServerListManager>.Instance.ServerStateColor[_serverState];
	}
}
