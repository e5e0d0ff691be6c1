/*
 * Sets up the login scene. LoginScene loads an empty level, first releasing some session
 * singletons when coming from another scene. It then creates a LoginMain object whose loading
 * coroutine builds the login UI. Leave destroys that object, clears all UI and unloads unused
 * assets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginMain : SceneMainBase
{
	protected override IEnumerator StartSceneLoading()
	{
		// One step in total: a frame is yielded before and after creating the UI, and progress is
		// then reported as 1 of 1.
		int totalStep = 1;
		int currentStep = 0;
		
		yield return 0;

		UICtnLogin.Create();

		yield return 0;
		
		// 로딩 완료됨.
		LoadingProgress(totalStep, ++currentStep);		
	}
}

public class LoginScene : SceneStateBase
{
	private LoginMain _loginMain;
	
	public LoginScene()
	{
	}

	public override void InitSteps()
	{
		_stepController = new StepController();
		
		AsyncOperation asyc = null;
		
		{
			Step step = new Step();	
			
			step.EnterAction = () =>
			{
				// Counted as complete at once; _CurrentStep rises only when the Empty level load
				// finishes.
				step._CompleteStep++;
				
				if((int)SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType != (int)SceneType.None)
				{
					SingletonBase<CameraManager>.ReleaseInstance();
					SingletonGameObjectBase<VipBenefitInfo>.ReleaseInstance();
					SingletonGameObjectBase<AchievementManager>.ReleaseInstance();
					SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
					SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
					SingletonBase<ShadowManager>.ReleaseInstance();
					
					
					SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
					SingletonGameObjectBase<QuestManager>.ReleaseInstance();
					SingletonGameObjectBase<GivingQuestController>.ReleaseInstance();
					SingletonBase<QuestDialogueController>.ReleaseInstance();
					SingletonGameObjectBase<StageMissionManager>.ReleaseInstance();
					SingletonGameObjectBase<AttendanceManager>.ReleaseInstance();
				}
				
				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync ("Empty");
				
			};
			
			step.UpdateAction = () =>
			{
				if(asyc != null && asyc.isDone)
				{
					step._CurrentStep++;
				}
			};
			
			_stepController.AddStep(step);
		}
		
		Step step1 = new Step();
		
		step1.EnterAction = () =>
		{
			GameObject go = new GameObject("LoginMain");
			// _loginMain is set only here, and Leave uses it, so Leave relies on this step having
			// entered.
			_loginMain = go.AddComponent<LoginMain>();
		};
		
		step1.UpdateAction = () =>
		{
			
		};
		
		_stepController.AddStep(step1);
		
		_stepController.StartStep();
	}
	
	public override void Leave()
	{
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_loginMain.gameObject);
		// 모든 UIContainer을 삭제함.
		SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
		
		_loginMain = null;
		
		SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets ();
		
		// Clears the scene's completed quests after the rest of the teardown.
		SingletonGameObjectBase<QuestManager>.Instance.ClearCurrentSceneCompleteQuest();
	}
	
}
