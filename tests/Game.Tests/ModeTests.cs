using System.Linq;
using Xunit;

// The modes' jobs as a player plays them: each job's script run through the host after
// host/new-user.txt, its own process, and the screens' text checked in the log. The mode list's open
// slots walk the hero to buildings the level's design places (none stands here), so a mode's own
// screens are not reached that way; the locked boss raid is refused at the list with the game's message.
// Boss relay and infinity are also offered by the crafting screens (no enchant stone, too few hero coins), the daily
// dungeon by an item's quick move (the evolve crystal's).
public class ModeTests
{
    [Fact]
    public void ModeList_AnOpenModeClosesTheListForTheWalkToItsBuilding()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/mode-list.txt" });
        HostProcess.NoQuit(log);
        int[] at = HostProcess.InOrder(log,
            "host> press _btnModList", "UIModList/_imgBg/_scr/Mover/UIModListSlotRoot/slot/_slot02/_btnMod",
            "host> press _slot01/_btnMod#2", "host> list");
        // Six modes, two a row; the tapped open mode closes the list and no mode's request goes out.
        Assert.Equal(6, log.Split('\n').Skip(at[0]).Take(at[2] - at[0]).Count(l => l.Contains("/_btnMod  [UIButton]")));
        Assert.DoesNotContain("UIModList", string.Join("\n", log.Split('\n').Skip(at[3] + 1).TakeWhile(l => !l.StartsWith("host>"))));
        Assert.DoesNotContain("game server: Mode.", log);
    }

    [Fact]
    public void DailyDungeon_FromAQuickMoveEachStartSpendsATicketAndLoadsItsField_TheThirdIsRefused_ARunToItsClockIsClearedAndShowsItsResult()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/daily-dungeon.txt" }, environment: ("GAME_START_ITEMS", "100010002"));
        HostProcess.NoQuit(log);
        var steps = new System.Collections.Generic.List<string>
        {
            "UIBtnMoveDungeon/_btnDungeon  [UIButton]  \"Daily Dungeon\"", "game server: Mode.InformDailyDungeon",
            "UIDailyDungeon/_bgDungeonSelect/_slotDungeon_1  [UIButton]  \"Gold Dungeon\"  (disabled)",
            "UIDailyDungeon/_bgDungeonSelect/_slotDungeon_3  [UIButton]  \"Evolve Dungeon\"",
            "UIDailyDungeon/_bgDungeonLobby/_btnChallenge  [UIButton]  \"Challenge\"",
            "UISystemPopUp/_btnPopUpBg/_btnMentBg  [BTButton]  \"Enter the dungeon? One of today's tickets is used.\"",
        };
        for (int run = 1; run <= 2; run++)
            steps.AddRange(new[]
            {
                "game server: character 1 started daily dungeon 753010001, tickets used " + run + " of 2",
                "host> press UIModeDailyDungeonHUD/_btnOption",
                "game server: character 1 daily dungeon 753010001 left, score 0, exp +0, items: none",
                "type 3 6 open, tickets used " + run + " of 2", "UIDailyDungeon/_bgDungeonLobby/_btnChallenge  [UIButton]  \"Challenge\"",
            });
        steps.AddRange(new[]
        {
            "host> press _btnChallenge", "UISystemPopUp/_btnPopUpBg/_btnMentBg  [BTButton]  \"No tickets left today for this dungeon.\"",
            // The crafting stones' dungeon, kept to its clock's end: cleared, its rewards given.
            "host> press _slotDungeon_4", "game server: character 1 started daily dungeon 754010001, tickets used 1 of 2",
            "game server: character 1 daily dungeon 754010001 cleared, score 0, exp +50, items: 100310001 x1, 100230002 x1, 100410002 x5",
            // Its result screen, filled by the reply: its Return and the exp won on the level bar; Return back to the lobby.
            "UIModeResultDailyDungeon/_btnBgResultDetail/_btnReturn  [UIButton]  \"Return\"",
            "UIModeResultDailyDungeon/_btnBgResultDetail/_trResultDetail/_applyLevel/_imgExpBg/_progressExp  [UIProgressBar]  \"50%\"",
            "host> press UIModeResultDailyDungeon/_btnBgResultDetail/_btnReturn",
            "type 4 6 open, tickets used 1 of 2", "UIDailyDungeon/_bgDungeonLobby  [BTButton]  \"Crafting Stones Dungeon\"",
        });
        int[] at = HostProcess.InOrder(log, steps.ToArray());
        // Each start loaded the dungeon's field and its HUD, whose option left it; the third start is not sent.
        Assert.DoesNotContain("host: UIModeDailyDungeonHUD/_btnOption did not open", log);
        Assert.DoesNotContain("StartDailyDungeon", string.Join("\n", log.Split('\n')[at[^10]..at[^7]]));
    }

    [Fact]
    public void BossRaid_LockedBelowItsLevelShowsTheMessageAndKeepsTheList()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/boss-raid.txt" });
        HostProcess.NoQuit(log);
        int[] at = HostProcess.InOrder(log,
            "host> press _slot02/_btnMod#3", "host> list",
            "UISystemFadeOutPopUp/_upperCenterContainer/_btnWarning  [BTButton]");
        string screen = string.Join("\n", log.Split('\n').Skip(at[1] + 1).TakeWhile(l => !l.StartsWith("host>")));
        Assert.Contains("UIModList/UICommonBase/_upperLeftGroup/_btnPre", screen);
    }

    [Fact]
    public void BossRelay_EachStartSpendsADayTicketLoadsTheLevelAndLeavesBackToTheScreen_TheSixthIsRefused()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/boss-relay-entry.txt" }, environment: new[]
        {
            ("GAME_START_GOLD", "300"), ("GAME_START_GEMS", "50"), ("GAME_START_ITEMS", "100010002,100050001"),
        });
        HostProcess.NoQuit(log);
        var steps = new System.Collections.Generic.List<string>
        {
            "host> press UISystemPopUp/_btnPopUpBg/_btnOk", "game server: character 1 boss relay tickets used 0 of 5",
            "UISystemPopUp/_btnPopUpBg/_btnMentBg  [BTButton]  \"Start? One of today's tickets is used.\"",
        };
        for (int run = 1; run <= 5; run++)
            steps.AddRange(new[]
            {
                "game server: character 1 started boss relay, tickets used " + run + " of 5",
                "host> press UIModeBossRelayHUD/_upperRightContainer/_btnOption",
                "game server: character 1 boss relay tickets used " + run + " of 5", "UIBossRelay/_btnInfoOutBg/_btnStart  [UIButton]",
            });
        steps.AddRange(new[] { "host> press UIBossRelay/_btnInfoOutBg/_btnStart", "\"No tickets left today. Raise your VIP level to buy more?\"" });
        int[] at = HostProcess.InOrder(log, steps.ToArray());
        // Each run's level opened its HUD (the option button found, the run's score shown first); no stone is spent,
        // no enchant asked, and the sixth start is not sent.
        Assert.DoesNotContain("host: no open control", log);
        Assert.DoesNotContain("did not open", log);
        Assert.Contains("UIModeBossRelayHUD/_upperRightContainer/_txtScore  [SpriteText]  \"0\"", log);
        Assert.Contains("\"Leave and go back to the village? This run gives no reward.\"", log);
        Assert.DoesNotContain("game server: Item.Enchant", log);
        Assert.Equal(5, log.Split('\n').Count(l => l.StartsWith("game server: Mode.StartBossRelay")));
        Assert.DoesNotContain("Mode.StartBossRelay", string.Join("\n", log.Split('\n').Skip(at[^2])));
    }

    [Fact]
    public void Infinity_EachStartSpendsADayTicketAndLoadsTheArena_ARunToItsClockShowsItsResultAndRewards_TheSixthIsRefused()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/infinity-entry.txt" }, environment: new[]
        {
            ("GAME_START_GOLD", "300"), ("GAME_START_ITEMS", "100030002"),
        });
        HostProcess.NoQuit(log);
        var steps = new System.Collections.Generic.List<string>
        {
            "UISystemPopUp/_btnPopUpBg/_btnMentBg  [BTButton]  \"Not enough hero coins.\"", "game server: character 1 infinity tickets used 0 of 5",
            "UISystemPopUp/_btnPopUpBg/_btnMentBg  [BTButton]  \"Start? One of today's tickets is used.\"",
        };
        // Four runs: the Arena and its HUD (listed in the first), each left from its option back to infinity's screen.
        for (int run = 1; run <= 4; run++)
        {
            steps.Add("game server: character 1 started infinity, tickets used " + run + " of 5");
            if (run == 1) steps.Add("UIModeInfinityHUD/_upperCenterContainer/_imgTimeBg/_txtRound  [SpriteText]  \"Round 1\"");
            steps.AddRange(new[] { "host> press UIModeInfinityHUD/_upperRightContainer/_btnOption", "game server: character 1 infinity tickets used " + run + " of 5" });
        }
        steps.AddRange(new[]
        {
            // The fifth, kept to its clock: its result reported and rewarded, its screen, back to the village.
            "game server: character 1 started infinity, tickets used 5 of 5", "UIModeInfinityHUD/_upperCenterContainer/_imgTimeBg/_txtRound  [SpriteText]  \"Round 1\"",
            "game server: character 1 infinity ended at round 1, 0 monsters, 100 points (season 100), hero coins +5 (5), exp +20",
            "UIModeResultInfinity/_btnBg/_btnReturn  [UIButton]  \"OK\"", "host> press UIModeResultInfinity/_btnBg/_btnReturn",
            "UIProperty/UIBtnTitleHeroCoin/_btnProperty  [UIButton]  \"5\"", "UIVillageMenu/_lowerRightContainer/_btnBag",
            // In again: the run's points ranked, no ticket left, the sixth start refused by the game.
            "game server: character 1 infinity tickets used 5 of 5", "_scrListLeague1/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtScore  [SpriteText]  \"100 points\"",
            "host> press UIInfinity/_btnInfoOutBg/_btnStart", "\"No tickets left today. Raise your VIP level to buy more?\"",
        });
        HostProcess.InOrder(log, steps.ToArray());
        // No helmet evolved, no table row missed; five starts sent, the sixth not; the runs left from the HUD report nothing.
        Assert.DoesNotContain("game server: Item.EquipEvolve", log);
        Assert.DoesNotContain("The game data is damaged", log);
        Assert.DoesNotContain("did not open", log);
        Assert.Equal(5, log.Split('\n').Count(l => l.StartsWith("game server: Mode.StartInfinite")));
        Assert.Equal(1, log.Split('\n').Count(l => l.StartsWith("game server: Mode.ResultInfinite")));
    }
}
