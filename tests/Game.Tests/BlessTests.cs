using Xunit;

// Stage blessings as a player buys them (host/jobs/bless.txt after host/new-user.txt): the host as its own process
// against its own stand-in server, which gives the start gems of three blessings; and boss relay's ranking of two
// characters (host/jobs/ranking.txt), two accounts one after another against one server run in this process;
// checked by the server's lines and the screens' text.
public class BlessTests
{
    [Fact]
    public void Bless_TwoBlessingsPaidInGemsAndListedInTheStage_OneMoreThanTheGemsLeftRefused()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/bless.txt" }, environment: ("GAME_START_GEMS", "30"));

        HostProcess.NoQuit(log);
        const string buff = "UIPlayerStateBar/_upperLeftContainer/_btnStateBg/_scrListBuff/Mover/UIBuffSlotRoot/slot/_btnSlotBg";
        int[] at = HostProcess.InOrder(log,
            // Both blessings of the first stage charged by the server, and both listed on the field's HUD.
            "started stage 611010001, stamina 61 -> 59, blessings buff1_code 650100001 buff2_code 650100002 for 20 gems, gems 30 -> 10",
            buff, buff,
            "cleared stage 611010001",
            // The second stage: the second blessing costs more than the 10 gems left, so the game refuses it.
            "UIBtnTitleGem/_btnProperty  [UIButton]  \"10\"",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Not enough gems. Go to the gem shop?\"",
            "started stage 611010002, stamina 55 -> 53, blessings buff1_code 650100001 for 10 gems, gems 10 -> 0",
            buff,
            "cleared stage 611010002");
        // One blessing in the second stage's HUD: its list holds the one slot only.
        Assert.Single(log.Split('\n')[at[6]..at[8]], l => l.Contains("_scrListBuff/"));
    }

    [Fact]
    public void Ranking_TheSecondCharacterOfALeagueSeesBothInTheLeagueTab_ItselfAloneInTheFriendTab()
    {
        var (server, hosts) = HostProcess.InTurn(new[] { "--start-items", "100010002,100050001", "--start-gold", "100" },
            ("a", true, new[] { "new-user.txt", "jobs/ranking.txt" }), ("b", true, new[] { "new-user.txt", "jobs/ranking.txt" }));
        string first = hosts[0], second = hosts[1];
        HostProcess.InOrder(server,
            "boss relay ranking of league 1: 1. Hero 0",
            "boss relay ranking of league 1: 1. Hero 0, 1. Rival 0");
        const string row = "UIBossRelay/_btnListOutBg/_btnListInBg/_scrListLeague";
        HostProcess.InOrder(first, "host> press UISystemPopUp/_btnPopUpBg/_btnOk", row + "1/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtName  [SpriteText]  \"Hero\"");
        HostProcess.InOrder(second,
            "No enchant stone. Go to the Boss Relay, where stones are won?",
            row + "1/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtName  [SpriteText]  \"Hero\"",
            row + "1/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtName  [SpriteText]  \"Rival\"",
            "host> press UIBossRelay/_btnListOutBg/_btnTab2",
            row + "2/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtName  [SpriteText]  \"Rival\"");
        Assert.DoesNotContain(row + "2/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtName  [SpriteText]  \"Hero\"", second);
    }
}
