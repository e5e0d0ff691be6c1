/*
 * Sets up a boss raid. It clears the manager's init, spawn and step flags, then prepares the
 * camera and spawns the sub and main monsters before creating the hero actor. Potion slot,
 * auto-battle button, input controls, raid camera mode and raid UI are built only in the
 * actor-creation callback, which ends by setting _SetInitComplete, so other code can wait on that
 * flag. CreateRaidAI is called as soon as CreateActor returns, which may be before that callback
 * runs.
 */
using UnityEngine;

public class BossRaidInitState : BossRaidStateBase {
	#region Public Method
	public override void Enter ()
	{
		// The flags are cleared first, so a value left true by an earlier raid cannot report
		// completion before this setup finishes.
		SingletonGameObjectBase<BossRaidManager>.Instance._SetInitComplete = false;
		SingletonGameObjectBase<BossRaidManager>.Instance._SetSpawnComplete = false;	
		SingletonGameObjectBase<BossRaidManager>.Instance._isStepEnd = false;

		EnumHelper.PresetFastToString<Constants.ActorCommonAniName>();
		GameUtil.ContAngle(Vector3.zero, Vector3.zero);
		SingletonBase<CameraManager>.Instance.Initialize();

		SingletonBase<CameraManager>.Instance._mainCamera.camera.fieldOfView = 25.3f;

		int bossMonCode = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._MonsterCode;

		SingletonGameObjectBase<BossRaidManager>.Instance.SpawnSubMonster();
		SingletonGameObjectBase<BossRaidManager>.Instance.SpawnMainMonster();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor
		(
			new Vector3(0f, 0f, 0.07f), 
		 	Quaternion.Euler(new Vector3(0, 180, 0)), 
		 () => 
		 	{
				UIPotionSlot.Create();
				UIBtnAutoBattle.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);

				SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
				SingletonGameObjectBase<InputController>.Instance.CreateMoveController();

				// The camera switches to the player raid mode only once the hero exists, inside
				// the callback.
				SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BossRaidPlayer);
				SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);

		 		SingletonGameObjectBase<BossRaidManager>.Instance.InitUI();
				
				SingletonGameObjectBase<BossRaidManager>.Instance._SetInitComplete = true;
			}
		);
		SingletonGameObjectBase<BossRaidManager>.Instance.CreateRaidAI();
	}
	#endregion
}
