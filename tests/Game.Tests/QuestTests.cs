using System;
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

    // host/jobs/attendance-day.txt, attendance.txt and logout.txt, then after the server's day login.txt and
    // attendance-day.txt again, against a server keeping attendance (a day of 30 s) and holding the first-charge
    // package: day 1 checked in and its 100 gold given; the same day's second entry answered taken, with no popup;
    // the hero event and the first charge, whose reward waits for a paid charge; day 2's 10 gems, day 1 shown taken.
    [Fact]
    public void AttendanceJob_ADayRewardedOnce_TheNextDayToo_FirstChargeWaitsForAPaidCharge()
    {
        int port = GameLoop.FreePort();
        var settings = GameServer.ServerSettings.Read(new[] { "--port", port.ToString(), "--relay-port", GameLoop.FreePort().ToString(),
                                                              "--attendance-day-seconds", "30", "--event", "261400001" });
        var serverLog = new System.IO.StringWriter();
        string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-attendance-" + Guid.NewGuid().ToString("N"));
        string day1, day2;
        try
        {
            using (new GameServer.Server(settings, System.IO.TextWriter.Synchronized(serverLog)))
            {
                day1 = HostProcess.Run(new[] { "new-user.txt", "jobs/attendance-day.txt", "jobs/attendance.txt", "jobs/logout.txt" }, port, data);
                System.Threading.Thread.Sleep(30_000);
                day2 = HostProcess.Run(new[] { "jobs/login.txt", "jobs/attendance-day.txt" }, port, data, fresh: false);
            }
        }
        finally { if (System.IO.Directory.Exists(data)) System.IO.Directory.Delete(data, true); }

        HostProcess.NoQuit(day1);
        HostProcess.NoQuit(day2);
        HostProcess.InOrder(serverLog.ToString(), "checked in, attendance 1; gems 0, gold 100", "\"group\":3", "\"group\":2", "checked in today already, attendance 1",
                            "checked in, attendance 2; gems 10, gold 100");
        HostProcess.InOrder(day1, "UIAttendanceReward/_btnPopUpBg/_btnMentBg  [BTButton]  \"Day 1's reward\"", "host> press UIAttendanceReward",
                            "UIBtnTitleGold/_btnProperty  [UIButton]  \"100\"", "UIBtnAttendanceSlot230010001/_btnBg/_btnCoverBg",
                            "host> press _btnHeroEvent", "UIHeroEvent/UICommonBase/_upperLeftGroup/_btnPre",
                            "host> press _btnFirstCharge", "_btnTab  [UIButton]  \"First Charge Gift\"",
                            "UIEventFirstCharge/_imgBg/_btnBuy  [UIButton]  \"Receive\"  (disabled)", "host> press _btnBuy", "host> press _btnInBg/_btnLogout");
        Assert.DoesNotContain("UIAttendance", day1.Substring(day1.IndexOf("host> press _btnInBg/_btnLogout")));
        Assert.DoesNotContain("Event.RewardEvent", serverLog.ToString());
        HostProcess.InOrder(day2, "UIBtnAttendanceSlot230010001/_btnBg/_btnCoverBg", "\"Day 2's reward\"", "host> press UIAttendanceReward",
                            "UIBtnAttendanceSlot230010002/_btnBg/_btnCoverBg", "UIBtnTitleGem/_btnProperty  [UIButton]  \"10\"");
    }
}
