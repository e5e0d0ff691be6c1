using Xunit;

// Job 14 (runes, pets, skills, costumes), each played by its script after a new user's way to the
// village (host/jobs/*.txt), the host as its own process against its own stand-in server.
public class RuneTests
{
    [Fact]
    public void Skills_TwoLearnedAndEquipped_TheOneAboveTheLevelIsNotOffered()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/skills.txt" });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "Skill.InformSkills",
            "learned skill 321101001 (skill_idx 1)", "Skill.LearnSkill",
            "learned skill 321102001 (skill_idx 2)", "Skill.LearnSkill",
            "UISkillInfoSlotRoot02/slot/_btnInvenSkillSlotBg  [BTButton]  \"Lv.5\"",
            "no open control is named _btnLearnSkill",
            "skills equipped: 321101001 in slot 2, 321102001 in slot 3", "Skill.EquipSkill",
            "Skill.InformSkills");
        Assert.DoesNotContain("learned skill 321103001", log);
    }
}
