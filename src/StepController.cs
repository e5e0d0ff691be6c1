using System.Collections.Generic;

/// <summary>
/// Runs a list of steps in order. StartStep enters the first step; each Update runs the current
/// step's UpdateAction and, when that step is done, enters the next one. At most one step is
/// finished per update. _IsComplete turns true when the last step is done.
/// </summary>
public class StepController
{
	private List<Step> _steps = new List<Step>();
	private int _currentIndex = -1;

	public bool _IsComplete { get; private set; }

	/// <summary>
	/// Share of the steps already finished, from 0 to 1.
	/// </summary>
	public float _Progress
	{
		get
		{
			if (_IsComplete || _steps.Count == 0)
				return _IsComplete ? 1f : 0f;

			return (float)(_currentIndex < 0 ? 0 : _currentIndex) / _steps.Count;
		}
	}

	public void AddStep(Step step)
	{
		if (step == null)
			return;

		_steps.Add(step);
	}

	public void StartStep()
	{
		_IsComplete = false;
		_currentIndex = -1;
		EnterNextStep();
	}

	public void Update()
	{
		if (_IsComplete || _currentIndex < 0 || _steps.Count <= _currentIndex)
			return;

		Step step = _steps[_currentIndex];

		if (step.UpdateAction != null)
			step.UpdateAction();

		// The update action may have started a new run (StartStep) on this controller.
		if (_IsComplete || _currentIndex < 0 || _steps.Count <= _currentIndex || _steps[_currentIndex] != step)
			return;

		if (step._IsComplete)
			EnterNextStep();
	}

	private void EnterNextStep()
	{
		++_currentIndex;

		if (_steps.Count <= _currentIndex)
		{
			_IsComplete = true;
			return;
		}

		Step step = _steps[_currentIndex];
		if (step.EnterAction != null)
			step.EnterAction();
	}
}
