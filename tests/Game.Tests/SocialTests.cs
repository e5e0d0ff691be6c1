using System;
using Xunit;

// Mail, friends and the guild, played through the host from the village (host/jobs/mail.txt,
// friends*.txt, guild*.txt); the players' goods and lists are read from the server's lines and the screens.
public class SocialTests
{
    [Fact]
    public void Mail_TwoTakenOneByOne_TheRestAtOnce_TheGoodsChange()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/mail.txt" }, environment: ("GAME_WELCOME_MAIL", "2:0:1000,3:0:30,4:0:5,7:0:100"));
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "mail 1 to character 1 'Hero': kind 2 x1000", "Post.InformPosts",
            "took mail 1 (kind 2 x1000): gold 1000, gems 0", "Post.AcceptPost",
            "took mail 2 (kind 3 x30): gold 1000, gems 30", "Post.AcceptPost",
            "UIBtnTitleGold/_btnProperty  [UIButton]  \"1,000\"", "UIBtnTitleGem/_btnProperty  [UIButton]  \"30\"",
            "took mail 3", "took mail 4", "Post.AcceptAllPosts {",
            "_btnAllGet  [UIButton]  \"Take all\"  (disabled)", "UIBtnTitleHeroCoin/_btnProperty  [UIButton]  \"5\"",
            "host: _btnAllGet is disabled");
    }

    [Fact]
    public void Friends_ThreePlayers_AskAcceptRefuseGiveStaminaDelete()
    {
        var (server, hosts) = HostProcess.InTurn(new string[0],
            ("ally", true, new[] { "jobs/friends-ally.txt" }),
            ("bard", true, new[] { "jobs/friends-bard.txt" }),
            ("hero", true, new[] { "new-user.txt", "jobs/friends.txt" }),
            ("ally", false, new[] { "jobs/login.txt", "jobs/friends-accept.txt" }),
            ("bard", false, new[] { "jobs/login.txt", "jobs/friends-refuse.txt" }),
            ("hero", false, new[] { "jobs/login.txt", "jobs/friends-hero.txt", "jobs/logout.txt" }));
        HostProcess.InOrder(server,
            "'Hero' looked for 'Nobody': nobody has that name",
            "'Hero' asked 'Ally' to be friends", "'Hero' asked 'Bard' to be friends",
            "'Ally' and 'Hero' are friends", "'Ally' gave 'Hero' 1 stamina", "to character 3 'Hero': kind 6 x1",
            "'Bard' refused 'Hero'", "'Bard' asked 'Hero' to be friends",
            "'Hero' and 'Bard' are friends; 'Hero' has [Ally, Bard]",
            "(kind 6 x1): gold 0, gems 0, items 4, stamina 62",
            "'Hero' deleted 'Ally'; 'Hero' has [Bard]");
        // The friend list's info on Ally: Ally's account as the server keeps it, a Knight of level 1 in its start gear; a
        // friend already, so no request is offered.
        Assert.Contains("game server: character 1's account shown: 'Ally' class 300000001 level 1 gear score 0 wearing 100010001, 100030001, 100040001, 100020001", server);
        HostProcess.InOrder(hosts[5], "host> press _btnInform", "UIOtherPlayerCharactersInfo/_imgBg/_btnRequestFriend  [UIButton]  \"Add Friend\"  (disabled)",
            "_btnSlotBg/_txtLevelClass  [SpriteText]  \"[#FFF799]Lv.1 Knight\"", "UIOtherPlayerEquipInfo/_imgCharacterBg/_imgNameBg/_txtName  [SpriteText]  \"[#FFD146]Lv.1  Ally\"",
            "host> press UIOtherPlayerCharactersInfo/UICommonBase/_upperLeftGroup/_btnPre", "UIFriend/_btnTabBg1");
        Assert.Contains("\"Nobody has that name.\"", hosts[2]);
        Assert.Contains("_btnStamina  [UIButton]  \"23:5", hosts[3]);  // given: the button waits a day
        // The stamina taken is kept: the next login shows it past the level's limit.
        HostProcess.InOrder(hosts[5], "host> press _btnInBg/_btnLogout", "UIProperty/UIBtnTitleStamina/_btnProperty  [UIButton]  \"62 / 61\"");
        // The second tap on the given friend's stamina button sends nothing: the game waits a day.
        Assert.Single(Array.FindAll(server.Split('\n'), l => l.Contains("Friend.GiveStamina {")));
    }

    [Fact]
    public void Guild_TheScreenAsTheVillageReachesIt_RankingSearchRecommendOwnGuild()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/guild.txt" });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "host> press _btnGuild", "Guild.Inform {", "Guild.Ranks {", "host> type _tefSearch",
            "Guild.Search {\"user_seq\":1, \"server_id\":1, \"character_seq\":1, \"guild_name\":\"Knights\"", "Guild.Recommend {",
            "host> press _btnTab3", "Guild.Inform {");
        // The empty name is the game's own refusal: only the named search reaches the server.
        Assert.Single(Array.FindAll(log.Split('\n'), l => l.Contains("Guild.Search {")));
    }

    [Fact]
    public void Guild_Players_AskAcceptRejectGradeHandOverCloseLeaveExileBreakUp()
    {
        var (server, hosts) = HostProcess.InTurn(new[] { "--guild", "Knights:Rival" },
            ("rival", true, new[] { "jobs/guild-rival.txt" }),
            ("hero", true, new[] { "new-user.txt", "jobs/guild-hero.txt" }),
            ("bard", true, new[] { "jobs/friends-bard.txt", "jobs/guild-bard.txt" }),
            ("rival", false, new[] { "jobs/login.txt", "jobs/guild-master.txt" }),
            ("bard", false, new[] { "jobs/login.txt", "jobs/guild-bard.txt" }),
            ("hero", false, new[] { "jobs/login.txt", "jobs/guild-leave.txt" }),
            ("rival", false, new[] { "jobs/login.txt", "jobs/guild-destroy.txt" }));
        HostProcess.InOrder(server,
            "'Rival' is in guild 'Knights' by the settings; members: Rival (grade 1)",
            "'Hero' looked for guild 'Nobody': no guild has that name", "'Hero' looked for guild 'Knights': Knights",
            "'Hero' asked to join guild 'Knights'; members: Rival (grade 1), Hero (asking)", "Guild.Join {",
            "'Hero' took back the request", "'Hero' asked to join guild 'Knights'", "Guild.Recommend {",
            "'Bard' asked to join guild 'Knights'; members: Rival (grade 1), Hero (asking), Bard (asking)", "Guild.Offers {",
            "'Rival' took 'Hero' into guild 'Knights'", "'Rival' turned 'Bard' away from guild 'Knights'",
            "'Rival' gave 'Hero' grade 2 in guild 'Knights'; members: Rival (grade 1), Hero (grade 2)",
            "'Rival' gave 'Hero' grade 1 in guild 'Knights'; members: Rival (grade 2), Hero (grade 1)", "Guild.News {",
            "'Bard' asked to join guild 'Knights'",
            "'Hero' gave 'Rival' grade 1 in guild 'Knights'; members: Rival (grade 1), Hero (grade 2), Bard (asking)",
            "'Hero' left guild 'Knights'; members: Rival (grade 1), Bard (asking)",
            "guild ranking for 'Hero': Knights (points 1)",
            "'Rival' changed guild 'Knights': open 0, emblem 361000002, notice 'Apply and wait for the master'",
            "'Rival' took 'Bard' into guild 'Knights'; members: Rival (grade 1), Bard (grade 6)",
            "'Rival' exiled 'Bard' from guild 'Knights'; members: Rival (grade 1)",
            "'Rival' broke up guild 'Knights'; guilds left: 0", "guild ranking for 'Rival': no guild");
        // The members tab's Info on Hero (Mode.InformOterhPlayerList): Hero's characters, in Knights (two members now), and Hero's gear.
        Assert.Contains("game server: character 2's account shown: 'Hero' class 300000001 level 1 gear score 0 wearing 100010001, 100030001, 100040001, 100020001", server);
        HostProcess.InOrder(hosts[3], "host> press _btnInfo#2", "_btnSlotBg/_txtLevelClass  [SpriteText]  \"[#FFF799]Lv.1 Knight\"",
            "UIOtherPlayerEquipInfo/_imgCharacterBg/_imgNameBg/_txtName  [SpriteText]  \"[#FFD146]Lv.1  Hero\"",
            "_imgBg/_txtGuildName  [SpriteText]  \"Knights\"", "_imgBg/_txtGuildUserCount  [SpriteText]  \"2/30\"",
            "host> press UIOtherPlayerCharactersInfo/UICommonBase/_upperLeftGroup/_btnPre", "host> press _btnAgree#2");
        Assert.Contains("[#452E0E] Hero\"", hosts[5]);                     // Hero's own guild lists Hero
        // A second vice master is the game's own refusal: not sent. Hero, gone, is not let into the guild chat again.
        Assert.Contains("UISystemPopUp/_btnPopUpBg  [BTButton]  \"Vice master\"", hosts[5]);
        Assert.Equal(3, Array.FindAll(server.Split('\n'), l => l.Contains("Guild.ChangeGrade {")).Length);
        Assert.DoesNotContain("refused: guild", server);
        Assert.Contains("_txtNews  [SpriteText]  \"Hero joined the guild.\"", hosts[3]);
        Assert.Contains("_txtNews  [SpriteText]  \"Rival exiled Bard.\"", hosts[6]);
        // The emblem picker's next page, with both emblems on the first page, keeps the picker there: the second is picked.
        HostProcess.InOrder(hosts[6], "host> press _btnNextPage", "host> press _btnEmblemSlot2", "host> press _btnSave");
        // The empty search and the master's break-up while Bard is in are the game's own refusals: not sent.
        Assert.Equal(2, Array.FindAll(server.Split('\n'), l => l.Contains("Guild.Search {")).Length);
        Assert.Single(Array.FindAll(server.Split('\n'), l => l.Contains("Guild.Destroy {")));
    }
}
