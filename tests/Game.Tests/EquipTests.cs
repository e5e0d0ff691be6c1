using Xunit;

// The blacksmith's crafting that the bag's part leaves (host/jobs/equip-levelup.txt), played by the host as its own
// process after a new user's start, with the server set to give two Squire Swords and one stamina charge's gems.
public class EquipTests
{
    [Fact]
    public void LevelUp_OpensAfterStage4_TwoSwordsLevelled_TheThirdLevelWantsPowder()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/equip-levelup.txt" },
            environment: new[] { ("GAME_START_GEMS", "50"), ("GAME_START_ITEMS", "100010002,100010002") });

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
}
