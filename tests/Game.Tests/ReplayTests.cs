using Xunit;

// A stage replayed from its result as a player replays it (host/jobs/replay.txt after host/new-user.txt): the host as
// its own process with its own stand-in server, whose start exp keeps the clears within one level; checked by the
// server's lines and the screens' text.
public class ReplayTests
{
    [Fact]
    public void Replay_TwoStagesRestartedFromTheResult_TheThirdRefusedForStamina()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/replay.txt" }, environment: ("GAME_START_EXP", "2800"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "_userCharacter/_imgNameBg/_txtName  [SpriteText]  \"[#FFD146]Lv.8  Hero\"",
            "host: _btnAutoReplay is disabled",
            "game server: character 1 started stage 611010001, stamina 68 -> 66",
            "cleared stage 611010001 (first clear): gold +100, exp +60 (level 8), 1 item(s), stamina 62",
            // The replay: the field left and loaded again.
            "host> press _group/_btnRetry", "UICtnLoadingScene3/_btnOutRange  [UIButton]  \"Loading...\"",
            "game server: character 1 started stage 611010002, stamina 62 -> 60",
            "host> press _group/_btnRetry", "UICtnLoadingScene3/_btnOutRange  [UIButton]  \"Loading...\"",
            "game server: character 1 started stage 611010003, stamina 56 -> 46",
            "cleared stage 611010003 (first clear): gold +300, exp +180 (level 8), 1 item(s), stamina 6",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Not enough stamina to play the stage again.\"",
            "UIBtnTitleStamina/_btnProperty  [UIButton]  \"6 / 68\"");
        // Three stages started: the replay refused for stamina starts none.
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(log, "game server: character 1 started stage ").Count);
    }

    [Fact]
    public void Instant_TwoClearsForBoughtTickets_TheThirdRefusedForWantOfGems()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/instant.txt" },
            environment: new[] { ("GAME_START_STARS", "611010001,611010002,611010003,611010004"), ("GAME_START_GEMS", "20") });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "UISystemPopUp/_btnPopUpBg/_btnMentBg  [BTButton]  \"Spend 10 gems on 1 instant ticket(s)? (3 of 3 purchases left today)\"",
            "game server: character 1 bought 1 instant ticket(s) for 10 gems (1 of 3 today): tickets 1, gems 10",
            "game server: character 1 cleared stage 611010004 at once: gold +300, exp +200 (level 2), 1 item(s), stamina 55, tickets 0",
            "UIStageInstantComplete/_imgPopup/_btnOK",
            "game server: character 1 bought 1 instant ticket(s) for 10 gems (2 of 3 today): tickets 1, gems 0",
            "cleared stage 611010004 at once: gold +300, exp +200 (level 3), 1 item(s), stamina 49, tickets 0",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Not enough gems. Go to the gem shop?\"");
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, "Stage.InstantStage ").Count);
    }

    [Fact]
    public void AutoPlay_ThreePlaysSet_TheFirstClears_TheSecondIsAsked()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/auto-play.txt" },
            environment: new[] { ("GAME_START_GEMS", "30"), ("GAME_START_EXP", "2800"), ("GAME_START_STARS", "611010001,611010002,611010003,611010004") });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            // The auto-purchase of stamina: a charge's gems and stamina (table 80).
            "_btnAutoPurchase/_imgGem/_txtGemCount  [SpriteText]  \"x50\"", "_btnAutoPurchase/_imgStamina/_txtStaminaCount  [SpriteText]  \"x60\"",
            "UIContinuallyPlayingPopup/_btnBg/_btnCountPlaying/_btnCountBg/_txtCount  [SpriteText]  \"3\"",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Start auto-play? The stage is played again as often as set, buying stamina with gems when it runs out.\"",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Start auto-play? The stage is played again as often as set, while stamina lasts.\"",
            "game server: character 1 started stage 611010004, stamina 68 -> 66",
            "game server: character 1 cleared stage 611010004: gold +300, exp +200 (level 8), 1 item(s), stamina 62",
            // Auto-play goes on: the second play is asked (its stage code comes a load late, README).
            "game server: Stage.StartStage {",
            // A second run, endless, on stage 1-3: its first play leaves 12 stamina, too little for the next, and the
            // 30 gems buy no charge: the game's stop message, then auto-play's result popup with the run's totals.
            "UIContinuallyPlayingPopup/_btnBg/_btnCountPlaying/_btnCountBg/_txtCount  [SpriteText]  \"Endless\"",
            "game server: character 1 started stage 611010003, stamina 62 -> 52",
            "game server: character 1 cleared stage 611010003: gold +300, exp +180 (level 8), 1 item(s), stamina 12",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Auto-play stopped: not enough gems to buy stamina.\"",
            "UIContinuallyPlayingResultPopup/_btnBg/_btnConfirm  [UIButton]  \"OK\"",
            "UIContinuallyPlayingResultPopup/_btnBg/_txtPopupTitle  [SpriteText]  \"Auto play results\"",
            "UIContinuallyPlayingResultPopup/_btnBg/_stateItemScrollList/_imgItemScrollListBg/_txtItemScroll  [SpriteText]  \"Items won\"",
            "UIContinuallyPlayingResultPopup/_btnBg/_stateCharacterEXP/_txtCharacterEXP  [SpriteText]  \"EXP\"",
            "UIContinuallyPlayingResultPopup/_btnBg/_stateGold/_txtGold  [SpriteText]  \"Gold\"",
            "UIContinuallyPlayingResultPopup/_btnBg/_stateFairyDust/_txtFairyDust  [SpriteText]  \"Fairy powder\"",
            "UIContinuallyPlayingResultPopup/_btnBg/_stateStarPieces/_txtStarPiece  [SpriteText]  \"Luxury fairy powder\"",
            "UIContinuallyPlayingResultPopup/_btnBg/_stateCharacterEXP/_txtCharacterEXP_Count  [SpriteText]  \"180\"",
            "UIContinuallyPlayingResultPopup/_btnBg/_stateGold/_txtGold_Count  [SpriteText]  \"300\"",
            // Its OK, then the result's Return: back to the world map, the 30 gems kept.
            "UIBtnTitleStamina/_btnProperty  [UIButton]  \"12 / 68\"",
            "UIBtnTitleGem/_btnProperty  [UIButton]  \"30\"");
    }
}
