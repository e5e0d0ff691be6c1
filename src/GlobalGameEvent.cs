/*
 * Defines small payload events for animation, movement, input, touch, spawning, deaths, colliders,
 * UI containers, quests, stages and talking. Each constructor stamps its class's CommonEventType
 * into _commonEventType, so a receiver can switch on that tag and downcast to read the payload.
 * Most payload fields are public and writable after construction, but the stage command and talk
 * classes expose theirs through protected setters.
 */
using UnityEngine;

public class AnimationEvent : BaseEvent
{
	public string _AniName;
	public AnimationEventType _AniEventType;
	public int _KeyIndex;
	public string _KeyName;
	public float _KeyValue;

	/// <summary>
	/// The three constructors differ only in the type of the third argument, and each sets just its
	/// own key field, leaving the others at null or 0. A call such as ( name, type, 2 ) binds here
	/// because an int matches exactly, 2f binds to the float overload, and a two-argument call also
	/// lands here with _KeyIndex 0.
	/// </summary>
	public AnimationEvent( string aniName, AnimationEventType aniEventType, int keyIndex = 0 )
	{
		this._commonEventType = CommonEventType.AnimationEvent;
		this._AniName = aniName;
		this._AniEventType = aniEventType;
		this._KeyIndex = keyIndex;
	}

	public AnimationEvent( string aniName, AnimationEventType aniEventType, string keyName )
	{
		this._commonEventType = CommonEventType.AnimationEvent;
		this._AniName = aniName;
		this._AniEventType = aniEventType;
		this._KeyName = keyName;
	}

	public AnimationEvent( string aniName, AnimationEventType aniEventType, float keyValue )
	{
		this._commonEventType = CommonEventType.AnimationEvent;
		this._AniName = aniName;
		this._AniEventType = aniEventType;
		this._KeyValue = keyValue;
	}
}

public class MoveEvent : BaseEvent
{
	public MoveEventType _moveEventType;

	public MoveEvent( MoveEventType eventType )
	{
		this._commonEventType = CommonEventType.MoveEvent;
		this._moveEventType = eventType;
	}
}

public class InputActionEvnet : BaseEvent
{
	public int _actionCode = -1;

	public InputActionEvnet( int actionCode )
	{
		this._commonEventType = CommonEventType.InputActionEvent;
		this._actionCode = actionCode;
	}
}

public class TouchMoveEvent : BaseEvent
{
	public System.Object _TouchMoveValue;
	public TouchMoveType _TouchMoveType;

	/// <summary>
	/// The value is stored as object, so a value type is boxed and a receiver must cast it back to
	/// the type it expects.
	/// </summary>
	public TouchMoveEvent( System.Object touchMoveValue, TouchMoveType touchMoveType )
	{
		this._commonEventType = CommonEventType.TouchMoveEvent;
		this._TouchMoveType = touchMoveType;
		this._TouchMoveValue = touchMoveValue;
	}
}

public class SpawnObjectEvent : BaseEvent
{
	public ObjectBase _Obj;

	public SpawnObjectEvent( ObjectBase obj )
	{
		this._commonEventType = CommonEventType.SpawnObject;
		this._Obj = obj;
	}
}

/// <summary>
/// Holds an int object code rather than the ObjectBase, unlike SpawnObjectEvent and
/// FindObjectEvent.
/// </summary>
public class MonsterDieEvent : BaseEvent
{
	public int _objectCode;

	public MonsterDieEvent( int objectCode )
	{
		this._commonEventType = CommonEventType.MonsterDie;
		this._objectCode = objectCode;
	}
}

public class ColliderTriggeredEvent : BaseEvent
{
	public ColliderTriggerState _ColliderTriggerState;
	public Collider _triggeredCollider;

	public ColliderTriggeredEvent( ColliderTriggerState collierTriggerState, Collider triggeredCollider )
	{
		this._commonEventType = CommonEventType.ColliderTriggered;

		this._ColliderTriggerState = collierTriggerState;
		this._triggeredCollider = triggeredCollider;
	}
}

public class FindObjectEvent : BaseEvent
{
	public ObjectBase _Obj;

	public FindObjectEvent( ObjectBase obj )
	{
		this._commonEventType = CommonEventType.FindObject;
		this._Obj = obj;
	}
}

