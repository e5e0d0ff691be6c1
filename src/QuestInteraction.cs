using System.Collections.Generic;

/// <summary>
/// One interaction of a quest with its NPC: giving it or confirming it. Its dialogue comes from
/// the quest's script column (give_script_code or confirm_script_code), a list of text codes
/// separated by commas, spoken by the give or confirm NPC.
/// </summary>
public class QuestInteraction
{
	public QuestConstants.QuestInteractionType	_InteractionType	{ get; private set; }
	public int									_NpcCode			{ get; private set; }
	public QuestDialogue[]						_Dialogues			{ get; private set; }

	public void Init(int questCode, QuestConstants.QuestInteractionType interactionType)
	{
		QuestTableInfo tableInfo = new QuestTableInfo(questCode);
		bool isGive = interactionType == QuestConstants.QuestInteractionType.Give;

		_InteractionType	= interactionType;
		_NpcCode			= isGive ? tableInfo._GiveNpcCode : tableInfo._ConfirmNpcCode;
		string script		= isGive ? tableInfo._GiveScriptCode : tableInfo._ConfirmScriptCode;

		List<QuestDialogue> dialogues = new List<QuestDialogue>();
		if (!string.IsNullOrEmpty(script))
		{
			string[] codes = script.Split(',');
			for (int i = 0; i < codes.Length; i++)
			{
				int mentCode;
				if (!int.TryParse(codes[i].Trim(), out mentCode) || mentCode <= 0)
					continue;

				QuestDialogue dialogue		= new QuestDialogue();
				dialogue._QuestCode			= questCode;
				dialogue._NpcCode			= _NpcCode;
				dialogue._MentCode			= mentCode;
				dialogue._questDialogueType	= isGive ? QuestDialogueType.Give : QuestDialogueType.Reward;
				dialogue._managerType		= QuestBase.ManagerType.QuestEx;
				dialogues.Add(dialogue);
			}
		}
		_Dialogues = dialogues.ToArray();
	}
}
