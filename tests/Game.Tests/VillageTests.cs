using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The village (job 5): walking with the move pad, quick move, the menu's buttons (host/jobs/village.txt),
// and two players who see each other over the channel relay (host/jobs/village-pair.txt).
public class VillageTests
{
    [Fact]
    public void Village_WalksQuickMovesAndOpensTheMenusScreens()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/village.txt" });
        HostProcess.NoQuit(log);
        Assert.DoesNotContain("No Has table data at GameDefines", log);
        Assert.DoesNotContain("Send Log", log);
        // The move pad's bundle is loaded with the hero before the pad is made (no "Not Loaded" line names it).
        Assert.DoesNotContain("PathKey : " + (int)UIPrefabKeys.UICTN_MOVECONTROLLER, log);

        // The hero's place the game keeps (PlayerPrefs MyPosX/Y/Z): it changes with each hold of the pad,
        // and stays when the mode list sends the hero to a building that is not placed.
        var places = Regex.Matches(log, @"host: PlayerPrefs MyPos([XZ]) = (\S+)").Select(m => m.Groups[1].Value + m.Groups[2].Value).ToArray();
        Assert.Equal(8, places.Length);
        // The village camera looks along +Z: the pad held up walks the hero to a greater Z, held right to a greater X.
        float At(int i) => float.Parse(places[i].Substring(1), System.Globalization.CultureInfo.InvariantCulture);
        Assert.True(At(3) > At(1), "held up: " + places[1] + " to " + places[3]);
        Assert.True(At(4) > At(2), "held right: " + places[2] + " to " + places[4]);
        Assert.Equal(places[4], places[6]);
        Assert.Equal(places[5], places[7]);

        HostProcess.InOrder(log,
            "channel server: host 2 joined channel 1",
            "host> hold UIBtnMove 0 100 90", "host> hold UIBtnMove 100 0 45",
            "host> press _btnQuick", "UIQuickMoveModeEnd/_btnPre",
            "host> press _btnModList", "UIModList/",
            "host> press _btnShop", "Shop.ShopItemList", "UICashShop/",
            "host> press _btnTodayShop", "UIDailyShop/",
            "host> press _btnVip", "User.InformVIP", "UIVip/",
            "host> press UIBtnTitleGold/_btnProperty/_btnCharge", "\"product_type\":3", "UICashShop/",
            "host> press UIBtnTitleStamina/_btnProperty/_barStamina/_btnCharge", "UIStaminaCharge/",
            "host> press _btnChat", "UIChatLarge/",
            "host> press _btnEvent", "host: no open control is named _btnEvent",
            "host> press _btnOption", "UIEnvironmentSetting/");
    }

    [Fact]
    public void TwoPlayers_SeeEachOtherInTheVillage()
    {
        string[] scripts = { "new-user.txt", "jobs/village-pair.txt" };
        // The second player starts a little later, so that the first takes the name "Hero".
        var (server, logs) = HostProcess.AtOnce(new string[0], 1500, scripts, scripts);
        foreach (string log in logs)
            HostProcess.NoQuit(log);
        // One "Hero" is refused to the second player (the name is taken), who is then "Rival".
        Assert.Contains("error NameRefused: name 'Hero' is taken", server);
        Assert.Equal(2, Regex.Matches(server, @"channel server: host \d+ joined channel 1").Count);
        // Each village shows the other's name tag over its puppet.
        foreach (string log in logs)
            Assert.True(log.Contains("UISquarePlayerNameHero/") && log.Contains("UISquarePlayerNameRival/"), string.Join("\n=====\n", logs) + server);
    }
}
