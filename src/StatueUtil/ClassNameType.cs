namespace StatueUtil
{
    /// <summary>
    /// Hero class codes run from 903001001 for Knight to 903001005 for Assassin, with None as the
    /// next code, 903001006.
    /// </summary>
    public enum ClassNameType
    {
        Knight = 903001001,
        Archer = 903001002,
        Wizard = 903001003,
        Hammerlin = 903001004,
        Assassin = 903001005,
        None = 903001006,
    }
}
