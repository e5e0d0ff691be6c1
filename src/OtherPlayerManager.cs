/*
 * Singleton holding the last stored nickname-search result (user, character and class identifiers
 * plus nickname) and a reference to another Player, each replaced whole by its setter.
 */
using UnityEngine;

public class OtherPlayerManager : SingletonBase<OtherPlayerManager> {

    public struct SearchNickInfo
    {
        public int _userSeq;
        public int _charSeq;
        public int _classCode;
        public string _nickName;
        public SearchNickInfo(int userSeq, int charSeq, int classCode, string nickName)
        {
            _userSeq = userSeq;
            _charSeq = charSeq;
            _classCode = classCode;
            _nickName = nickName;
        }
    }
    public SearchNickInfo _SearchNickInfo { get; private set; }
    public void SetSearchNickInfo(SearchNickInfo searchNickInfo) { _SearchNickInfo = searchNickInfo;}

	public Player _OtherPlayer { get; private set; }
    public void SetOtherPlayer(Player _otherPlayer) { _OtherPlayer = _otherPlayer;}
}
