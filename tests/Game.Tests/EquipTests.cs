/*
 * Each test runs the host on a new-user script plus one job script, and gets the whole log back as
 * one string. It sets the starting gems, items and mail through environment pairs. The log is then
 * checked for UI dumps and game-server lines through HostProcess helpers. Regex counts of request
 * names show that every action the game refused sent nothing. InOrder hands back an array of
 * positions, which the option-change test uses as line indices to cut out one stretch of the log.
 */
using Xunit;

// The blacksmith's crafting that the bag's jobs leave (host/jobs/equip-levelup.txt, option-change.txt,
// transfer.txt, alchemy.txt), each played by
// the host as its own process after a new user's start, with the server set to give the items and gems the job needs.
public class EquipTests
{
    [Fact]
    public void LevelUp_OpensAfterStage4_TwoSwordsLevelled_TheThirdLevelWantsPowder()
    {
        // Powder traces as 100 shown at the start, then 40 for each of the first two level-ups,
        // which leaves the 20 shown. The last 20 then buys a partial step: item 6 stays at level 2
        // while its exp goes from 10 to 15, and powder ends at 0.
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
        // Exactly three level-up requests may appear in the whole log, so any further attempt sent
        // after the powder ran out would fail this count.
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(log, "Item.EquipLevelup ").Count);
    }

    [Fact]
    public void OptionChange_DrawnForStones_RevertedAndLocked_AMissingStoneBoughtForGems_AShortPurchaseAsksAgain_AnItemWithoutOptionsRefused()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/option-change.txt" },
            environment: new[] { ("GAME_START_GEMS", "30"), ("GAME_START_ITEMS", "100050002,100050002,100310001x2") });

        HostProcess.NoQuit(log);
        // Gems trace from the 30 given at the start: 20 after the first stone bought, then 10 and
        // 0 after the next two. That is why the last attempt finds neither stone nor gem and gets
        // error 9702. The returned positions are used below as line indices: at[9] is the purchase
        // that leaves 1 stone held, and at[11] the one that leaves 2.
        int[] at = HostProcess.InOrder(log,
            "UIItemOptionChange/_imgBG  [BTButton]  \"Options changed 0 times\"",
            "(0 locked) for 1 stone(s)",
            "UIItemOptionChange/_imgBG  [BTButton]  \"Options changed 1 times\"",
            "game server: character 1 reverted the options of item 5 (100050002)",
            "_imgMaterialBG  [BTButton]  \"/ 2\"",
            // One stone held, two needed: the game offers the other at its gem price, buys it, then sends the change.
            "UICount/_btnPopUpBg/_btnPriceBg  [BTButton]  \"10\"",
            "game server: character 1 bought 1 of item 100310001 for 0 gold and 10 gems; 2 held, gold 0, gems 20",
            "game server: character 1 changed the options of item 6 (100050002)",
            "UIBtnTitleGem/_btnProperty  [UIButton]  \"20\"",
            // None held, the count left at 1: one bought, and the game asks again before it sends the change.
            "game server: character 1 bought 1 of item 100310001 for 0 gold and 10 gems; 1 held, gold 0, gems 10",
            "UICount/_btnPopUpBg  [BTButton]  \"How many?\"",
            "game server: character 1 bought 1 of item 100310001 for 0 gold and 10 gems; 2 held, gold 0, gems 0",
            "game server: character 1 changed the options of item 6 (100050002)",
            // No stone and no gem left: the stones are refused, and no change is sent.
            "-> error 9702: 1 of item 100310001 cost 0 gold and 10 gems",
            "_txtSystem  [SpriteText]  \"This item has no option to change.\"",
            "host: _btnChange is disabled");
        // No option change may be sent between the two single-stone purchases. This shows that a
        // purchase still short of the two stones brings the count prompt back instead of sending
        // the change. The range end is exclusive, so the second purchase line is not searched.
        Assert.DoesNotContain("Item.OptionChange ", string.Join("\n", log.Split('\n')[at[9]..at[11]]));
        // Three changes in all: the stone draw on item 5, and one change on item 6 after each
        // purchase round. The refused attempts at the end must add none.
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(log, "Item.OptionChange ").Count);
        // The locked first option stays; the other is drawn again.
        Assert.Matches(@"options of item 6 \(100050002\) from (\d+),\d+ to \1,\d+ \(1 locked\)", log);
    }

    [Fact]
    public void Transfer_ThreeGlovesIntoOne_ForMarksAndGems_AMissingMarkPaidInGems_WornGearRefusedAsMaterial()
    {
        // The first transfer spends 10 of the 50 start gems, which the first regex checks as gems
        // 40. By the third transfer the marks show 0/0, so the missing mark costs 20 gems, and the
        // gem button then shows 20.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/transfer.txt" },
            environment: new[] { ("GAME_START_GEMS", "50"), ("GAME_START_ITEMS", "100050002,100050002,100050002,100050002,100230002x2") });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "_btnMentBg  [BTButton]  \"Choose the material first: worn gear can only take a transfer.\"",
            "_txtOptionChoiceCount  [SpriteText]  \"Options chosen 1/2\"",
            "game server: character 1 transferred item 5 (100050002) to item 6:",
            "UIEquipTransferResult/_imgBG/_txtTitle  [SpriteText]  \"Complete\"",
            "game server: character 1 transferred item 7 (100050002) to item 6:",
            "_groupMaterial/_imgSubBG  [BTButton]  \"0/0\"",
            "_btnMentBg  [BTButton]  \"Buy the 1 missing transfer mark(s) for 20 gems?\"",
            "game server: character 1 transferred item 8 (100050002) to item 6:",
            "UIBtnTitleGem/_btnProperty  [UIButton]  \"20\"");
        // The .* skips whatever is logged between the item numbers and the spend. Only the mark
        // count, the gem cost, the missing-mark price and the gems left are held fixed.
        Assert.Matches(@"transferred item 5 \(100050002\) to item 6: .*; spent 1 mark\(s\) and 10 gems \(0 for 0 missing mark\(s\)\); gems 40", log);
        Assert.Matches(@"transferred item 8 \(100050002\) to item 6: .*; spent 0 mark\(s\) and 20 gems \(20 for 1 missing mark\(s\)\); gems 20", log);
        // There are three material gloves and three transfers, so the worn-gear refusal at the
        // start must not have produced a request of its own.
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(log, "Item.Transfer ").Count);
    }

    [Fact]
    public void Alchemy_FromTheVillageAlert_SwordAndGlovesMadeForPowder_TheThirdWantsPowder()
    {
        // Powder runs from the 100 shown at the start to 70 after the first item (30 powder), then
        // to 20 after the second (50 powder). The third item's tooltip asks for 30, more than the
        // 20 held, so it must not be made.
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
        // LastIndexOf picks the final press of the tooltip's close button, so only the log from
        // that press on is searched. An alert line earlier in the run does not count.
        Assert.DoesNotContain("Equipment can be made by alchemy.", log.Substring(log.LastIndexOf("_TooltipHEAD/_btnClose")));
    }

    [Fact]
    public void Shards_ThreeGradeTabs_SwordAndHelmetMadeFromShards_TheGradeFourSwordWantsMore()
    {
        // The x25 suffix gives 25 of one item. The first slot shows 25 / 10, and each make takes
        // 10, leaving 15 and then 5. The second tab's slot then shows 5 / 30.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/shards.txt" }, environment: ("GAME_START_ITEMS", "100410002x25"));

        HostProcess.NoQuit(log);
        // Tab and Row are path fragments joined around each tab name, so every expected line names
        // a full control path.
        const string Tab = "UIPieceProducedItem/_imgBG/_imgSubBG/_tab/", Row = "/_scrList/Mover/UIPieceProducedItemRoot/slot/";
        HostProcess.InOrder(log,
            Tab + "_btnTab0  [UIStateToggleBtn]  (disabled)", Tab + "_btnTab1  [UIStateToggleBtn]", Tab + "_btnTab2  [UIStateToggleBtn]",
            "_btnTab0" + Row + "_slot0/UIPieceProducedItemSlotChild/_imgPBBG/_progress  [UIProgressBar]  \"25 / 10\"",
            "_btnTab0" + Row + "_txtTitle  [SpriteText]  \"Shardforged Gear - Made from Knight's Shards\"",
            "made piece of gear 100010021 (1 held) from 10 of 100410002; left: 100410002 x15",
            "UIPieceProducedItemResultPopup/_btnBg  [BTButton]  \"Shardforged Sword\"",
            "made piece of gear 100030021 (1 held) from 10 of 100410002; left: 100410002 x5",
            "_btnTab0" + Row + "_slot1/UIPieceProducedItemSlotChild/_btnMoveDungeon  [UIButton]",
            "_btnTab1" + Row + "_slot0/UIPieceProducedItemSlotChild/_imgPBBG/_progress  [UIProgressBar]  \"5 / 30\"",
            "host> press _btnCreate", "host: no open control is named _btnCreate",
            Tab + "_btnTab2  [UIStateToggleBtn]  (disabled)");
        // Only two shard makes are sent. With 5 left, no create button is open for the third item,
        // so no third request can appear.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, "Item.PieceProducedItem ").Count);
    }
}
