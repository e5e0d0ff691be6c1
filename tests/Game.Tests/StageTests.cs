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
            "cleared stage 611010004 (first clear)",
            // The result's four cards, one pick left; after it none, and OK shows.
            "UIStageRewardNew/_btnOutBg  [BTButton]  \"1\"",
            "UIStageRewardNew/_btnOutBg  [BTButton]  \"0\"",
            "UIStageRewardNew/_btnOutBg/_btnOk  [UIButton]",
            // OK: the first card of the offer taken, once; the result then offers its return.
            "took 1 of 4 clear reward cards of stage 611010004: 100220003 x3 (item 6; 3 held); gems 0",
            "Stage.RewardStage {\"user_seq\":1, \"server_id\":1, \"character_seq\":1, \"clear_reward\":1",
            "UIStageClearResult/_imgFrameBg/_group/_btnRetry",
            // The second clear: the stage's cards offered anew, one taken and added to the stack the first gave.
            "started stage 611010004, stamina 57 -> 55",
            "took 1 of 4 clear reward cards of stage 611010004: 100220003 x3 (item 6; 6 held); gems 0",
            "UIStageClearResult/_imgFrameBg/_group/_btnRetry");
        // The card tapped past the pick count sent nothing.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, "Stage.RewardStage ").Count);
    }
}
