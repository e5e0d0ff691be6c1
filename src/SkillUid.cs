/// <summary>
/// Skill codes that the code reads its buffs from by name.
/// </summary>
public enum SkillUid
{
	// The revive of an AI-driven player: AIPlayer's revive state reads its buffs from this code.
	AiRevive = 320903001,
}
