using System;
using System.Threading;
using System.Linq;
using Xunit;

// The quests' jobs as a player plays them: each job's script run through the host after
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
    public void Training_TheDaysDoneJobsAreRewardedAndTheDayUnderWayOffersNone()
    {
        // One server for two runs (a training day of 10 s): day 1's screen, then two days on, the rewards.
        string first = null, second = null;
        string server = HostProcess.WithServer(new[] { "--training-day-seconds", "10" }, player =>
        {
            first = player("player", true, "new-user.txt", "jobs/training.txt");
            Thread.Sleep(TimeSpan.FromSeconds(20)); // the training started in the first run
            second = player("player", false, "jobs/login.txt", "jobs/training-reward.txt");
        });
        HostProcess.NoQuit(first);
        HostProcess.NoQuit(second);
        // Day 1: the course's tab, no reward offered.
        HostProcess.InOrder(first, "UITrainingAssignment/_imgBgBase/_tab/_btnTab0  [UIStateToggleBtn]",
            "host> press _btnReward", "host: no open control is named _btnReward");
        // Day 3: the first two days' rows offer their rewards, taken once each; the gold and hero coins show them.
        int[] at = HostProcess.InOrder(second, "host> press _btnTrainAssigment", "host> list", "host> press _btnReward",
            "host> list", "UITrainingListItem/_imgBg/_imgCover", "host> list", "UIBtnTitleHeroCoin/_btnProperty  [UIButton]  \"20\"",
            "UIBtnTitleGold/_btnProperty  [UIButton]  \"100\"");
        Assert.Equal(2, second.Split('\n').Skip(at[1]).Take(at[2] - at[1]).Count(l => l.Contains("UITrainingListItem/_imgBg/_btnReward")));
        HostProcess.InOrder(server, "training started, a day is 10 s",
            "training 515008001 rewarded: Gold x100", "training 515008002 rewarded: HeroCoin x20");
        Assert.Equal(2, server.Split('\n').Count(l => l.Contains("Quest.TrainingReward")));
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

    // host/jobs/attendance-day.txt, attendance.txt and logout.txt, then after the server's day login.txt and
    // attendance-day.txt again, against a server keeping attendance (a day of 30 s) and holding the first-charge
    // package and the hero event's login gift: day 1 checked in and its 100 gold given; the same day's second entry
    // answered taken, with no popup; the hero event's gift taken once (its 500 gold), then shown taken by the server's
    // list; the first charge, whose reward waits for a paid charge; day 2's 10 gems, day 1 shown taken.
    [Fact]
    public void AttendanceJob_ADayRewardedOnce_TheNextDayToo_FirstChargeWaitsForAPaidCharge()
    {
        string day1 = null, day2 = null;
        string server = HostProcess.WithServer(new[] { "--attendance-day-seconds", "30", "--event", "261400001", "--event", "262300001" }, player =>
        {
            day1 = player("player", true, "new-user.txt", "jobs/attendance-day.txt", "jobs/attendance.txt", "jobs/logout.txt");
            Thread.Sleep(30_000);
            day2 = player("player", false, "jobs/login.txt", "jobs/attendance-day.txt");
        });

        HostProcess.NoQuit(day1);
        HostProcess.NoQuit(day2);
        HostProcess.InOrder(server, "checked in, attendance 1; gems 0, gold 100", "\"group\":3",
                            "character 1 event 262300001 product 252300001 rewarded; gems 0, gold 600", "\"group\":2", "checked in today already, attendance 1",
                            "checked in, attendance 2; gems 10, gold 600");
        HostProcess.InOrder(day1, "UIAttendanceReward/_btnPopUpBg/_btnMentBg  [BTButton]  \"Day 1's reward\"", "host> press UIAttendanceReward",
                            "UIBtnTitleGold/_btnProperty  [UIButton]  \"100\"", "UIBtnAttendanceSlot230010001/_btnBg/_btnCoverBg",
                            "host> press _btnHeroEvent", "_btnTab  [UIButton]  \"Login Gift\"", "_btnConfirm  [UIButton]  \"Receive\"",
                            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Reward received.\"", "_btnConfirm  [UIButton]  \"Received\"  (disabled)",
                            "host: _btnEvnetPackageLoginEventSlot/_btnConfirm is disabled", "host> press _btnHeroEvent",
                            "_btnConfirm  [UIButton]  \"Received\"  (disabled)", "UIHeroEvent/UICommonBase/_upperLeftGroup/_btnPre",
                            "host> press _btnFirstCharge", "_btnTab  [UIButton]  \"First Charge Gift\"",
                            "UIEventFirstCharge/_imgBg/_btnBuy  [UIButton]  \"Receive\"  (disabled)", "host> press _btnBuy", "host> press _btnInBg/_btnLogout");
        Assert.DoesNotContain("UIAttendance", day1.Substring(day1.IndexOf("host> press _btnInBg/_btnLogout")));
        // One reward taken in all: the gift's (the first charge's stays unsent).
        Assert.Single(server.Split('\n'), l => l.Contains("Event.RewardEvent"));
        HostProcess.InOrder(day2, "UIBtnAttendanceSlot230010001/_btnBg/_btnCoverBg", "\"Day 2's reward\"", "host> press UIAttendanceReward",
                            "UIBtnAttendanceSlot230010002/_btnBg/_btnCoverBg", "UIBtnTitleGem/_btnProperty  [UIButton]  \"10\"");
    }

    // host/jobs/consumer-popup.txt on a Korean device: the first charge's explanation opens the consumer popup in Korean.
    [Fact]
    public void ConsumerPopup_OnAKoreanDevice_ReadsInKorean()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/consumer-popup.txt" }, language: "Korean", environment: ("GAME_SERVER_EVENTS", "261400001"));
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "host> press _btnExplanation", "UIConsumerPopup/_btnbg  [BTButton]  \"청약철회 및 미성년자 결제 안내\"");
    }
}
