/*
 * Keeps one PasserInfo per character sequence number in a dictionary keyed by that number. Entries
 * can be added or replaced, looked up, removed or cleared, and lookups or removals of unknown
 * numbers do not throw.
 */
using System.Collections.Generic;

public class PasserManager : SingletonBase<PasserManager>
{
    #region 필드
    private Dictionary<int, PasserInfo> _passerInfoList;
    #endregion

    #region 생성자
    private PasserManager()
    {
        if (_passerInfoList == null)
        {
            _passerInfoList = new Dictionary<int, PasserInfo>();
        }
    }
    #endregion

    #region 기능 함수
    public bool IsExistPasser(int characterSeq)
    {
        return _passerInfoList.ContainsKey(characterSeq);
    }

    public void AddPasser(PasserInfo info)
    {
        // Removing first lets a repeated sequence number replace the old entry; Dictionary.Add
        // alone would throw on the duplicate key.
        if (IsExistPasser(info.CharacterSeq))
        {
            _passerInfoList.Remove(info.CharacterSeq);
        }
        _passerInfoList.Add(info.CharacterSeq, info);
    }

    public void RemovePasser(int characterSeq)
    {
        if (IsExistPasser(characterSeq))
        {
            _passerInfoList.Remove(characterSeq);
        }
    }

    public PasserInfo GetPasser(int characterSeq)
    {
        if (IsExistPasser(characterSeq))
        {
            return _passerInfoList[characterSeq];
        }
        // This zeroed record is not stored, so edits to it are lost; use IsExistPasser to tell a
        // missing entry from a stored one.
        return new PasserInfo();
    }

    public void Clear()
    {
        _passerInfoList.Clear();
    }
    #endregion
}
