using System.Linq;
using Xunit;

// The quests part's jobs as a player plays them: each job's script run through the host after
// host/new-user.txt, its own process, and the server's lines and the screens' text checked in the log.
public class QuestTests
{
    [Fact]
    public void Quests_TheNewCharactersQuestsAreListedAndTheMainOneIsTheTask()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/quests.txt" });
        HostProcess.NoQuit(log);
        int[] at = HostProcess.InOrder(log,
            "host> press _btnQuest", "Quest.QuestInforms",
            "_uiQuestInfo/_btnQuestConfirm  [UIButton]  \"Accept\"",
            "host> press _btnQuestConfirm", "_heroTask/_taskInfo  [BTButton]  \"A Word with the Elder\"");
        // The two quests open for a new character (table 50's first ones), one slot each.
        string[] screen = log.Split('\n').Skip(at[2]).TakeWhile(l => !l.StartsWith("host>")).ToArray();
        Assert.Equal(2, screen.Count(l => l.Contains("UIQuestSlotRoot/slot/_btnBackground")));
    }

    [Fact]
    public void Training_StartsWhenTheVillageAsksAndItsScreenOpens()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/training.txt" });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "training started, a day is 86400 s", "Quest.TrainingInforms",
            "host> press _btnTrainAssigment", "Quest.TrainingInforms",
            "UITrainingAssignment/_imgBgBase  [BTButton]  \"Train every day");
    }

    [Fact]
    public void DailyMissionAndAchievements_AreRewardedOnceFromTheServersCount()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/achievements.txt" });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "Achievement.DailyInform", "UIBtnDailyMission1/_btnBg/_btn  [UIButton]  \"Claim\"",
            "daily mission 520000001 rewarded: gold x300", "Achievement.DailyReward",
            "UIBtnDailyMission2/_btnBg  [BTButton]  \"Come to the village today.\"  (disabled)",
            "host> press UIBtnDailyMission2/_btnBg/_btn", "host> press _btnAchieve", "Achievement.AchiveInform",
            "achievement 520020001 rewarded: gem x20", "achievement 520020002 rewarded: gold x500",
            "UIBtnTitleGold/_btnProperty  [UIButton]  \"800\"", "UIBtnTitleGem/_btnProperty  [UIButton]  \"20\"");
        // The claimed mission's second tap sends nothing: one daily reward in all.
        Assert.Single(log.Split('\n'), l => l.Contains("Achievement.DailyReward"));
    }

    [Fact]
    public void FirstCharge_IsListedButItsRewardWaitsForAPaidCharge()
    {
        // The server holds the first-charge package only when its setting names it.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/attendance.txt" }, environment: ("GAME_SERVER_EVENTS", "261400001"));
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "host> press _btnHeroEvent", "\"group\":3", "UIHeroEvent/UICommonBase/_upperLeftGroup/_btnPre",
            "host> press _btnFirstCharge", "\"group\":2", "_btnTab  [UIButton]  \"First Charge Gift\"",
            "UIEventFirstCharge/_imgBg/_btnBuy  [UIButton]  \"Receive\"  (disabled)", "host> press _btnBuy");
        Assert.DoesNotContain("Event.RewardEvent", log);
    }
}
