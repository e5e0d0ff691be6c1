/// <summary>
/// Three overlap policies; Ignore is zero and thus the enum default.
/// </summary>
public enum BuffOverlapType : int
{
    Ignore = 0,
    Replace = 1,
    Merge = 2,
}
