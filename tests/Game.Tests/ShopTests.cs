using System.Text.RegularExpressions;
using Xunit;

// The cash shop and its gacha, the daily shops, VIP.
public class ShopTests
{
    // host/jobs/shop.txt against a server that gives 650 gems: the gem product shows its price tier's price and goes to
    // the billing stand-in, which answers unpaid (no PayShopItem, the gems stay); 1000 gold bought for 20 gems, a rune drawn
    // for 100, a stamina potion bought for 30, a pet's piece drawn for 100; two equipment box draws are paid and shown, the
    // third is refused by the game for too few gems.
    [Fact]
    public void ShopJob_TwoDrawsPaid_ThirdRefusedForGems_StorePurchaseUnpaid()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/shop.txt" }, environment: ("GAME_START_GEMS", "650"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "\"Buy 1,000 Gold?\"", "bought 1 of product 250310001 for 20 gems, 0 gold; 630 gems, 1000 gold left",
                            "UIBtnTitleGold/_btnProperty  [UIButton]  \"1,000\"", "_txtTitle  [SpriteText]  \"Rune Box\"", "drew rune",
                            "UIResultBuyRune/_imgBg/_txtTitle  [SpriteText]  \"Runes obtained\"",
                            "bought 1 of product 250810005 for 30 gems, 0 gold; 500 gems, 1000 gold left; 1 of item 100230001 held",
                            "_txtTitle  [SpriteText]  \"Pet Box\"", "drew a piece of pet", "UIResultBuyOneItem/_imgBg/_btnFrame/_imgSlot0/_imgGrade/UIPetIcon");
        HostProcess.InOrder(log, "UIBtnTitleGem/_btnProperty  [UIButton]  \"650\"", "_buyContainer/_txtPrice  [SpriteText]  \"$1.99\"",
                            "UIResultBuyOneItem/_imgBg/_btnFrame",
                            "UIBtnTitleGem/_btnProperty  [UIButton]  \"0\"", "\"Not enough gems. Go to the gem shop?\"");
        HostProcess.InOrder(log, "Shop.ShopItemList {", "\"product_type\":5", "drew item", "Shop.BuyShopItem", "drew item", "Shop.BuyShopItem");
        Assert.Equal(6, Regex.Matches(log, "Shop.BuyShopItem .* -> ok").Count);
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

    // host/jobs/daily-shop.txt against a server with 200 gold, 50 gems and welcome mails of 100 fairy powder, 60 PvP coins,
    // 50 league coins, 40 guild coins and 30 friend points: the luxury shop's crystal refused for gold by the game and the shop
    // refreshed for 10 gems; a good of the PvP, league, friends' and guild shops bought with the mails' coins, each tab's
    // currency bar showing the total, then what is left; the friends' shop refreshed, its new good refused by the game for the
    // 10 friend points left; then login.txt and daily-shop-again.txt: the bars show the server's totals.
    [Fact]
    public void DailyShopJob_CoinGoodsBought_OneRefusedForFriendPoints_ShopsRefreshed_TotalsKeptAtLogin()
    {
        var (server, hosts) = HostProcess.InTurn(new[] { "--start-gold", "200", "--start-gems", "50", "--welcome-mail", "7:0:100,9:0:60,10:0:50,5:0:40,12:0:30" },
            ("hero", true, new[] { "new-user.txt", "jobs/daily-shop.txt" }), ("hero", false, new[] { "jobs/login.txt", "jobs/daily-shop-again.txt" }));

        HostProcess.InOrder(server, "PvP coins 60, league coins 50, guild coins 40, friend points 30", "refreshed shop 1 for 10 gems (1 of 2 today), 20 left",
                            "bought good 251230001 of shop 3 for 50 of currency PVPCoin; gems 20, gold 100; 10 of it left",
                            "bought good 251240001 of shop 4 for 50 of currency AsyncPVPCoin; gems 20, gold 100; 0 of it left",
                            "bought good 251250001 of shop 5 for 20 of currency FriendPoint; gems 20, gold 100; 10 of it left",
                            "refreshed shop 5 for 10 gems (1 of 2 today), 10 left",
                            "bought good 251260001 of shop 6 for 30 of currency GuildCoin; gems 10, gold 100; 10 of it left");
        Assert.Equal(7, Regex.Matches(server, @"DailyShop\.Buy .* -> ok").Count);
        string bar = "_imgProperty_0/_txtValue  [SpriteText]  ";
        HostProcess.InOrder(hosts[0], "\"Not enough gold.\"", "\"The shop was refreshed.\"", bar + "\"60\"", bar + "\"10\"", bar + "\"50\"", bar + "\"0\"",
                            "\"Not enough luxury fairy powder. Go to extract?\"", "\"Refresh for 10 gems? Alchemy Shop: 2 of 2 refreshes left today.\"", bar + "\"30\"", bar + "\"10\"",
                            "\"Refresh for 10 gems? Friends' Shop: 2 of 2 refreshes left today.\"", "\"Not enough friend points. Go to the world map?\"",
                            bar + "\"40\"", bar + "\"10\"");
        HostProcess.InOrder(hosts[1], bar + "\"10\"", bar + "\"0\"", bar + "\"10\"", bar + "\"10\"");
    }

    // host/jobs/costumes.txt with 100 gems: the shop's two pages (made by Resize from the view's page tab) and its
    // wings; the hat and the uniform bought, the sword refused for gems by the game; the closet lists the two, both
    // worn from its tooltip; the hat hidden. A page's slots past its sets (the student page has two, the party page one)
    // show no buy button.
    [Fact]
    public void CostumesJob_TwoBoughtAndWorn_OneRefusedForGems_OneHidden()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/costumes.txt" }, environment: ("GAME_START_GEMS", "100"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "Item.CostumeInformList", "_tabPage/_clone1", "bought costume set 181010001 for 30 of currency Gem, 70 gems left",
                            "bought costume set 181010002 for 50 of currency Gem, 20 gems left; costumes 100610001, 100610002",
                            "\"Not enough gems. Go to the gem shop?\"", "_tabWing/_scr/Mover/UIScrollItemRootEx/slot/_imgBG/_imgIconBG/_btnBuy  [UIButton]  \"300\"",
                            "_groupHelmet/_imgBG/_txtName  [SpriteText]  \"Student Hat\"", "_groupArmor/_imgBG/_txtName  [SpriteText]  \"Student Uniform\"",
                            "UICostumeTooltip-UICostumeCloset/_imgBG  [BTButton]  \"Student Hat\"", "wears costume 5 (100610001)",
                            "wears costume 6 (100610002)", "costume 5 (100610001) hidden");
        Assert.Equal(2, Regex.Matches(log, @"Item\.CostumePurchase .* -> ok").Count);
        Assert.DoesNotContain("181020001", log);
        Assert.DoesNotContain("_groupSlot_2/_btnBuy", log);
    }
}
