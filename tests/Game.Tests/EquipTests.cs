using Xunit;

// The blacksmith's crafting that the bag's part leaves (host/jobs/equip-levelup.txt, option-change.txt,
// transfer.txt, alchemy.txt), each played by
// the host as its own process after a new user's start, with the server set to give the items and gems the job needs.
public class EquipTests
{
    [Fact]
    public void LevelUp_OpensAfterStage4_TwoSwordsLevelled_TheThirdLevelWantsPowder()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/equip-levelup.txt" },
            environment: new[] { ("GAME_START_GEMS", "50"), ("GAME_START_ITEMS", "100010002,100010002"), ("GAME_WELCOME_MAIL", "2:0:1000,7:0:100") });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "cleared stage 611010004 (first clear)",
            "UIEquipLevelUp/UICommonBase/_upperRightGroup/UIBtnTitlePowder/_btnProperty  [UIButton]  \"100\"",
            "game server: character 1 levelled up item 5 (100010002) from level 1 to 2 (exp 10); spent 100 gold and 40 fairy powder",
            "UIEquipLevelUp/_imgBg  [BTButton]  \"Lv.2\"",
            "game server: character 1 levelled up item 6 (100010002) from level 1 to 2 (exp 10); spent 100 gold and 40 fairy powder",
            "UIBtnTitlePowder/_btnProperty  [UIButton]  \"20\"",
            "host: _btnCompose is disabled",
            "game server: character 1 levelled up item 6 (100010002) from level 2 to 2 (exp 15); spent 50 gold and 20 fairy powder; gold 1650, powder 0");
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(log, "Item.EquipLevelup ").Count);
    }

    [Fact]
    public void OptionChange_DrawnForStones_RevertedAndLocked_AnItemWithoutOptionsRefused()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/option-change.txt" },
            environment: ("GAME_START_ITEMS", "100050002,100050002,100310001x3"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "UIItemOptionChange/_imgBG  [BTButton]  \"Options changed 0 times\"",
            "(0 locked) for 1 stone(s)",
            "UIItemOptionChange/_imgBG  [BTButton]  \"Options changed 1 times\"",
            "game server: character 1 reverted the options of item 5 (100050002)",
            "_imgMaterialBG  [BTButton]  \"/ 2\"",
            "game server: character 1 changed the options of item 6 (100050002)",
            "_txtSystem  [SpriteText]  \"This item has no option to change.\"",
            "host: _btnChange is disabled");
        // The locked first option stays; the other is drawn again.
        Assert.Matches(@"options of item 6 \(100050002\) from (\d+),\d+ to \1,\d+ \(1 locked\)", log);
    }

    [Fact]
    public void Transfer_TwoGlovesIntoOne_ForMarksAndGems_WornGearRefusedAsMaterial()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/transfer.txt" },
            environment: new[] { ("GAME_START_GEMS", "50"), ("GAME_START_ITEMS", "100050002,100050002,100050002,100230002x2") });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "_btnMentBg  [BTButton]  \"Choose the material first: worn gear can only take a transfer.\"",
            "_txtOptionChoiceCount  [SpriteText]  \"Options chosen 1/2\"",
            "game server: character 1 transferred item 5 (100050002) to item 6:",
            "UIEquipTransferResult/_imgBG/_txtTitle  [SpriteText]  \"Complete\"",
            "game server: character 1 transferred item 7 (100050002) to item 6:",
            "_groupMaterial/_imgSubBG  [BTButton]  \"0/0\"");
        Assert.Matches(@"transferred item 5 \(100050002\) to item 6: .*; spent 1 mark\(s\) and 10 gems; gems 40", log);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, "Item.Transfer ").Count);
    }

    [Fact]
    public void Alchemy_FromTheVillageAlert_SwordAndGlovesMadeForPowder_TheThirdWantsPowder()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/alchemy.txt" },
            environment: new[] { ("GAME_START_ITEMS", "100410001"), ("GAME_WELCOME_MAIL", "7:0:100") });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "UICtnAlert/Offset/UIBtnAlert_1/UIBtnAlert  [UIButton]  \"Equipment can be made by alchemy.\"",
            "UIEquipAlchemy/UICommonBase/_upperRightGroup/UIBtnTitlePowder/_btnProperty  [UIButton]  \"100\"",
            "_btnMentBg  [BTButton]  \"Make this item for 30 fairy powder?\"",
            "game server: character 1 made item 6 (100010002) by alchemy, recipe 210110001",
            "UIBtnTitlePowder/_btnProperty  [UIButton]  \"70\"",
            "game server: character 1 made item 7 (100050002) by alchemy, recipe 210110002, options []; spent 50 fairy powder and 0 luxury fairy powder; powder 20",
            "UIBtnTitlePowder/_btnProperty  [UIButton]  \"20\"",
            "UIItemToolTip/_btnBg/_imgBg/_TooltipTAIL/_btnPowder  [UIButton]  \"30\"",
            "host> press UIItemToolTip/_btnBg/_imgBg/_TooltipHEAD/_btnClose");
        // The third press asks nothing and sends nothing; back in the village the alert is seen.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, "Item.AlchemyItem ").Count);
        Assert.DoesNotContain("Equipment can be made by alchemy.", log.Substring(log.LastIndexOf("_TooltipHEAD/_btnClose")));
    }
}
