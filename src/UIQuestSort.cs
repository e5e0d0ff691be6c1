using System.Collections.Generic;

/// <summary>
/// Order of the quests in the quest list: quests ready to be completed first, then by sort type
/// (tutorial, main, sub, chapter), then by quest code so the order is the same on every refresh.
/// </summary>
public static class UIQuestSort
{
	public class Sorting : IComparer<RenewalQuest>
	{
		public int Compare(RenewalQuest x, RenewalQuest y)
		{
			bool xComplete = x._CurrentQuestState == QuestConstants.QuestState.Complete;
			bool yComplete = y._CurrentQuestState == QuestConstants.QuestState.Complete;
			if (xComplete != yComplete)
				return xComplete ? -1 : 1;

			int sortType = x._QuestTableInfo._SortType.CompareTo(y._QuestTableInfo._SortType);
			if (sortType != 0)
				return sortType;

			return x._Code.CompareTo(y._Code);
		}
	}
}
