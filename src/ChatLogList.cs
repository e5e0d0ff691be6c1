using System.Collections.Generic;

/// <summary>
/// Keeps per-tab history capped at LogMaxSize, plus one combined list of every message.
/// </summary>
public class ChatLogList
{
    private bool _isSetup;
    private List<ChatInfo> _infoList;
    private List<ChatInfo>[] _arrInfoList;
    private int _tabCount;

    public ChatLogList()
    {

    }

    public void Setup(int tabCount)
    {
        // Setup runs only once. Later calls with a different tabCount are ignored.
        if (_isSetup == false)
        {
            _tabCount = tabCount;

            _arrInfoList = new List<ChatInfo>[_tabCount];

            _infoList = new List<ChatInfo>();

            for (int i = 0; i < _tabCount; ++i)
            {
                _arrInfoList[i] = new List<ChatInfo>();
            }

            _isSetup = true;
        }
    }

    /// <summary>
    /// 전체 이력을 지운다.
    /// </summary>
    public void Clear()
    {
        if (this._infoList != null)
        {
            this._infoList.Clear();
        }

        if (_arrInfoList != null)
        {
            foreach (List<ChatInfo> infos in _arrInfoList)
            {
                infos.Clear();
            }
        }
    }

    /// <summary>
    /// 설정된 탭의 정보를 넣는다.
    /// 해당 설정이 된 리스트가 LogMaxSize 개수 이상 가지면 맨 앞의 객체를 삭제한다.
    /// </summary>
    /// <param name="tab"></param>
    /// <param name="info"></param>
    public void Add(Chat.ChatTab tab, ChatInfo info)
    {
        // Messages added before Setup are dropped without any error.
        if (_isSetup == true)
        {
            // When a tab is full, its oldest entry is removed first, so the tab never holds more
            // than LogMaxSize entries.
            if (Chat.ChatConstants.LogMaxSize <= _arrInfoList[(int)tab].Count)
            {
                // 맨 앞의 것을 지운다.
                _arrInfoList[(int)tab].RemoveAt(0);
            }

            _arrInfoList[(int)tab].Add(info);

            // The combined list has no cap and grows until Clear is called.
            _infoList.Add(info);
        }
    }

    /// <summary>
    /// 해당 탭의 정보 리스트를 가져온다.
    /// </summary>
    /// <param name="tab"></param>
    /// <returns></returns>
    public List<ChatInfo> GetInfoList(Chat.ChatTab tab)
    {
        // A tab outside the set-up range returns null instead of throwing, so callers must handle
        // null.
        if (_arrInfoList == null
            || _arrInfoList.Length <= (int)tab)
        {
            return null;
        }

        return _arrInfoList[(int)tab];
    }

    /// <summary>
    /// 전체 정보 리스트를 가져온다.
    /// </summary>
    /// <returns></returns>
    public List<ChatInfo> GetInfoList()
    {
        return this._infoList;
    }
}
