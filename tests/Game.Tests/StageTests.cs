using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The world map and story stages as a player plays them (host/jobs/stage.txt after host/new-user.txt): the
// host as its own process against its own stand-in server, checked by the server's lines and the screens' text.
public class StageTests
{
    [Fact]
    public void Stage_TwoStagesStartedWithStaminaSpentClearedAndTheNextOneOpened_TheThirdRefusedForStamina()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/stage.txt" });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            // The world map and the first stage's prepare screen, with its stamina cost.
            "UIWorldmap/_LCCtn/_btnStageInfoBg/_btnSingle",
            "UIStagePrepare/_imgCharacterBg/_btnStart  [UIButton]  \"6\"",
            // Started: the entry stamina spent on the server; cleared: the rest of it, gold, exp and the drop.
            "started stage 611010001, stamina 61 -> 59",
            "cleared stage 611010001 (first clear): gold +100, exp +60",
            // The result screen: the exp gained (60 of the level's 100) and the dropped item.
            "UIStageClearResult/_imgFrameBg/_btSecondBg/_imgExpBg/_progressExp  [UIProgressBar]  \"60%\"",
            "UIStageClearResult/_imgFrameBg/_group/_btnReturn",
            "_scrList/Mover/UIGetItemInStageRoot/slot/_btnBackground",
            // Back in the village, the world map selects the next stage, now open.
            "started stage 611010002, stamina 55 -> 53",
            "cleared stage 611010002 (first clear): gold +200, exp +120",
            // The third stage needs more stamina than is left: the game keeps its start button disabled.
            "host: _btnStart is disabled",
            "UIStagePrepare/_imgCharacterBg/_btnStart  [UIButton]  \"50\"  (disabled)");
        Assert.DoesNotContain("started stage 611010003", log);
    }

    [Fact]
    public void ClearCards_StageFourOffersItsCards_OnePickedOnEachOfTwoClears_ASecondCardPastThePickCountTurnsNone()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/clear-cards.txt" },
            environment: new[] { ("GAME_START_STARS", "611010001,611010002,611010003"), ("GAME_START_EXP", "300") });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "started stage 611010004, stamina 63 -> 61",
            "offered the clear reward cards of stage 611010004",
            "cleared stage 611010004 (first clear)",
            // The result's four cards, one pick left; after it none, and OK shows.
            "UIStageRewardNew/_btnOutBg  [BTButton]  \"1\"",
            "UIStageRewardNew/_btnOutBg  [BTButton]  \"0\"",
            "UIStageRewardNew/_btnOutBg/_btnOk  [UIButton]",
            // OK: a card of the offer taken, once; the result then offers its return.
            "took 1 of 4 clear reward cards of stage 611010004",
            "Stage.RewardStage {\"user_seq\":1, \"server_id\":1, \"character_seq\":1, \"clear_reward\":1",
            "UIStageClearResult/_imgFrameBg/_group/_btnRetry",
            // The second clear: the stage's cards offered anew, one taken.
            "started stage 611010004, stamina 57 -> 55",
            "offered the clear reward cards of stage 611010004",
            "took 1 of 4 clear reward cards of stage 611010004",
            "UIStageClearResult/_imgFrameBg/_group/_btnRetry");
        // The card tapped past the pick count sent nothing.
        Assert.Equal(2, Regex.Matches(log, "Stage.RewardStage ").Count);
        // Each start offers the row's four cards in a drawn order; the pick takes the offer's first card, added to what
        // the first clear gave when it is the same item.
        string[] row = { "100220002 x1", "100220003 x3", "100230001 x1", "100250001 x2" };
        string[][] offers = Regex.Matches(log, @"offered the clear reward cards of stage 611010004: (.+)")
                                 .Select(m => m.Groups[1].Value.Trim().Split(", ")).ToArray();
        Match[] taken = Regex.Matches(log, @"took 1 of 4 clear reward cards of stage 611010004: (\d+ x(\d+)) \(item \d+; (\d+) held\); gems 0").ToArray();
        Assert.Equal(2, offers.Length);
        Assert.Equal(2, taken.Length);
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(row, offers[i].Order());
            Assert.Equal(offers[i][0], taken[i].Groups[1].Value);
        }
        int Count(int i) => int.Parse(taken[i].Groups[2].Value);
        int Held(int i) => int.Parse(taken[i].Groups[3].Value);
        Assert.Equal(Count(0), Held(0));
        Assert.Equal(Count(1) + (offers[1][0] == offers[0][0] ? Count(0) : 0), Held(1));
    }

    [Fact]
    public void ChooseStage_TheAreasButtonsListItsStages_1_1ChosenAndStarted_TheLastOpenOneRefusedForLevel()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/choose-stage.txt" },
            environment: ("GAME_START_STARS", "611010001,611010002"));

        HostProcess.NoQuit(log);
        const string Stages = "UIWorldmap/_stageAreaContainer/UIArea1/_stages/";
        HostProcess.InOrder(log,
            Stages + "_stage1/UIBtnStage1_611010001/_btnStage  [UIButton]  \"1\"",
            Stages + "_stage2/UIBtnStage2_611010002/_btnStage  [UIButton]  \"2\"",
            Stages + "_stage3/UIBtnStage3_611010003/_btnStage  [UIButton]",
            Stages + "_stage4/UIBtnStage4_611010004/_btnStage  [UIButton]",
            // The last open stage, selected, asks for level 2.
            "host> press _btnSingle", "UISystemPopUp/_btnPopUpBg/_btnMentBg  [BTButton]  \"Reach level 2 to enter this stage.\"",
            "host> press UIBtnStage1_611010001/_btnStage",
            // Start tapped before the hero's preview is made is disabled; tapped again once it is, it starts.
            "host> press _btnStart", "host: _btnStart is disabled",
            "UIStagePrepare/_imgStageNameBg/_txtStageName  [SpriteText]  \"Forest Path\"",
            "started stage 611010001, stamina 61 -> 59");
        Assert.DoesNotContain("started stage 611010003", log);
    }
}

