using Xunit;

public class PvpTests
{
    // host/jobs/pvp.txt: the daily shop's PvP good offers PvP; its screen opens with the hero's league as the server
    // keeps it (a new entrant's 1000 points, first of the season, 5 entries a day), both rankings; Start's wait room
    // connects to the PvP server, registers and waits, none paired; left, the server's wait ends (Mode.PVPLeave).
    [Fact]
    public void RealtimePvp_ScreenShowsTheLeague_WaitRoomRegistersAndWaits_LeftByModePVPLeave()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/pvp.txt" });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "\"Not enough PvP coins. Go to PvP?\"", "game server: character 1 PvP 1000 points, tickets used 0 of 5; ranking: 1. Hero 1000",
                            "UIPvp/UICommonBase/_upperLeftGroup/_txtTitle  [SpriteText]  \"PvP\"",
                            "_scrListLeague1/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtScore  [SpriteText]  \"1000 points\"",
                            "_scrListLeague2/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtName  [SpriteText]  \"Hero\"",
                            "_btnMentBg  [BTButton]  \"Look for an opponent?\"", "pvp server: character 1 (Hero) registered, waits in match 1",
                            "UIModePvpWaitRoom/_imgBg/_txtFinding  [SpriteText]  \"Looking for an opponent\"",
                            "game server: character 1 left PvP, its wait in match 1 ended", "UIPvp/_btnInfoOutBg/_btnStart  [UIButton]  \"Start\"");
        Assert.DoesNotContain("UIModePvpWaitRoom/_imgBg/_info2", log);
    }
}
