/// <summary>
/// 해당 스킬 컬럼 이름
/// </summary>
public class SkillInfoColumName
{
    /// <summary>
    /// Child names of the column titles, in the order level, evolve, damage, mana, cooltime,
    /// special, passive.
    /// </summary>
    public string[] infoNames =
    {
        "_txtLevelDes"          ,
        "_txtEvolveDes"         ,
        "_txtDamageDes"         ,
        "_txtConsumManaDes"     ,
        "_txtCooltimeDes"       ,
        "_txtSpecialEffectDes"  ,
        "_txtPassiveEffectDes"  
    };

    /// <summary>
    /// Child names of the value fields, paired by index with infoNames.
    /// </summary>
    public string[] colums =
    {
        "_txtLevel"         ,
        "_txtEvolve"        ,
        "_txtDamage"        ,
        "_txtConsumMana"    ,
        "_txtCooltime"      ,
        "_txtSpecialEffect" ,
        "_txtPassiveEffect" 
    };
}
