using System.Threading.Tasks;
using Xunit;

public class PvpTests
{
    // Real-time PvP against one server. host/jobs/pvp.txt: Hero alone; the daily shop's PvP good offers PvP, its screen
    // shows the league as the server keeps it (a new entrant's 1000 points, first of the season, 5 entries a day), Start's
    // wait room registers on the PvP server and waits, none paired; left, the server's wait ends (Mode.PVPLeave). Then
    // Hero and Ally at once (pvp-match.txt): paired, the wait room's count down, the PvP map with both, the clock's
    // judgement a draw, the result screens; a second match (pvp-win.txt, pvp-leave.txt) that Ally leaves: Ally's loss,
    // Hero's win, the new points in both one's ranking.
    [Fact]
    public void RealtimePvp_AloneWaitsAndLeaves_APairPlaysToTheClocksDraw_ThenALeaverLoses()
    {
        string alone = null, hero = null, ally = null;
        string server = HostProcess.WithServer(new string[0], player =>
        {
            alone = player("hero", true, "new-user.txt", "jobs/pvp.txt");
            var allyRun = Task.Run(() => player("ally", true, "jobs/friends-ally.txt", "jobs/pvp-match.txt", "jobs/pvp-leave.txt"));
            hero = player("hero", false, "jobs/login.txt", "jobs/pvp-match.txt", "jobs/pvp-win.txt");
            ally = allyRun.Result;
        }, frames: 100_000_000, minutes: 15);

        HostProcess.InOrder(alone, "\"Not enough PvP coins. Go to PvP?\"", "UIPvp/UICommonBase/_upperLeftGroup/_txtTitle  [SpriteText]  \"PvP\"",
                            "_scrListLeague1/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtScore  [SpriteText]  \"1000 points\"",
                            "_scrListLeague2/Mover/UICommonModeSlotRoot/slot/_btnSlotBg/_txtName  [SpriteText]  \"Hero\"",
                            "_btnMentBg  [BTButton]  \"Look for an opponent?\"", "UIModePvpWaitRoom/_imgBg/_txtFinding  [SpriteText]  \"Looking for an opponent\"",
                            "UIPvp/_btnInfoOutBg/_btnStart  [UIButton]  \"Start\"");
        Assert.DoesNotContain("UIModePvpWaitRoom/_imgBg/_info2", alone);
        HostProcess.InOrder(server, "game server: character 1 PvP 1000 points, tickets used 0 of 5; ranking: 1. Hero 1000",
                            "pvp server: character 1 (Hero, 1000 points) registered, waits in match 1 for an opponent",
                            "game server: character 1 left PvP, its wait in match 1 ended", "in match 2, max HP 120 and 120",
                            "Mode.PVPMatched", "Mode.PVPMatched",
                            "pvp server: match 2 judged (end 1): ", "in match 3", "pvp server: character 2 ended match 3 before its judgement",
                            "pvp server: match 3 judged (end 2): ", "ranking: 1. Hero 1016, 2. Ally 984");
        Assert.Matches(@"match 2 judged \(end 1\): (Hero|Ally) 120 of 120 HP, 0 lives lost, (Hero|Ally) 120 of 120 HP, 0 lives lost; a draw", server);
        Assert.Matches(@"match 3 judged \(end 2\): [^\n]*; Hero wins", server);
        Assert.Contains("Hero draw 1000 points (0), 0 wins 0 losses, PvP coins +10 (10), exp +10", server);
        Assert.Contains("Ally lose 984 points (-16), 0 wins 1 losses, PvP coins +5 (15), exp +5", server);
        Assert.Contains("Hero win 1016 points (16), 1 wins 0 losses, PvP coins +10 (20), exp +10", server);
        foreach (string log in new[] { alone, hero, ally })
            HostProcess.NoQuit(log);
        // Each sees the other in the wait room and in the map's bars, its result screen (the draw's points, then Hero's
        // win, Ally's loss); PvP's ranking then lists both by their points, and its league each one's points and record.
        HostProcess.InOrder(hero, "\"An opponent is found. The match starts soon.\"", "_info2/_txtName  [SpriteText]  \"[#FFD146]Lv.1  Ally\"",
                            "_upperRightContainer/_imgClassBg/_imgNickBg/_txtNick  [SpriteText]  \"Ally\"", "_btResultBg  [BTButton]  \"1,000\"",
                            "_btResultBg  [BTButton]  \"1,016\"", "_txtName  [SpriteText]  \"Hero\"", "_txtScore  [SpriteText]  \"1016 points\"",
                            "_txtName  [SpriteText]  \"Ally\"", "_txtScore  [SpriteText]  \"984 points\"",
                            "_txtPointValue  [SpriteText]  \"1,016  points\"", "_txtWinValue  [SpriteText]  \"1 wins\"");
        HostProcess.InOrder(ally, "_info2/_txtName  [SpriteText]  \"[#FFD146]Lv.1  Hero\"",
                            "_upperRightContainer/_imgClassBg/_imgNickBg/_txtNick  [SpriteText]  \"Hero\"", "_btResultBg  [BTButton]  \"1,000\"",
                            "_btResultBg  [BTButton]  \"984\"", "_txtScore  [SpriteText]  \"1016 points\"", "_txtScore  [SpriteText]  \"984 points\"",
                            "_txtDefeatValue  [SpriteText]  \"1 losses\"", "_txtPointValue  [SpriteText]  \"984  points\"");
    }
}
