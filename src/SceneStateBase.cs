using UnityEngine;

/// <summary>
/// Base of the scene states that SceneManager switches between. Entering a scene builds and starts
/// its loading steps (InitSteps); each update advances them, moves the loading bar, and once every
/// step is done tells SceneManager that the scene has loaded.
/// </summary>
public class SceneStateBase : State<UnityEngine.Object>
{
	public StepController _stepController = new StepController();
	protected UICtnLoadingScene3 _uiCtnLoadingScene;

	private bool _isNotifiedLoadComplete;

	public override void Enter()
	{
		_isNotifiedLoadComplete = false;
		_uiCtnLoadingScene = null;

		InitSteps();
	}

	/// <summary>
	/// Builds _stepController with the scene's loading steps and starts it.
	/// </summary>
	public virtual void InitSteps()
	{
		_stepController = new StepController();
		_stepController.StartStep();
	}

	public override void Update()
	{
		if (_stepController == null)
			return;

		if (_stepController._IsComplete == false)
		{
			_stepController.Update();

			if (_uiCtnLoadingScene != null)
				_uiCtnLoadingScene.SetProgress(_stepController._Progress);
		}

		if (_stepController._IsComplete && _isNotifiedLoadComplete == false)
		{
			_isNotifiedLoadComplete = true;
			SingletonGameObjectBase<SceneManager>.Instance.SceneLoadComplete(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
		}
	}

	public override void Leave()
	{
	}
}
