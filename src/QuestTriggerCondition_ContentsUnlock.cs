/*
 * Starts the time checker once the hero's normal level reaches the level required for the content.
 * That level is read from the data table's value column for the content code. Nothing happens
 * while there is no hero.
 */
using UnityEngine;

public class QuestTriggerCondition_ContentsUnlock : QuestTriggerConditionBase
{
	[SerializeField]
	private int _contentsCode = 0;

	private int _needLevel = 0;

    protected override void CheckCondition()
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			// A zero level means not yet read, so the first read is cached. A value truncated to 0
			// by the int cast, such as 0.9, is re-read on every poll and always passes.
			if (_needLevel == 0)
			{
				float needLevelBase = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_contentsCode, "value");
				_needLevel = (int)needLevelBase;
			}

			if (_needLevel <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel)
			{
				_InTimeChecker.Start();
			}
		}
	}
}
