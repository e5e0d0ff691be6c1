/*
 * On entering, counts one boss-raid play toward achievements unless in the Test play type, then
 * moves straight on to the Intro state.
 */
using UnityEngine;

public class BossRaidReadyState : BossRaidStateBase {
	public override void Enter()
	{
        
        if (SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test)
        {
			SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_BossRaidPlay,1);
        }
        SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Intro);
	}
}
