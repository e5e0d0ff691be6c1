/*
 * Quest step states: None 0, Progress 1, Complete 2; None is the default.
 */
using System;

public enum QuestStepState
{
	None,
	Progress,
	Complete
}
