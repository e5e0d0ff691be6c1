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
            "_group/_btnRetry  [UIButton]",
            // The replay: the field left and loaded again, which asks the server to start a stage.
            "Stage.StartStage {\"user_seq\":1, \"server_id\":1, \"character_seq\":1, \"stage_code\":0",
            "UIBtnTitleStamina/_btnProperty  [UIButton]  \"62 / 68\"",
            "game server: character 1 started stage 611010002, stamina 62 -> 60",
            "Stage.StartStage {\"user_seq\":1, \"server_id\":1, \"character_seq\":1, \"stage_code\":0",
            "game server: character 1 started stage 611010003, stamina 56 -> 46",
            "cleared stage 611010003 (first clear): gold +300, exp +180 (level 8), 1 item(s), stamina 6",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Not enough stamina to play the stage again.\"",
            "UIBtnTitleStamina/_btnProperty  [UIButton]  \"6 / 68\"");
        Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(log, "Stage.StartStage ").Count);
    }
}
