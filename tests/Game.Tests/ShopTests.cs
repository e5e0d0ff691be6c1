using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

// Issue 29: the cash shop and its gacha, the daily shops, VIP.
public class ShopTests
{
    /// <summary> The server's service with one account logged in and playing a new knight. </summary>
    static (GameService, Account, Session, GameCharacter) ServerWithHero()
    {
        var settings = ServerSettings.Read(new[] { "--port", GameLoop.FreePort().ToString() });
        DataTransmuter.SetAKey(settings.AKey);
        DataTransmuter.SetBKey(settings.BKey);
        var state = new GameState();
        Account account = state.AccountOf("device");
        Session session = state.Login(account, GameState.ServerID);
        GameCharacter hero = state.CreateCharacter(account.UserSeq, GameState.ServerID, 300000001, "Hero");
        session.CharacterSeq = hero.Seq;
        return (new GameService(settings, state, new DataTablePack(settings.DataDirectory).Load(), TextWriter.Null), account, session, hero);
    }

    // host/jobs/shop.txt against a server that gives 400 gems: the gem product goes to the billing stand-in,
    // which answers unpaid (no PayShopItem, the gems stay); two equipment box draws are paid and shown, the
    // third is refused by the game for too few gems.
    [Fact]
    public void ShopJob_TwoDrawsPaid_ThirdRefusedForGems_StorePurchaseUnpaid()
    {
        int port = GameLoop.FreePort();
        var settings = ServerSettings.Read(new[] { "--port", port.ToString(), "--relay-port", GameLoop.FreePort().ToString(), "--start-gems", "400" });
        var serverLog = new StringWriter();
        string log;
        using (new Server(settings, TextWriter.Synchronized(serverLog)))
            log = HostProcess.Run(new[] { "new-user.txt", "jobs/shop.txt" }, port);

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "UIBtnTitleGem/_btnProperty  [UIButton]  \"400\"", "UIResultBuyOneItem/_imgBg/_btnFrame",
                            "UIBtnTitleGem/_btnProperty  [UIButton]  \"0\"", "\"Not enough gems. Go to the gem shop?\"");
        string server = serverLog.ToString();
        HostProcess.InOrder(server, "Shop.ShopItemList {", "\"product_type\":5", "drew item", "Shop.BuyShopItem", "drew item", "Shop.BuyShopItem");
        Assert.Equal(2, Regex.Matches(server, "Shop.BuyShopItem .* -> ok").Count);
        Assert.DoesNotContain("PayShopItem", server);
    }

    // The server's own check: a draw the account's gems do not pay is refused with nothing taken or given;
    // the same draw paid in full takes the price and gives one item of the box's set.
    [Fact]
    public void BoxDraw_RefusedWhenGemsShort_PaidInFull()
    {
        var (service, account, session, hero) = ServerWithHero();
        Dictionary<string, object> Draw() => DataTransmuter.Decrypt(service.Handle(DataTransmuter.Encrypt(new Dictionary<string, object>
        {
            ["cmd"] = 280002, ["c"] = session.Link, ["Gacha"] = 250510001, ["IsFree"] = 0, ["IsRetry"] = 0, ["Amount"] = 1,
        }), false));

        account.Cash = 199;
        Assert.Equal(9702, System.Convert.ToInt32(Draw()["Request"]));
        Assert.Equal(199, account.Cash);
        Assert.Empty(hero.Items);

        account.Cash = 200;
        Assert.False(Draw().ContainsKey("Request"));
        Assert.Equal(0, account.Cash);
        Assert.Contains(Assert.Single(hero.Items).Code, new[] { 100010001, 100030001, 100040001 });
    }

    // host/jobs/vip.txt: no gems bought, so level 0; its special reward is taken once (the gems it gives shown,
    // the screen then shows it taken).
    [Fact]
    public void VipJob_SpecialRewardTakenOnce()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/vip.txt" });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "User.InformVIP", "\"Take the special reward of this VIP level?\"", "VIP 390010000 special reward taken by user 1: 50 gems, 1 items",
                            "_imgSpecialRewardBg/_btnGotReward  [UIButton]  \"Taken\"", "UIBtnTitleGem/_btnProperty  [UIButton]  \"50\"");
    }

    // The server's VIP rules: a reached level's special reward is given once; a second claim, or a claim for a
    // level the gems bought do not reach, is refused with nothing given.
    [Fact]
    public void VipSpecialReward_OnceAndOnlyForAReachedLevel()
    {
        var (service, account, session, hero) = ServerWithHero();
        Dictionary<string, object> Claim(int vipCode) => DataTransmuter.Decrypt(service.Handle(DataTransmuter.Encrypt(new Dictionary<string, object>
        {
            ["cmd"] = 1008, ["c"] = session.Link, ["vip_code"] = vipCode,
        }), false));

        Assert.True(Claim(390010001).ContainsKey("Request"));
        Assert.False(Claim(390010000).ContainsKey("Request"));
        Assert.True(Claim(390010000).ContainsKey("Request"));
        Assert.Equal(50, account.Cash);
        Assert.Single(hero.Items);
    }

    // host/jobs/vip-daily.txt: the daily box refused for too few gems by the game, bought once for its price
    // (the bag given its items), then shown taken again when the screen asks the server anew.
    [Fact]
    public void VipDailyJob_BoxBoughtOnceADay()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/vip-daily.txt" }, environment: ("GAME_START_GEMS", "20"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "_imgDailyRewardBg/_btnReward  [UIButton]  \"30\"", "\"Not enough gems. Go to the gem shop?\"",
                            "\"Buy today's VIP box?\"", "VIP 390010000 daily box bought by user 1 for 30 gems, 40 left: 3 of 100220003, 2 of 100230001",
                            "_imgDailyRewardBg/_btnGotReward  [UIButton]  \"Taken\"", "UIBtnTitleGem/_btnProperty  [UIButton]  \"40\"",
                            "User.InformVIP", "_imgDailyRewardBg/_btnGotReward  [UIButton]  \"Taken\"", "host: no open control is named _imgDailyRewardBg/_btnReward");
        Assert.Single(Regex.Matches(log, @"User\.PurchaseVIP \{"));
    }

    // host/jobs/daily-shop.txt: the today-shop button opens the daily shop without an exception (its tabs are
    // the art's; see the script).
    [Fact]
    public void DailyShopJob_ScreenOpens()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/daily-shop.txt" });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "host> press _btnTodayShop", "UIControlManager/UIDailyShop/_imgBG/_imgSubBG/_time/_btnReset");
    }
}
