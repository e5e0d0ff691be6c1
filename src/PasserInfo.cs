/// <summary>
/// Holds one character's sequence number together with its maximum and current friend counts, as
/// plain read-write values that PasserManager stores and hands back.
/// </summary>
public class PasserInfo
{
    #region 필드
    private int _characterSeq;
    private int _maxFriend;
    private int _curFriend;
    #endregion

    /// <summary>
    /// Leaves all three values at zero; PasserManager.GetPasser returns such an instance when no
    /// entry exists.
    /// </summary>
    public PasserInfo() { }
    public PasserInfo(int characterSeq, int maxFriend, int curFriend)
    {
        CharacterSeq = characterSeq;
        MaxFriend = maxFriend;
        CurFriend = curFriend;
    }

    #region 프로퍼티
    public int CharacterSeq
    {
        get { return _characterSeq; }
        set { _characterSeq = value; }
    }

    public int MaxFriend
    {
        get { return _maxFriend; }
        set { _maxFriend = value; }
    }

    public int CurFriend
    {
        get { return _curFriend; }
        set { _curFriend = value; }
    }
    #endregion
}
