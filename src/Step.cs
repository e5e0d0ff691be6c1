using System;

/// <summary>
/// One stage of a StepController. EnterAction runs once when the step starts and UpdateAction once
/// per controller update. Each piece of work the step waits on raises _CompleteStep, and each
/// finished piece raises _CurrentStep; the step is done when _CurrentStep reaches _CompleteStep,
/// so a step that sets no target (0 of 0) is done after its first update.
/// </summary>
public class Step
{
	public int _CompleteStep = 0;
	public int _CurrentStep = 0;

	public Action EnterAction;
	public Action UpdateAction;

	public bool _IsComplete { get { return _CompleteStep <= _CurrentStep; } }
}
