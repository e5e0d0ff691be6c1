/*
 * On entering, switches the scene to the village unless the game is running in the Test play type.
 */
using UnityEngine;

public class BossRaidEndtState : BossRaidStateBase {
	public override void Enter ()
	{
        if (SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test)
        {
            SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
        }
     
	}
}
