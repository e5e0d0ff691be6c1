using System.Text.RegularExpressions;
using Xunit;

// Issue 29: the cash shop and its gacha, the daily shops, VIP.
public class ShopTests
{
    // host/jobs/shop.txt against a server that gives 400 gems: the gem product shows its price tier's price and goes to
    // the billing stand-in, which answers unpaid (no PayShopItem, the gems stay); two equipment box draws are paid and
    // shown, the third is refused by the game for too few gems.
    [Fact]
    public void ShopJob_TwoDrawsPaid_ThirdRefusedForGems_StorePurchaseUnpaid()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/shop.txt" }, environment: ("GAME_START_GEMS", "400"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "UIBtnTitleGem/_btnProperty  [UIButton]  \"400\"", "_buyContainer/_txtPrice  [SpriteText]  \"$1.99\"",
                            "UIResultBuyOneItem/_imgBg/_btnFrame",
                            "UIBtnTitleGem/_btnProperty  [UIButton]  \"0\"", "\"Not enough gems. Go to the gem shop?\"");
        HostProcess.InOrder(log, "Shop.ShopItemList {", "\"product_type\":5", "drew item", "Shop.BuyShopItem", "drew item", "Shop.BuyShopItem");
        Assert.Equal(2, Regex.Matches(log, "Shop.BuyShopItem .* -> ok").Count);
        Assert.DoesNotContain("PayShopItem", log);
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
