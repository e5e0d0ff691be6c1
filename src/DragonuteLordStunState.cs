using UnityEngine;

/// <summary>
/// 피격대상 몬스터 상태, 스턴
/// </summary>
public class DragonuteLordStunState : MonsterStunState
{
    #region INIT
    public DragonuteLordStunState(MonsterRootBase owner) : base(owner)
    { }
    #endregion

    #region FUNIC
	/// <summary>
	/// Left empty so the lord shows no abnormal-status effect while stunned.
	/// </summary>
	protected override void SetAbnormalEffect()
	{
	}
    #endregion
}
