/*
 * Moves the hero's level of the chosen level type to a fixed target. Raising the level queues
 * delayed experience, and lowering it sends a level-change request. A target equal to the current
 * level, below 1 or above the type's max level does nothing.
 */
using UnityEngine;

public class QuestTriggerAction_Changelevel : QuestTriggerActionBase
{
    [SerializeField]
    private int _newLevel;

    [SerializeField]
    private LevelType _levelType;

    protected override void TriggerActionProccess()
    {
        if(_newLevel == SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[_levelType]._CurrentLevel)
        {
            return;
        }

        int nowExp = 0;

        int targetLevelUpExp = 0;
        int reqExp = 0;

        if (_newLevel > 0 && _newLevel <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[_levelType]._MaxLevel)
        {
            int changeLevel = _newLevel - SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[_levelType]._CurrentLevel;

            nowExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[_levelType]._CurrentAccumulateExp;

            // Target experience is the accumulated experience for the new level minus that level's
            // need_xp entry. Example: 1500 accumulated and a need_xp of 500 give 1000, and with
            // 300 experience now, reqExp is 700.
            int nextExp = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(CharacterInfo.GetLevelCode(_newLevel, _levelType), "need_xp");

            targetLevelUpExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero.GetAccumulateExp(_newLevel, _levelType) - nextExp;

            reqExp = targetLevelUpExp - nowExp;

            if ((_newLevel > SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[_levelType]._CurrentLevel))
            {
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(targetLevelUpExp, _levelType, true);
            }
            else
            {
                // Lowering passes a negative change; for example, level 10 to 7 gives -3. Only the
                // Normal and Paragon types send a request.
                switch(_levelType)
                {
                    case LevelType.Normal:
                        ProtocolManager.Instance.characterProtocol.RequestChangeLevel(changeLevel, reqExp, null);
                        break;
                    case LevelType.Paragon:
                        ProtocolManager.Instance.characterProtocol.RequestChangeParagonLevel(changeLevel, reqExp, null);
                        break;
                }
            }
        }
    }
}
