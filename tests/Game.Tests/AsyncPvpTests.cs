using System;
using Xunit;

// Async PvP (the league) as two players play it against one server, made friends as the party job makes them:
// the first, an Archer, reaches the league screen from the daily shop's league good, challenges the other's
// stored character, plays the match out on auto and comes back to the village with the result the server
// answered; the league's ranking then lists both by their points, and so does the friends' (the asker and its friend).
public class AsyncPvpTests
{
    [Fact]
    public void League_AnArcherChallengesAStoredCharacter_TheMatchRunsOutAsALoss_TheNextChallengeIsRefusedWithoutATicket_TheRankingListsBoth()
    {
        var (server, hosts) = HostProcess.InTurn(new string[0],
            ("ally", true, new[] { "jobs/friends-ally.txt" }),
            ("hero", true, new[] { "jobs/new-class.txt", "jobs/class-archer.txt", "jobs/new-class-hero.txt", "jobs/party-befriend.txt" }),
            ("ally", false, new[] { "jobs/login.txt", "jobs/friends-accept.txt", "jobs/async-pvp-opponent.txt" }),
            ("hero", false, new[] { "jobs/login.txt", "jobs/async-pvp.txt" }));
        HostProcess.InOrder(server, "created character 2 'Hero' class 300000002",
            "character 2 async PvP: 0 points, rank 1 of 2; opponents Ally 0", "Mode.InformAsyncPvps {",
            "Mode.InformPVPUser {\"user_seq\":2, \"server_id\":1, \"character_seq\":1,",
            "character 2 challenged character 1, async PvP tickets used 1 of 1", "Mode.JoinAsyncPvp {",
            "character 2 lost against character 1: 2 points (2), rank 1 -> 1, 2 league coins (2)", "Mode.ResultAsyncPvp {\"user_seq\":2, \"server_id\":1, \"character_seq\":2, \"result\":2,",
            "character 2 async PvP: 2 points, rank 1 of 2; opponents Ally 0");
        // The scene's steps ask for the opponent and join once each: one ticket spent; the refused challenge sends nothing.
        Assert.Single(Array.FindAll(server.Split('\n'), l => l.Contains("Mode.JoinAsyncPvp {")));
        Assert.Single(Array.FindAll(server.Split('\n'), l => l.Contains("Mode.InformPVPUser {")));
        HostProcess.InOrder(hosts[3],
            "_scrListLeague1/Mover/UIAsyncPvpChallengeSlotRoot/slot/_btnBg/_txtName  [SpriteText]  \"Ally\"",
            "host> press _btnChallenge", "UISystemPopUp/_btnPopUpBg/_btnMentBg  [BTButton]  \"Challenge this player? A ticket is spent.\"",
            "host> until UIAsyncPvpHud", "UIAsyncPvpHud/_upperRightContainer/_btnStateBg",
            "UIAsyncPvpResult/_btnBg/_btnReturn  [UIButton]  \"Return\"", "host> press _btnReturn", "UIVillageMenu/_upperRightContainer/_btnTodayShop",
            "UIBtnTitleAsyncLeagueCoin/_btnProperty  [UIButton]  \"2\"", "host> press _btnChallenge",
            "\"No tickets left today. Raise your VIP level to buy more?\"", "host> press _btnTab2",
            "_scrListLeague2/Mover/UIAsyncPvpRankSlotRoot/slot/_btnSlotBg/_btnBg/_txtBattlePoint  [SpriteText]  \"2 points\"",
            "_scrListLeague2/Mover/UIAsyncPvpRankSlotRoot/slot/_btnSlotBg/_btnBg/_txtName  [SpriteText]  \"Ally\"", "host> press _btnTab3",
            "_scrListLeague3/Mover/UIAsyncPvpRankSlotRoot/slot/_btnSlotBg/_btnBg/_txtName  [SpriteText]  \"Hero\"",
            "_scrListLeague3/Mover/UIAsyncPvpRankSlotRoot/slot/_btnSlotBg/_btnBg/_txtName  [SpriteText]  \"Ally\"");
        Assert.DoesNotContain("did not open", hosts[3]);
    }
}
