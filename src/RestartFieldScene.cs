using UnityEngine;

/// <summary>
/// Pass-through scene used to play the same field again. The field scene has already been left, so
/// this state only clears the level (the Empty level) and, once it has loaded, changes to Field.
/// SceneLoadComplete runs first with RestartField, which is when FieldPlayManager puts back the
/// stage code and difficulty, and FieldScene then sees RestartField as its previous scene and asks
/// the server to start the stage again.
/// </summary>
public class RestartFieldScene : SceneStateBase
{
	public override void InitSteps()
	{
		_uiCtnLoadingScene = UICtnLoadingScene3.Create(SceneType.Field);

		_stepController = new StepController();

		AsyncOperation asyc = null;

		// Clear the previous field
		{
			Step step = new Step();

			step.EnterAction = () =>
			{
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.DestroyAllManagedGameObjects();
				SingletonGameObjectBase<StageCommandController>.ReleaseInstance();

				step._CompleteStep++;

				asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync("Empty");
			};

			step.UpdateAction = () =>
			{
				if (asyc != null && asyc.isDone)
				{
					step._CurrentStep++;
					asyc = null;
				}
			};

			_stepController.AddStep(step);
		}

		_stepController.StartStep();
	}

	public override void Update()
	{
		base.Update();

		// The base has just reported the load, so the stage code is set again before the field
		// starts loading.
		if (_stepController != null && _stepController._IsComplete
			&& SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.RestartField)
		{
			SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Field);
		}
	}

	public override void Leave()
	{
	}
}
