/// <summary>
/// Holds a user's external account details: an ID, nickname and profile image URL; a token and npsn
/// pair; and a member type with a sub ID. Each constructor first sets every property to an empty
/// string, then calls its setters. The first constructor calls SetNPAInfo before SetInfo so that an
/// empty or null subID falls back to the npsn just stored. SetInfo copies _Npsn only at the moment
/// it runs, so a later SetNPAInfo does not change _subID. Since this is a struct, setters called on
/// a copy leave the original value unchanged.
/// </summary>
public struct UserOutSideInfo
{
    /// ---------------------------------------
    /// constructor functions
    /// ---------------------------------------
    public UserOutSideInfo(string memType, string subID, string npToken, string npsn) : this()
    {
        _KakaoID         = string.Empty;
        _Nickname = string.Empty;
        _ProfileImageUrl = string.Empty;
        _NpToken = string.Empty;
        _Npsn = string.Empty;
        _memType = string.Empty;
        _subID = string.Empty;


        SetNPAInfo(npToken, npsn);
        SetInfo(memType, subID);
    }

    public UserOutSideInfo(string kakaoID, string nickname, string profileImageUrl, string npToken, string npsn) : this()
    {
        _KakaoID = string.Empty;
        _Nickname = string.Empty;
        _ProfileImageUrl = string.Empty;
        _NpToken = string.Empty;
        _Npsn = string.Empty;
        _memType = string.Empty;
        _subID = string.Empty;

        SetKakaoInfo(kakaoID, nickname, profileImageUrl);
        SetNPAInfo( npToken, npsn );
    }





    /// ---------------------------------------

    




    /// ---------------------------------------
    /// member variables
    /// ---------------------------------------
    public string _KakaoID { get; private set; }
    public string _Nickname { get; private set; }
    public string _ProfileImageUrl { get; private set; }

    public string _NpToken { get; private set; }
    public string _Npsn { get; private set; }

    public string _memType { get; private set; }
    public string _subID { get; private set; }





    public void SetInfo(string memType, string subID)
    {
        _memType = memType;
        _subID = subID;

        if( string.IsNullOrEmpty( _subID ) )
        {
            _subID = _Npsn;
        }
    }

    public void SetNPAInfo( string npToken, string npsn )
    {
        _NpToken = npToken;
        _Npsn = npsn;
    }

    public void SetKakaoInfo(string kakaoID, string nickname, string profileImageUrl)
    {
        _KakaoID = kakaoID;
        _Nickname = nickname;
        _ProfileImageUrl = profileImageUrl;
    }
    /// ---------------------------------------
}
