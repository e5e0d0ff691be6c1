using System.Linq;
using Xunit;

// The bag and the crafting jobs (host/jobs/inventory.txt, crafting.txt, extract.txt, extract-all.txt,
// evolve-material.txt), each played by the host as its own process after a new user's start, with the server
// set to give the new character more items.
public class InventoryTests
{
    static readonly (string, string)[] StartSet =
    {
        ("GAME_START_GOLD", "300"),
        ("GAME_START_GEMS", "50"),
        ("GAME_START_ITEMS", "100010002,100050001,100220003x5,100230001x2,100240001x2,100250001,100270001"),
    };

    [Fact]
    public void Bag_EquipsSellsGrowsUsesAndOpensBoxes()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/inventory.txt", "jobs/logout.txt" }, environment: StartSet);

        HostProcess.NoQuit(log);
        int[] at = HostProcess.InOrder(log,
            // The login's status: the level row's 12 attack and 6 defense, the Recruit Sword's 10-14, the helmet's 5 and the armour's 8.
            "game server: character 1 status Weapon_AtkMin 22, Weapon_AtkMax 26, Armor_Def 19",
            "host> press _btnBag",
            "_txtDetailStatus_Attack/_txtValue  [SpriteText]  \"22 ~ 26\"", "_txtDetailStatus_Defense/_txtValue  [SpriteText]  \"19\"",
            "_txtDetailStatus_CriticalChance/_txtValue  [SpriteText]  \"5%\"", "_txtDetailStatus_CriticalDamage/_txtValue  [SpriteText]  \"150%\"",
            "_txtDetailStatus_SkillDamage/_txtValue  [SpriteText]  \"100%\"",
            "game server: character 1 wears item 5 (100010002), item 1 back in the bag",
            "_txtDetailStatus_Attack/_txtValue  [SpriteText]  \"27 ~ 33\"",
            "game server: character 1 wears item 1 (100010001), item 5 back in the bag",
            "game server: character 1 wears item 6 (100050001)",
            "_txtDetailStatus_Attack/_txtValue  [SpriteText]  \"22 ~ 26\"", "_txtDetailStatus_Defense/_txtValue  [SpriteText]  \"22\"",
            "game server: character 1 sold 1 of item 5 (100010002) for 120 gold; gold 420",
            "game server: character 1 opened bag page 220110002 for 50 gems; gems 0",
            "host> press UIBag/_btnBagOutBg/_btnBagInBg/_imgPageBg/_btnRight",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Not enough gems. Go to the gem shop?\"",
            "host> press UISystemPopUp/_btnPopUpBg/_btnCancel",
            "game server: character 1 used item 8 (100230001): 10 stamina, stamina 61 -> 71",
            "game server: character 1 opened box 100240001 with 1 key(s): 2 of 1002",
            "UIOpenBox/_btnBg  [BTButton]",
            "UIOpenBoxKeyBuyPopup/_btnPopUpBg  [BTButton]  \"40\"",
            "game server: character 1 bought 1 key(s) 100250001 for 40 gold; gold 380",
            "game server: character 1 opened box 100240001 with 1 key(s): 2 of 1002",
            // The potion's stamina is kept: the next login shows it past the level's limit.
            "host> press _btnInBg/_btnLogout", "UIProperty/UIBtnTitleStamina/_btnProperty  [UIButton]  \"71 / 61\"");
        // The third page, with too few gems, is refused by the game: nothing is asked of the server.
        Assert.DoesNotContain("Item.AddInven", string.Join("\n", log.Split('\n')[at[15]..at[17]]));
    }

    [Fact]
    public void Blacksmith_EnchantsTwoItemsRefusesWithTooLittleGoldAndEvolves()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/crafting.txt" }, environment: StartSet.Select(e => e.Item1 == "GAME_START_GOLD" ? (e.Item1, "400") : e).ToArray());

        HostProcess.NoQuit(log);
        int[] at = HostProcess.InOrder(log,
            // The worn armour's +1 (table 81's def_up): the window's defence 19 to 20.
            "game server: character 1 enchant of item 3 (100040001) succeeded: +1; spent 100 gold and 1 stone(s); gold 300",
            "UIEquipEnchant/_imgBG/_groupTargetItem/_imgBG  [BTButton]  \"Recruit Armour+1\"", "_txtDetailStatus_Defense/_txtValue  [SpriteText]  \"20\"",
            "UIEquipEnchant/_imgBG/_groupTargetItem/_imgBG  [BTButton]  \"Squire Sword+0\"",
            "game server: character 1 enchant of item 5 (100010002) succeeded: +1; spent 100 gold and 1 stone(s); gold 200",
            "UIEquipEnchant/_imgBG/_groupTargetItem/_imgBG  [BTButton]  \"Squire Sword+1\"",
            "host> press _btnEnchant",
            "host> press UIEquipEnchant/UICommonBase/_upperLeftGroup/_btnPre",
            "game server: character 1 enchant of item 1 (100010001) succeeded: +1; spent 100 gold and 1 stone(s); gold 100",
            "game server: character 1 status Weapon_AtkMin 23, Weapon_AtkMax 27, Armor_Def 20",
            "UIEquipEnchant/_imgBG/_groupTargetItem/_imgBG  [BTButton]  \"Recruit Sword+1\"",
            "_txtDetailStatus_Attack/_txtValue  [SpriteText]  \"23 ~ 27\"",
            "UIEquipEvolve/_btnOutBg  [BTButton]  \"Knight Sword +1\"",
            // The evolve crystal's quick moves: the daily shop and the daily dungeon, OK disabled until one is chosen.
            "host> press _btnMoveDungeon", "UIMoveDungeon/_btnMoveDungeonBg/_btnOk  [UIButton]  \"Move\"  (disabled)",
            "UIBtnMoveDungeon/_btnDungeon  [UIButton]  \"Daily Shop\"", "UIBtnMoveDungeon/_btnDungeon  [UIButton]  \"Daily Dungeon\"",
            "host> press UIBtnMoveDungeon/_btnDungeon#1", "UIMoveDungeon/_btnMoveDungeonBg/_btnOk  [UIButton]  \"Move\"",
            "game server: character 1 evolved item 5 from 100010002 to 100010003; spent 100 gold; gold 0",
            // The Knight Sword has no next form: the screen is back at target selection, Evolve disabled.
            "host> list _btnOutBg", "host> press UIEquipEvolve/UIBag/_btnBagOutBg/_btnBagInBg/UIItem/_btnItem#1",
            "UIEquipEvolve/_btnOutBg/_btnEvolve  [UIButton]  (disabled)",
            "_txtSystem  [SpriteText]  \"This item cannot be evolved.\"",
            "_txtSystem  [SpriteText]  \"This item is at its highest evolution.\"",
            // No gold left: the gloves' first enchant (100 gold, table 81's +0 row) is refused by the game too.
            "UIEquipEnchant/_imgBG/_groupTargetItem/_imgBG  [BTButton]  \"Squire Gloves+0\"",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Not enough gold.\"");
        // The second try on the Squire Sword (300 gold, 200 held) is refused by the game: nothing is sent.
        Assert.DoesNotContain("Item.Enchant", string.Join("\n", log.Split('\n')[at[6]..at[7]]));
        Assert.DoesNotContain("Item.Enchant", string.Join("\n", log.Split('\n')[at[19]..]));
        // The list names the two places and no other; the chosen one enables OK.
        string[] lines = log.Split('\n');
        Assert.Equal(2, lines[at[13]..at[17]].Count(l => l.Contains("UIBtnMoveDungeon/_btnDungeon  [UIButton]")));
        Assert.EndsWith("\"Move\"", lines[at[18]].TrimEnd());
        // The names and the evolve crystal's tooltip are hidden: the gone Squire Sword is not shown.
        Assert.DoesNotContain("Squire Sword", string.Join("\n", lines[at[20]..at[21]]));
        Assert.DoesNotContain("Evolve Crystal", string.Join("\n", lines[at[20]..at[21]]));
    }

    [Fact]
    public void QuickMoves_AStageLockedUntilOpenThenMovesToTheWorldMap_AContentMoveOpensIt()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/quick-moves.txt" }, environment: new[]
        {
            ("GAME_START_STARS", "611010001,611010002"), ("GAME_START_EXP", "300"), ("GAME_START_ITEMS", "100010004,100220003x4,100270001x2"),
        });

        HostProcess.NoQuit(log);
        const string Ok = "UIMoveDungeon/_btnMoveDungeonBg/_btnOk  [UIButton]  \"Move\"";
        int[] at = HostProcess.InOrder(log,
            // The enchant stone's stage 1-4, chosen before it is open: OK stays disabled.
            "host> press UIBtnMoveDungeon/_btnDungeon#1", Ok + "  (disabled)", "UIBtnMoveDungeon/_btnDungeon  [UIButton]  \"Stage 1-4\"",
            // The evolve crystal's daily shop: its Move opens the shop.
            "host> press UIBtnMoveDungeon/_btnDungeon#1", Ok, "host> press UIMoveDungeon/_btnMoveDungeonBg/_btnOk",
            "game server: DailyShop.Info", "UIDailyShop/UICommonBase/_upperLeftGroup/_txtTitle  [SpriteText]  \"Daily Shop\"",
            // Stage 1-3 cleared opens 1-4: chosen, its Move opens the world map at it.
            "game server: character 1 cleared stage 611010003", "host> press UIBtnMoveDungeon/_btnDungeon#1", Ok,
            "host> press UIMoveDungeon/_btnMoveDungeonBg/_btnOk", "UIStagePrepare/_imgStageNameBg/_imgStageGrade/_txtStageNumber  [SpriteText]  \"4\"");
        string[] lines = log.Split('\n');
        Assert.EndsWith("\"Move\"", lines[at[4]].TrimEnd());
        Assert.EndsWith("\"Move\"", lines[at[10]].TrimEnd());
    }

    [Fact]
    public void EvolveScreen_MakesTwoMaterialsRefusesWithoutIngredientsAndEvolves()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/evolve-material.txt" },
            environment: new[] { ("GAME_START_GOLD", "100"), ("GAME_START_ITEMS", "100010004,100220003x4,100270001x2") });

        HostProcess.NoQuit(log);
        int[] at = HostProcess.InOrder(log,
            "UIEquipEvolve/_btnOutBg/_btnToolTip  [UIButton]  \"Evolve Essence\"",
            "game server: character 1 made evolve material 100270002 (1 held) from 2 of 100220003, 1 of 100270001; left: 100220003 x2, 100270001 x1",
            "UIEquipEvolve/_btnOutBg/_btnEvolve  [UIButton]  (disabled)",
            "game server: character 1 made evolve material 100270002 (2 held) from 2 of 100220003, 1 of 100270001; left: 100220003 x0, 100270001 x0",
            "_groupCreate/_btnCreate  [UIButton]  \"Create\"  (disabled)",
            "host: _btnCreate is disabled",
            "game server: character 1 evolved item 5 from 100010004 to 100010005; spent 100 gold; gold 0",
            // The Guard Sword has no next form: the screen is back at target selection, Evolve disabled.
            "UIEquipEvolve/_btnOutBg/_btnEvolve  [UIButton]  (disabled)",
            "UIEquipEvolveResultPopup/_btnBg  [BTButton]  \"Guard Sword\"");
        // With both essences held the evolve is offered; the third press, for want of ingredients, sends nothing.
        Assert.DoesNotContain("_btnEvolve  [UIButton]  (disabled)", string.Join("\n", log.Split('\n')[at[3]..at[4]]));
        Assert.DoesNotContain("Item.EvolveMatarialCreate", string.Join("\n", log.Split('\n')[at[5]..at[6]]));
    }

    [Fact]
    public void Extract_TakesTwoPiecesForTheirPowder()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/extract.txt" }, environment: StartSet);

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "host: _btnExtract is disabled",
            "game server: character 1 extracted item 5 (100010002), item 6 (100050001) for 75 fairy powder; powder 75",
            "UIEquipExtractResult/_imgBG/_btnOk  [UIButton]");
    }

    [Fact]
    public void ExtractAll_TakesTheBagsGreenGearAtOnceAndRefusesNoGrade()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/extract-all.txt" }, environment: StartSet);

        HostProcess.NoQuit(log);
        int[] at = HostProcess.InOrder(log,
            "UIEquipAllExtractPopUp/_btnBg/_btnConfirm  [UIButton]  \"Extract\"",
            "UISystemPopUp/_btnPopUpBg/_btnMentBg  [BTButton]  \"No grade is chosen.\"",
            "host> press UISystemPopUp/_btnPopUpBg/_btnOk",
            "game server: character 1 extracts all gear of grade(s) 110000001",
            "game server: character 1 extracted item 5 (100010002), item 6 (100050001) for 75 fairy powder; powder 75",
            "UIEquipExtractResult/_imgBG/_imgSubBG/_scr/Mover/UIScrollItemRootEx/slot/_slotStartPos/UIItem/_txtCount  [SpriteText]  \"75\"");
        // With no grade chosen the game refuses before asking the server.
        Assert.DoesNotContain("Item.DecomposeItemAll", string.Join("\n", log.Split('\n')[at[0]..at[2]]));
        // Neither piece is enchanted or changed from its origin (table 10 original_item_code): no warning first.
        Assert.DoesNotContain("Some of this gear is enchanted or changed", log);
    }
}
