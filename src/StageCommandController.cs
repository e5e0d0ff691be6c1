using System.Collections.Generic;

/// <summary>
/// Delivers stage commands (zone wake-up and completion, stage end, directions) to the stage
/// object they name by UID. A command goes into a wait line and is delivered on the next update,
/// to its commander and to the quests. In party play the commands of the party master are sent to
/// the other members, whose own commands wait for the master's (ReceiveStageCommand).
/// </summary>
public class StageCommandController : SingletonGameObjectBase<StageCommandController>
{
	private Dictionary<int, IStageCommander> _commanders = new Dictionary<int, IStageCommander>();
	private Queue<StageCommandEvent> _waitLine = new Queue<StageCommandEvent>();

	public void AddStageCommander(IStageCommander commander)
	{
		if (commander == null)
			return;

		_commanders[commander.GetUID()] = commander;
	}

	public void AddStageCommandWaitLine(int uid, StageCommandType type)
	{
		if (IsPartyGuest())
			return;

		_waitLine.Enqueue(new StageCommandEvent(uid, type));

		if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
			NetProxy.StageProxy.Command(uid, (int)type);
	}

	/// <summary>
	/// A command from the party master. It is taken (true) once its commander is registered;
	/// until then the caller offers it again.
	/// </summary>
	public bool ReceiveStageCommand(int uid, StageCommandType type)
	{
		if (_commanders.ContainsKey(uid) == false)
			return false;

		_waitLine.Enqueue(new StageCommandEvent(uid, type));
		return true;
	}

	private bool IsPartyGuest()
	{
		return SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay
			&& SingletonGameObjectBase<PartyNetManager>.IsRelease() == false
			&& SingletonGameObjectBase<PartyNetManager>.Instance.IsGuest();
	}

	private void Update()
	{
		int count = _waitLine.Count;

		// Commands that a delivered command adds wait for the next update.
		for (int i = 0; i < count; ++i)
		{
			StageCommandEvent command = _waitLine.Dequeue();

			IStageCommander commander;
			if (_commanders.TryGetValue(command._ToUID, out commander) && commander != null)
				commander.OnMessage(this, command);

			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, command);
		}
	}

	public override void Release()
	{
		_commanders.Clear();
		_waitLine.Clear();
	}
}