public class FindUIContainerEvent : BaseEvent
{
	public UIContainerBase _uiCon;

	public FindUIContainerEvent( UIContainerBase uiCon )
	{
		this._commonEventType = CommonEventType.FindUIContainer;
		this._uiCon = uiCon;
	}
}

public class GiveQuestEvent : BaseEvent
{
	public int _QuestCode;

	public GiveQuestEvent( int questCode )
	{
		this._commonEventType = CommonEventType.GiveQuestEvent;
		this._QuestCode = questCode;
	}
}

public class ConfirmQuestEvent : BaseEvent
{
	public int _QuestCode;

	public ConfirmQuestEvent( int questCode )
	{
		this._commonEventType = CommonEventType.ConfirmQuestEvent;
		this._QuestCode = questCode;
	}
}


public class CompleteQuestEvent : BaseEvent
{
	public int _QuestCode;

	public CompleteQuestEvent( int questCode )
	{
		this._commonEventType = CommonEventType.CompleteQuestEvent;
		this._QuestCode = questCode;
	}
}


public class EnterStageEvent : BaseEvent
{
	public int _StageCode;

	public EnterStageEvent( int stageCode )
	{
		this._commonEventType = CommonEventType.EnterStageEvent;
		this._StageCode = stageCode;
	}
}

public class LeaveStageEvent : BaseEvent
{
	public int _StageCode;

	public LeaveStageEvent( int stageCode )
	{
		this._commonEventType = CommonEventType.LeaveStageEvent;
		this._StageCode = stageCode;
	}
}

/// <summary>
/// Holds the container object itself, like FindUIContainerEvent, but under its own
/// CreateUIContainer tag.
/// </summary>
public class CreateUIContainerEvent : BaseEvent
{
	public UIContainerBase _UIContainer;

	public CreateUIContainerEvent( UIContainerBase uiContainer )
	{
		this._commonEventType = CommonEventType.CreateUIContainer;
		this._UIContainer = uiContainer;
	}
}

/// <summary>
/// Identifies the container by name only, unlike the create and find events, which hold the
/// container object.
/// </summary>
public class DestroyUIContainerEvent : BaseEvent
{
	public string _UIContainerName;

	public DestroyUIContainerEvent( string uiContainerName )
	{
		this._commonEventType = CommonEventType.DestroyUIContainer;
		this._UIContainerName = uiContainerName;
	}
}

/// <summary>
/// Sets the shared StageCommand tag for every subclass, so StageCommandEvent and StageCompleteEvent
/// carry the same _commonEventType, and only their runtime class and _StageCommandType tell them
/// apart.
/// </summary>
public class StageCommandBase : BaseEvent
{
	public StageCommandBase( StageCommandType stageCommandType )
	{
		this._commonEventType = CommonEventType.StageCommand;
		this._StageCommandType = stageCommandType;
	}

	public StageCommandType _StageCommandType { get; protected set; }
}

public class StageCommandEvent : StageCommandBase
{
	public StageCommandEvent( int toUID,  StageCommandType stageCommandType ) : base( stageCommandType )
	{
		this._ToUID = toUID;
	}

	public int _ToUID { get; protected set; }

}

public class StageCompleteEvent : StageCommandBase
{
	public StageCompleteEvent( int _stageCode, StageCommandType stageCommandType ) : base( stageCommandType )
	{
		this._StageCode = _stageCode;
	}

	public int _StageCode { get; protected set; }
}

public class InitQuestEvent : BaseEvent
{
	/// <summary>
	/// Carries no payload; the tag alone is the message.
	/// </summary>
	public InitQuestEvent()
	{
		this._commonEventType = CommonEventType.InitQuest;
	}
}

public class StartQuestTriggerEvent : BaseEvent
{
	public StartQuestTriggerEvent()
	{
		this._commonEventType = CommonEventType.StartQuestTrigger;
	}
}

public class TalkEvent : BaseEvent
{
	/// <summary>
	/// Settable only in this class or its subclasses, so the actor stays fixed once the event is
	/// built.
	/// </summary>
	public Actor _Actor { get; protected set; }

	public TalkEvent( Actor actor )
	{
		this._commonEventType = CommonEventType.Talk;
		this._Actor = actor;
	}
}
